/*
 * Pairs one line of commentary text, content, with an npcId.
 */
using LitJson;

public class matchStartCommentary
{
	public int npcId;
	public string content;
}
