/*
 * Shows a role's animated head under this transform. The head is created from the male or female
 * prefab the first time any init method runs, and later calls only re-initialise the role on the
 * same object. So the first init call decides the prefab, position and scale for good: normal 0.8
 * scale, card full scale, battle half scale.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
using UnityEngine.UI;

public class player_head : MonoBehaviour {
    private RoleAttribute attribute;
    public Transform headRoot;
    public GameObject iconLessStrength;
    public GameObject man_ui;
    public GameObject woman_ui;

    private GameObject headObject;

	public void Start () {
		
	}
	

    public void initWithData(RoleAttribute _attribute) {
        attribute = _attribute;
        // A head that already exists is kept even if the new role's gender differs.
        if (headObject == null) {
		    if (attribute.gender==RoleGender.man) {
                headObject = Instantiate(man_ui);
            }
            else {
                headObject = Instantiate(woman_ui);
            }
            headObject.transform.SetParent(transform, false);
            headObject.transform.localPosition = new Vector3(0, -120, 0);
            headObject.transform.localScale = Vector3.one * 0.8f;
        }
        headObject.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);


        // Only player-type roles get the tired icon. Nothing in this class hides it again, so a
        // reused head keeps it.
        if (attribute.type==RoleType.player&& RoleManage.isTired(attribute)) {
            showLessStrength();
        }
    }

    public void initCardWithData(RoleAttribute _attribute) {
        attribute = _attribute;
        if (headObject == null) {
            if (attribute.gender == RoleGender.man) {
                headObject = Instantiate(man_ui);
            } else {
                headObject = Instantiate(woman_ui);
            }
            headObject.transform.SetParent(transform, false);
            headObject.transform.localPosition = new Vector3(0, -148, 0);
            headObject.transform.localScale = Vector3.one;
        }
        headObject.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);
    }

    public void initBattleWithData(RoleAttribute _attribute) {
        attribute = _attribute;
        if (headObject == null) {
            if (attribute.gender == RoleGender.man) {
                headObject = Instantiate(man_ui);
            } else {
                headObject = Instantiate(woman_ui);
            }
            headObject.transform.SetParent(transform, false);
            headObject.transform.localPosition = new Vector3(0,-72.2f, 0);
            headObject.transform.localScale = Vector3.one * 0.5f;
        }
        headObject.GetComponent<RoleUIAnimation>().initRoleInfo(attribute);
    }

    public void showLessStrength() {
        iconLessStrength.SetActive(true);
        // Moving it to the last sibling draws the icon above the head created earlier.
        iconLessStrength.transform.SetAsLastSibling();
    }



    public void setColor(Color32 color) {
        // Needs one of the init methods to have run first, since headObject is created only there.
        SkeletonGraphic skeletonGraphic = headObject.GetComponent<SkeletonGraphic>();
        skeletonGraphic.color = color;
    }


    public RoleAttribute getRoleAttribute() {
        return attribute;
    }
}
