/*
 * Drives the build-progress marker for one room. Update adds frame time to the shared
 * RoomConfig.upTime and stretches the bar until it reaches upAllTime. On completion, showComplete
 * locks dragging and game time, pans the camera to the room, and after 0.5 s calls onClick, which
 * upgrades the room through RoomManage.realUpRoom. The event tip appears after 2 s, and its
 * callback unlocks dragging and time.
 */
using UnityEngine;
using System;
using LitJson;

/// <summary>
/// 建造
/// </summary>
public class construction : MonoBehaviour
{
    public SpriteRenderer percentSprite;
    public GameObject upingObject;
    public Animator animator;
    public GameObject upObject;
    public Animator animator2;
    RoomConfig roomConfig;
    bool completed;
    void Update()
    {
        if (completed || ClubController.timeStop)
        {
            return;
        }
        // Progress lives on roomConfig, so initWithData must run before the first Update. The bar
        // width is 1.62 times the fraction, so 5 of 10 seconds gives 0.81.
        roomConfig.upTime += Time.deltaTime;
        percentSprite.size = new Vector2(1.62f * roomConfig.upTime / roomConfig.upAllTime, 0.29f);
        if (roomConfig.upTime >= roomConfig.upAllTime)
        {
            completed = true;
            showComplete();
        }
    }
    //初始化数据
    public void initWithData(RoomConfig _roomConfig)
    {
        completed = false;
        roomConfig = _roomConfig;
        upingObject.SetActive(true);
        upObject.SetActive(false);
    }
    public void showCompetitionManagement()
    {
        UIController.singleton.showNode(UI_NODE.UI_BaseConstruction);
    }
    //是否已经完成
    public bool isCompleted()
    {
        return completed;
    }
    void showComplete()
    {
        AudioCenter.playSound("upgrade2");
        upingObject.SetActive(false);
        upObject.SetActive(true);
        animator2.Play("ConstructionUpgrade1");
        TouchController.singleton.setCanDrag(false);
        // Time stays stopped until tip event 34 runs its callback, which restarts it.
        ClubController.setTimeStop(true);
        Action cb = () =>
        {
            TouchController.singleton.setCanDrag(true);
            ClubController.setTimeStop(false);
        };
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            TipsManage.showEvent(34, roomConfig.id, cb); ;
        }, 2.0f));
        
        autoComplete();
    }
    static Action aat;
    public void autoComplete()
    {
        
        string resId = RoomManage.house_room_2Res[ClubController.singleton.houseLevel][roomConfig.id];
        float x = ClubController.mainClubRoom.transform.Find("target/midpoint/backwall" + resId).transform.position.x;
        TouchController.singleton.moveCameraToTargetMid(x, 0.5f);
        StartCoroutine(CommonManage.DelayToInvokeDo(() =>
        {
            onClick();
        }, 0.5f));
    }
    /// <summary>
    /// 点击建造
    /// </summary>
    public void onClick()
    {
        // Before completion a click opens the construction panel instead. After completion, rooms
        // 3, 4 and 5 play a different sound from the others.
        if (completed)
        {
            if (roomConfig.id == 3 || roomConfig.id == 4 || roomConfig.id == 5)
            {
                AudioCenter.playSound("upgrade2");
            }
            else
            {
                AudioCenter.playSound("upgrade1");
            }
            upingObject.SetActive(false);
            upObject.SetActive(false);
            RoomManage.realUpRoom(roomConfig.id);
        }
        else
        {
            showCompetitionManagement();
        }
    }
    public void setVisible(bool status)
    {
        gameObject.SetActive(status);
    }
}
