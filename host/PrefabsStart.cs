using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // Inspector values of the start's prefabs (title, new game, archives, settings) that the code reads.
    public partial class GameHost
    {
        // UI_TeamLogo: the buttons' names end in their number (onShowTexturePanel/onShowColorPanel parse it, and
        // autoCloseCurrentPanel looks for "Texture"/"Color" after the first letter); four colour buttons, one per logo
        // layer; a palette of 32 swatches (randomColor picks among 32), each its own colour. The texture list and the palette
        // are in their panels, which open from their buttons.
        static void Prefab_UI_TeamLogo(GameObject prefab)
        {
            UI_TeamLogo teamLogo = prefab.GetComponent<UI_TeamLogo>();
            teamLogo.scrollViewContent.transform.SetParent(teamLogo.selectTexturePanel.transform, false);
            teamLogo.selectTexturePanel.SetActive(false);
            teamLogo.selectColorPanel.SetActive(false);
            teamLogo.texture1Object.name = "Button_Texture1";
            teamLogo.texture2Object.name = "Button_Texture2";
            GameObject[] colorObjects = new GameObject[4];
            for (int i = 0; i < teamLogo.colorObjectList.Length; i++)
            {
                if (i < 4)
                {
                    colorObjects[i] = teamLogo.colorObjectList[i];
                    colorObjects[i].name = "Button_Color" + (i + 1);
                }
                else
                {
                    Object.DestroyImmediate(teamLogo.colorObjectList[i]);
                }
            }
            teamLogo.colorObjectList = colorObjects;
            Image[] swatches = new Image[32];
            for (int i = 0; i < swatches.Length; i++)
            {
                swatches[i] = i < teamLogo.colorImageList.Length ? teamLogo.colorImageList[i] : Node("colorImageList" + i, prefab.transform, typeof(Image)).GetComponent<Image>();
                swatches[i].transform.SetParent(teamLogo.selectColorPanel.transform, false);
                swatches[i].color = new Color((i / 4) / 7f, (i % 4) / 3f, 1 - (i / 4) / 7f, 1);
            }
            teamLogo.colorImageList = swatches;
        }
    }
}
