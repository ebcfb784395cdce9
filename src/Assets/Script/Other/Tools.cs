/*
 * Builds a preview sheet of character avatar parts and one composed character. For the chosen
 * gender, initSkinList creates one Spine role for each index of each part: hair, face, head,
 * cloth, pants and two glass slots. Each role shows only its own part, sits in a column and gets a
 * label with its index. updateSkin clears all children, rebuilds the sheet and clamps the selected
 * indices. It then encodes them with the five colors into an underscore-separated string and
 * spawns a full role from it. Every instance is parented to this transform, so removing its
 * children resets the whole view.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tools : MonoBehaviour 
{
	public GameObject manSpine;
	public GameObject womanSpine;
	public Text text;
	public InputField input;
	public RoleGender gender;

	public Color32 hairColor = Color.white;
	public Color32 skinColor = Color.white;
	public Color32 clothColor = Color.white;
	public Color32 pantsColor = Color.white;
	public Color32 skirtColor = Color.white;
	public GameObject textPrefab;
	public int hair;
	public int face;
	public int head;
	public int cloth;
	public int pants;
	public int glass = -1;
	public int glass1 = -1;
	private GameObject roleObject;
	private bool isInit = false;

	/// <summary>
	/// Highest valid index for each part on the man model; loops run from 0 to these values
	/// inclusive, so hairMax 31 gives 32 hair previews.
	/// </summary>
	private int hairMax = 31;
	private int faceMax = 23;
	private int headMax = 21;
	private int clothMax = 39;
	private int pantsMax = 17;
	private int glassMax = 3;
	private int glass1Max = 3;

	/// <summary>
	/// Woman counterparts of the limits above; initSkinList and updateSkin use them when gender is
	/// woman.
	/// </summary>
	private int hairWomanMax = 5;
	private int faceWomanMax = 3;
	private int headWomanMax = 4;
	private int clothWomanMax = 9;
	private int pantsWomanMax = 3;
	private int glassWomanMax = 2;
	private int glass1WomanMax = 2;
	/// <summary>
	/// Builds the sheet once, then sets isInit so updateSkin can run. updateSkin clears and
	/// rebuilds the sheet, so initSkinList runs twice at start before the composed role appears.
	/// </summary>
	void Start () 
	{
		initSkinList();
		isInit = true;
		updateSkin();
	}

	void initSkinList () 
	{
		int hairMax_ = hairMax;
		int faceMax_ = faceMax;
		int headMax_ = headMax;
		int clothMax_ = clothMax;
		int pantsMax_ = pantsMax;
		int glassMax_ = glassMax;
		int glass1Max_ = glass1Max;
		if (gender == RoleGender.woman) 
		{
			hairMax_ = hairWomanMax;
			faceMax_ = faceWomanMax;
			headMax_ = headWomanMax;
			clothMax_ = clothWomanMax;
			pantsMax_ = pantsWomanMax;
			glassMax_ = glassWomanMax;
			glass1Max_ = glass1WomanMax;
		}
		// Parts are split into two columns at max/2. With hairMax 31, indices 0 to 15 sit at x
		// -600, stepping down 50 from y 300. Indices 16 to 31 restart at y 300 in x -500, because
		// (16-15-1)*50 is 0.
		for(int i = 0; i <= hairMax_; ++i)
		{
			Vector3 pos = new Vector3(-600,300-i*50,0);
			if(i > hairMax_/2)
			{
				pos = new Vector3(-500,300-(i-hairMax_/2-1)*50,0);
			}
			// Each preview avatar sets only the part under test to i, with the other parts at 0
			// and both glass slots at -1; onlyShow then limits the display to that part.
			GameObject obj = createRole(gender,pos,Vector3.one/2,new RoleAvatar(i,0,0,0,0,-1,-1));
			obj.GetComponent<RoleUIAnimation>().onlyShow("hair");
			GameObject textObj = Instantiate(textPrefab);
			textObj.transform.SetParent(transform,false);
			textObj.transform.localPosition = pos + new Vector3(-50,90,0);
			textObj.GetComponent<Text>().text = i.ToString();
		}
		if (gender == RoleGender.man) 
		{
			for(int i = 0; i <= faceMax_; ++i)
			{
				Vector3 pos = new Vector3(-400,200-i*70,0);
				if(i > faceMax_/2)
				{
					pos = new Vector3(-300,200-(i-faceMax_/2-1)*70,0);
				}
				GameObject obj = createRole(gender,pos,Vector3.one/1,new RoleAvatar(0,i,0,0,0,-1,-1));
				obj.GetComponent<RoleUIAnimation>().onlyShow("face");
				GameObject textObj = Instantiate(textPrefab);
				textObj.transform.SetParent(transform,false);
				textObj.transform.localPosition = pos + new Vector3(-30,140,0);
				textObj.GetComponent<Text>().text = i.ToString();
			}
		}
		else
		{
			// Woman face previews use a single column with no split.
			for(int i = 0; i <= faceMax_; ++i)
			{
				Vector3 pos = Vector3.zero + new Vector3(-400,200-i*70,0);
				GameObject obj = createRole(gender,pos,Vector3.one/1,new RoleAvatar(0,i,0,0,0,-1,-1));
				obj.GetComponent<RoleUIAnimation>().onlyShow("face");
				GameObject textObj = Instantiate(textPrefab);
				textObj.transform.SetParent(transform,false);
				textObj.transform.localPosition = pos + new Vector3(-30,140,0);
				textObj.GetComponent<Text>().text = i.ToString();
			}
		}

		for(int i = 0; i <= headMax_; ++i)
		{
			Vector3 pos = Vector3.zero + new Vector3(-170,200-i*80,0);
			if(i > headMax_/2)
			{
				pos = new Vector3(-70,200-(i-headMax_/2-1)*80,0);
			}
			GameObject obj = createRole(gender,pos,Vector3.one/1.2f,new RoleAvatar(0,0,i,0,0,-1,-1));
			obj.GetComponent<RoleUIAnimation>().onlyShow("head");
			GameObject textObj = Instantiate(textPrefab);
			textObj.transform.SetParent(transform,false);
			textObj.transform.localPosition = pos + new Vector3(-50,120,0);
			textObj.GetComponent<Text>().text = i.ToString();
		}
		if (gender == RoleGender.man) 
		{
			// Man cloth uses three columns split at thirds. With clothMax 39, clothMax/3 is 13 and
			// clothMax*2/3 is 26, so indices 0 to 13 sit at x 50, 14 to 26 at x 150 and 27 to 39
			// at x 250. The second check overrides the first for the last third.
			for(int i = 0; i <= clothMax_; ++i)
			{
				Vector3 pos = Vector3.zero + new Vector3(50,300-i*55,0);
				if(i > clothMax_/3)
				{
					pos = new Vector3(150,300-(i-clothMax_/3-1)*55,0);
				}
				if(i > clothMax_*2/3)
				{
					pos = new Vector3(250,300-(i-clothMax_*2/3-1)*55,0);
				}
				
				GameObject obj = createRole(gender,pos,Vector3.one/1.5f,new RoleAvatar(0,0,0,i,0,-1,-1));
				obj.GetComponent<RoleUIAnimation>().onlyShow("cloth");
				GameObject textObj = Instantiate(textPrefab);
				textObj.transform.SetParent(transform,false);
				textObj.transform.localPosition = pos + new Vector3(-40,50,0);
				textObj.GetComponent<Text>().text = i.ToString();
			}
		}
		else
		{
			for(int i = 0; i <= clothMax_; ++i)
			{
				Vector3 pos = Vector3.zero + new Vector3(-50,260-i*55,0);
				GameObject obj = createRole(gender,pos,Vector3.one/1.5f,new RoleAvatar(0,0,0,i,0,-1,-1));
				obj.GetComponent<RoleUIAnimation>().onlyShow("cloth");
				GameObject textObj = Instantiate(textPrefab);
				textObj.transform.SetParent(transform,false);
				textObj.transform.localPosition = pos + new Vector3(-40,50,0);
				textObj.GetComponent<Text>().text = i.ToString();
			}
		}

		for(int i = 0; i <= pantsMax_; ++i)
		{
			Vector3 pos = Vector3.zero + new Vector3(350,280-i*70,0);
			if(i > pantsMax_/2)
			{
				pos = new Vector3(450,280-(i-pantsMax_/2-1)*70,0);
			}
			GameObject obj = createRole(gender,pos,Vector3.one/1,new RoleAvatar(0,0,0,0,i,-1,-1));
			obj.GetComponent<RoleUIAnimation>().onlyShow("pants");
			GameObject textObj = Instantiate(textPrefab);
			textObj.transform.SetParent(transform,false);
			textObj.transform.localPosition = pos + new Vector3(-40,20,0);
			textObj.GetComponent<Text>().text = i.ToString();
		}
		for(int i = 0; i <= glassMax_; ++i)
		{
			Vector3 pos = Vector3.zero + new Vector3(550,-i*70,0);
			GameObject obj = createRole(gender,pos,Vector3.one/1,new RoleAvatar(0,0,0,0,0,i,-1));
			obj.GetComponent<RoleUIAnimation>().onlyShow("glass");
			GameObject textObj = Instantiate(textPrefab);
			textObj.transform.SetParent(transform,false);
			textObj.transform.localPosition = pos + new Vector3(-60,150,0);
			textObj.GetComponent<Text>().text = i.ToString();
		}
		for(int i = 0; i <= glass1Max_; ++i)
		{
			Vector3 pos = Vector3.zero + new Vector3(700,-i*70,0);
			GameObject obj = createRole(gender,pos,Vector3.one/1,new RoleAvatar(0,0,0,0,0,-1,i));
			obj.GetComponent<RoleUIAnimation>().onlyShow("glass1");
			GameObject textObj = Instantiate(textPrefab);
			textObj.transform.SetParent(transform,false);
			textObj.transform.localPosition = pos + new Vector3(-60,150,0);
			textObj.GetComponent<Text>().text = i.ToString();
		}
	}

	/// <summary>
	/// Instantiates the man or woman Spine prefab under this transform at the given local position
	/// and scale. It then passes a new RoleAttribute holding the gender and avatar to
	/// RoleUIAnimation.initRoleInfo, so the prefab must carry that component.
	/// </summary>
	GameObject createRole(RoleGender gender,Vector3 pos,Vector3 scale,RoleAvatar avatar)
	{
		GameObject obj;
		if(gender == RoleGender.man)
		{
			obj = Instantiate(manSpine) as GameObject;
		}
		else
		{
			obj = Instantiate(womanSpine) as GameObject;
		}
		obj.transform.SetParent(transform,false);
		obj.transform.localPosition = pos;
		obj.transform.localScale = scale;
		RoleAttribute roleAttribute = new RoleAttribute();
		roleAttribute.gender = gender;
		roleAttribute.roleAvatar = avatar;
		obj.GetComponent<RoleUIAnimation>().initRoleInfo(roleAttribute);
		return obj;
	}
	void updateSkin()
	{
		// Ignores calls made before Start has built the first sheet.
		if(!isInit)
		{
			return;
		}
		// Clearing every child also removes the previous composed role, so roleObject is replaced
		// rather than duplicated.
		CommonManage.removeAllChild(transform.gameObject);
		initSkinList();
		if (gender == RoleGender.man) 
		{
			// Mathf.Min only caps indices at the gender's maximum; negative values pass through
			// unchanged, which keeps the glass default of -1.
			hair = Mathf.Min(hair,hairMax);
			face = Mathf.Min(face,faceMax);
			head = Mathf.Min(head,headMax);
			cloth = Mathf.Min(cloth,clothMax);
			pants = Mathf.Min(pants,pantsMax);
			glass = Mathf.Min(glass,glassMax);
			glass1 = Mathf.Min(glass1,glass1Max);
		}
		else
		{
			hair = Mathf.Min(hair,hairWomanMax);
			face = Mathf.Min(face,faceWomanMax);
			head = Mathf.Min(head,headWomanMax);
			cloth = Mathf.Min(cloth,clothWomanMax);
			pants = Mathf.Min(pants,pantsWomanMax);
			glass = Mathf.Min(glass,glassWomanMax);
			glass1 = Mathf.Min(glass1,glass1WomanMax);
		}

		// Encodes the avatar as hair_face_head_cloth_pants, then the hair, skin, cloth, pants and
		// skirt colors as hex, then glass_glass1. The string is shown in text and also parsed back
		// into the RoleAvatar.
		text.text = string.Empty + hair + "_" + face + "_"+ head + "_"+ cloth + "_"+ pants 
			+ "_"+ CommonManage.colorToHex(hairColor) + "_"+ CommonManage.colorToHex(skinColor) + "_"+ CommonManage.colorToHex(clothColor) + "_"+ CommonManage.colorToHex(pantsColor) + "_"+ CommonManage.colorToHex(skirtColor)
			+ "_"+ glass + "_"+ glass1;
		RoleAvatar roleAvatar = new RoleAvatar(text.text);
		// setColor takes skin before hair, which is the reverse of the string's hair-then-skin
		// order.
		roleAvatar.setColor(skinColor,hairColor,clothColor,pantsColor,skirtColor);
		roleObject = createRole(gender,Vector3.zero + new Vector3(500,-400,0),Vector3.one,roleAvatar);
	}


}
