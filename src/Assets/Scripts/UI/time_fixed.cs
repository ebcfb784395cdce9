using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 比赛时间显示 00:00，每个字符放在固定的位置上，数字变化时不会左右跳动
/// </summary>
public class time_fixed : MonoBehaviour
{
    public Text[] charTextList; //依次为 分 分 : 秒 秒，没有配置时整串显示在本物体的Text上

    public void updateTime(int time)
    {
        string timeStr = CommonManage.timeFormat(time);
        if (charTextList != null && charTextList.Length >= timeStr.Length)
        {
            for (int i = 0; i < timeStr.Length; i++)
            {
                charTextList[i].text = timeStr[i].ToString();
            }
        }
        else
        {
            GetComponent<Text>().text = timeStr;
        }
    }
}
