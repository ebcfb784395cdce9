/*
 * Shows a card for each newly unlocked staff member, one at a time. On start it turns the ids
 * queued in TipsManage.unlockStaffList into role attributes, skipping ids with no match, empties
 * that queue and shows the first entry. Each entry fills the text fields, the work-point slots and
 * a freshly built character model; clickNext plays a card animation and swaps in the next entry
 * after a delay, closing the UI after the last.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_StaffCard : UI_Base
{
    public List<RoleAttribute> attributeList;
    public RoleAttribute attribute;
    public Text nicknameText;
    public Image talentImage;
    public Text occupationText;
    public Text skillDescText;
    public Text birthdayText;
    public Text hobbyText;
    public Animator ui_animator;
    public Transform roleStandPos;
    public GameObject[] workPointsList;
    GameObject playerObj;
    private int index;

    public override void Start()
    {
        base.Start();
        showGrayFloor(0f);
        List<RoleAttribute> tempList = new List<RoleAttribute>();
        foreach (int item in TipsManage.unlockStaffList)
        {
            RoleAttribute ra = clubController.getRoleAttributeByRoleId(item,RoleType.staff);
            if (ra!=null)
            {
                tempList.Add(ra);
            }
        }
        // Consumes the queued ids, so later reads of the shared list start empty.
        TipsManage.unlockStaffList.Clear();
        initData(tempList);
    }

    public void initData(List<RoleAttribute> attributeList)
    {
        this.attributeList = attributeList;
        // Shows the entry at the current index, which starts at zero.
        initData(attributeList[index]);
    }

    public void initData(RoleAttribute _attribute)
    {
        attribute = _attribute;
        nicknameText.text = attribute.staffName;
        talentImage.sprite = ResManage.getLevel5Sprite(attribute.talentLevel);

        StaffTypeConfig typeConfig =CommonManage.getStaffTypeConfig(attribute.staffType);
        occupationText.text = CommonManage.getLanguageByID(typeConfig.typeNameId, string.Empty);
        birthdayText.text = (string)RoleManage.StaffList[attribute.roleid]["birthday"];
        hobbyText.text = CommonManage.getLanguageByID((string)RoleManage.StaffList[attribute.roleid]["L_staff_hobby"], string.Empty);
        skillDescText.text = attribute.ablityDesc;
        int i = 0;
        Dictionary<int, int> dict = CommonManage.splitString(attribute.work_points);
        // Every slot is hidden first so slots used by a previous staff member with more work
        // points don't stay visible; the dictionary then fills slots from the first, e.g. two
        // entries turn on slots 0 and 1.
        foreach (var item in workPointsList)
        {
            item.SetActive(false);
        }
        foreach (var item in dict)
        {
            workPointsList[i].gameObject.SetActive(true);
            workPointsList[i].transform.Find("Image").GetComponent<Image>().sprite = ResManage.getWorkPointSprite(item.Key);
            workPointsList[i].transform.Find("Text_workPoint").GetComponent<Text>().text = item.Value.ToString();
            i++;
        }
        // The previous model is destroyed first, so only one character stands on the card.
        if (playerObj!=null)
        {
            Destroy(playerObj);
        }
        string path = "Prefabs/man_ui";
        if (attribute.gender == RoleGender.woman)
        {
            path = "Prefabs/woman_ui";
        }

        playerObj = Instantiate(Resources.Load(path), roleStandPos.localPosition, Quaternion.identity) as GameObject;
        roleStandPos.gameObject.SetActive(false);
        // With worldPositionStays false, the placeholder's local position is kept relative to its
        // parent, so the model takes the placeholder's place.
        playerObj.transform.SetParent(roleStandPos.parent, false);
        playerObj.transform.localScale = Vector3.one*0.9f;
        playerObj.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);
    }

    public void clickNext()
    {
        index++;
        // Past the last entry, e.g. index 3 with 3 entries, the UI closes instead.
        if (index > attributeList.Count-1)
        {
            DestroyUI();
        }
        else
        {
            ui_animator.Play("RoleCard3");
            // The next entry is filled in after a delay of about 0.67 seconds, letting the
            // RoleCard3 animation play first.
            StartCoroutine(CommonManage.DelayToInvokeDoUnscaleTime(()=> {
                initData(attributeList[index]);
            },0.6666667f));
        }
    }
}
