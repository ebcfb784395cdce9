/*
 * Holds one unlock letter: its kind, target id, and read status.
 */
using LitJson;

[System.Serializable]
public class unlockLetter
{
    public unlockType unlock_type;
    public int unlock_value;
    public int status;
}
