/// <summary>
/// Serializable team logo: emblem id, backing panel id and four colour strings.
/// </summary>
[System.Serializable]
public class TeamLogoData {
    public int logoId;  //logo标志id
    public int logoPanelId; //logo底板标志
    public string color1;   //颜色表征
    public string color2;
    public string color3;
    public string color4;
}
