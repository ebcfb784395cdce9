/*
 * Shows five lineup attribute totals as labelled numbers and as a radar chart. Start sets every
 * label to zero. updateData writes the raw totals into the labels, then clamps each total to 0..5,
 * colors it by range, and scales it by 20 before passing the array to the radar.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroRadar : MonoBehaviour {

    public Image[] attributeImageList;
    public Text[] attributeTextList;

    public RadarChart radar;
    /// <summary>
    /// Green marks a total at or above the cap of 5; weakenColor marks a total below 0.
    /// </summary>
    Color32 strengthenColor = new Color32(0, 255, 0, 255);
    Color32 weakenColor = new Color32(255, 30, 30, 255);


    void Start() {
        attributeTextList[0].text = getAttributeTypeName(1) + "0";
        attributeTextList[1].text = getAttributeTypeName(2) + "0";
        attributeTextList[2].text = getAttributeTypeName(3) + "0";
        attributeTextList[3].text = getAttributeTypeName(4) + "0";
        attributeTextList[4].text = getAttributeTypeName(5) + "0";
    }

    /// <summary>
    /// Needs at least five values, and no more values than there are labels and images. The
    /// caller's array is changed in place.
    /// </summary>
    public void updateData(float[] values) {
        // Labels show the values before clamping, so they can read below 0 or above 5 while the
        // chart cannot.
        attributeTextList[0].text = getAttributeTypeName(1) + values[0];
        attributeTextList[1].text = getAttributeTypeName(2) + values[1];
        attributeTextList[2].text = getAttributeTypeName(3) + values[2];
        attributeTextList[3].text = getAttributeTypeName(4) + values[3];
        attributeTextList[4].text = getAttributeTypeName(5) + values[4];

        // Example: -1 becomes 0 in red, 2.5 becomes 50 in white, 7 becomes 100 in green.
        for (int i = 0; i < values.Length; i++) {
            if (values[i] < 0) {
                values[i] = 0;
                attributeTextList[i].color = weakenColor;
                attributeImageList[i].color = weakenColor;
            }
            else if (values[i] >= 5) {
                values[i] = 5;
                attributeTextList[i].color = strengthenColor;
                attributeImageList[i].color = strengthenColor;
            }
            else {
                attributeTextList[i].color = Color.white;
                attributeImageList[i].color = Color.white;
            }
            values[i] = values[i] * 20;
        }
        radar.UpdateData(values);

    }

    /// <summary>
    /// Ids 1 to 5 match label slots 0 to 4. Any other id gives an empty string.
    /// </summary>
    private string getAttributeTypeName(int id) {

        // In English mode every label prefix is four spaces, so only the number is readable.
        if (ConfigManage.isEnglishLanguage()) {
            return "    ";
        }

        switch (id) {
            case 1:
                return CommonManage.getLanguage("刺杀");
            case 2:
                return CommonManage.getLanguage("消耗");
            case 3:
                return CommonManage.getLanguage("控制");
            case 4:
                return CommonManage.getLanguage("援护");
            case 5:
                return CommonManage.getLanguage("后期");
            default:
                return string.Empty;
        }
    }

}
