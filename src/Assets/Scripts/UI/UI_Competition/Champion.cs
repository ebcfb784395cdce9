/*
 * Shows a match-winner panel whose text names the current club match, then lets one click dismiss
 * it. Clicks are ignored until six unscaled seconds after Start, and the first accepted click
 * destroys the panel and runs the callback given through setClickCallBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class Champion : MonoBehaviour
{

    public Text descText;

    private bool canClick = false;

    private System.Action clickCallBack;


    public void Start()
    {


        string name =  CompetitionManage.getMatchName(ClubController.singleton.matchInfo.id);

        descText.text = CommonManage.getLanguageByID("UI_words_233", "").Replace("%s",name);

      
        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            canClick = true;
        },6f));


        StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(() =>
        {
            UIController.singleton.uicountdown.addManagerSkillPointTips(2);
        },4));


        EventTriggerListener.Get(gameObject).onClick = (GameObject go, UnityEngine.EventSystems.PointerEventData eventData) =>
        {
            onClick(go, eventData);
        };

    }

     public void setClickCallBack(System.Action callBack)
     {
         clickCallBack = callBack;
     
     }

     private void onClick(GameObject go, UnityEngine.EventSystems.PointerEventData eventData)
     {
         if (!canClick) 
         {
             return;
         }
         if (clickCallBack != null)
         {
             canClick = false;
             // Unity destroys the object at the end of the frame, so the callback on the next line
             // still runs.
             Destroy(this.gameObject);
             clickCallBack();
         }
     }
}
