/*
 * Turns game ids, levels, types and position strings into Unity assets: sprites, textures, prefabs
 * and colors. Each one is either loaded from Resources by a path built from the arguments or
 * picked from sprite arrays held on UIController.singleton. A static constructor fills four lookup
 * tables on first use of the class, so UIController.singleton must exist by then. Numeric levels
 * and ids are mostly 1-based and become 0-based array indices; an unknown key gives null, a
 * default color or an exception, depending on whether the method uses a switch, a dictionary or an
 * array. A second group swaps the image shown by a Spine skeleton slot, building a one-texture
 * atlas region and a Sprites/Default material for it.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine.UI; 
using Spine;

public static class ResManage  {

	/// <summary>
	/// Loaded once in the static constructor; Resources.Load yields null for a missing path, and
	/// the cast of null still succeeds, so a missing prefab shows up only where it is used.
	/// </summary>
	public static GameObject manSpine;
	public static GameObject womanSpine;

	/// <summary>
	/// Holds assistant, coach and leader only; looking up RoleStaffType.free, or any other type,
	/// throws KeyNotFoundException.
	/// </summary>
	public static Dictionary<RoleStaffType, Color32> staffColorDic = new Dictionary<RoleStaffType, Color32>();
	/// <summary>
	/// Keys 1 to 5 map to cardSprites[0] to [4], so the level-to-index offset is fixed here rather
	/// than at each lookup.
	/// </summary>
	public static Dictionary<int, Sprite> staffBGSpriteDic = new Dictionary<int, Sprite>();
	public static Dictionary<int, Sprite> equipmentBGSpriteDic = new Dictionary<int, Sprite>();
	public static Dictionary<int, Sprite> equipmentCardBGSpriteDic = new Dictionary<int, Sprite>();

	/// <summary>
	/// Runs once, on the first access to any ResManage member. If UIController.singleton or its
	/// arrays are not ready yet, the exception surfaces as a TypeInitializationException, and the
	/// class then stays unusable for the rest of the run.
	/// </summary>
	static ResManage() {
		manSpine = (GameObject)Resources.Load("Prefabs/man");
		womanSpine = (GameObject)Resources.Load("Prefabs/woman");

		staffColorDic.Add(RoleStaffType.assistant, new Color32(222, 115, 42, 255));
		staffColorDic.Add(RoleStaffType.coach, new Color32(66, 167, 255, 255));
		staffColorDic.Add(RoleStaffType.leader, new Color32(242, 92, 106, 255));

		// Each Add would throw on a duplicate key, but the static constructor runs only once, so
		// these tables are filled exactly once.
		staffBGSpriteDic.Add(1, UIController.singleton.cardSprites[0]);
		staffBGSpriteDic.Add(2, UIController.singleton.cardSprites[1]);
		staffBGSpriteDic.Add(3, UIController.singleton.cardSprites[2]);
		staffBGSpriteDic.Add(4, UIController.singleton.cardSprites[3]);
		staffBGSpriteDic.Add(5, UIController.singleton.cardSprites[4]);

		equipmentBGSpriteDic.Add(1, Resources.Load<Sprite>("UI/item/Item_1"));
		equipmentBGSpriteDic.Add(2, Resources.Load<Sprite>("UI/item/Item_2")); 
		equipmentBGSpriteDic.Add(3,  Resources.Load<Sprite>("UI/item/Item_3")); 
		equipmentBGSpriteDic.Add(4,  Resources.Load<Sprite>("UI/item/Item_4")); 
		equipmentBGSpriteDic.Add(5,  Resources.Load<Sprite>("UI/item/Item_5"));

		equipmentCardBGSpriteDic.Add(1, UIController.singleton.equipmentCardSprites[0]);
		equipmentCardBGSpriteDic.Add(2, UIController.singleton.equipmentCardSprites[1]);
		equipmentCardBGSpriteDic.Add(3, UIController.singleton.equipmentCardSprites[2]);
		equipmentCardBGSpriteDic.Add(4, UIController.singleton.equipmentCardSprites[3]);
		equipmentCardBGSpriteDic.Add(5, UIController.singleton.equipmentCardSprites[4]);
	}


	/// <summary>
	/// Level is 1-based: level 1 reads itemCardSprites[0], and level 0 or below throws
	/// IndexOutOfRangeException.
	/// </summary>
	public static Sprite getItemBGSprite(int level) {
		return UIController.singleton.itemCardSprites[level - 1];
	}

	/// <summary>
	/// Only keys 1 to 5 are filled, so any other level throws KeyNotFoundException instead of
	/// returning null.
	/// </summary>
	public static Sprite getEquipmentBGSprite(int level) {
		return equipmentBGSpriteDic[level]; 
	}

	/// <summary>
	/// item_id is 1-based, so item 1 reads itemSprites[0]; the array order must follow the item
	/// ids.
	/// </summary>
	public static Sprite getItemSprite(int item_id) {
		return UIController.singleton.itemSprites[item_id - 1];
	}
		
	/// <summary>
	/// Resolves the equipment config first, then shares the path logic with the JSONNode overload.
	/// </summary>
	public static Sprite getEquipmentSprite(int equipment_id) {
		JSONNode data = ItemManage.getEquipmentConfig(equipment_id);
		return getEquipmentSprite(data);
    }

    /// <summary>
    /// The same peripheral_pic name is looked up in item_1 when the language is Chinese and in item
    /// otherwise, so both folders need a file of that name.
    /// </summary>
    public static Sprite getEquipmentSprite(JSONNode equipmentNode) { 
		if (ConfigManage.isChineseLanguage()) {
			return Resources.Load<Sprite>("UI/item_1/" + (string)equipmentNode["peripheral_pic"]);
		} else {
			return Resources.Load<Sprite>("UI/item/" + (string)equipmentNode["peripheral_pic"]);
		} 
    } 

	/// <summary>
	/// Only RoleGender.man gets manSpine; every other gender value falls through to womanSpine.
	/// </summary>
	public static GameObject getSpineByGender(RoleGender gender) {
		if(gender == RoleGender.man) {
			return manSpine;
		} else {
			return womanSpine;
		}
	}

	/// <summary>
	/// The level is appended directly, e.g. coach at level 2 loads Prefabs/office_coach_2. The free
	/// type ignores level, and any type not listed returns null.
	/// </summary>
	public static GameObject getStaffDesk(RoleStaffType type, int level = 1) {
		if(type == RoleStaffType.assistant) {
			return Resources.Load<GameObject>("Prefabs/office_assistant_" + level);
		}
		
		if(type == RoleStaffType.coach) {
			return Resources.Load<GameObject>("Prefabs/office_coach_" + level);
		}
		
		if(type == RoleStaffType.leader) {
			return Resources.Load<GameObject>("Prefabs/office_leader_" + level);
		}

		if(type == RoleStaffType.free) {
			return Resources.Load<GameObject>("Prefabs/office_emptySeat");
        }

        return null;
	}

	/// <summary>
	/// Unlike getStaffDesk there is no underscore before the level: assistant at level 1 loads
	/// .../staff_desk/assistant1.
	/// </summary>
	public static GameObject getStaffDeskUI(RoleStaffType type, int level = 1) {
		if(type == RoleStaffType.assistant) {
			return Resources.Load<GameObject>("Prefabs/UI/widget/daywork/staff_desk/assistant" + level);
		} 
		if(type == RoleStaffType.coach) {
			return Resources.Load<GameObject>("Prefabs/UI/widget/daywork/staff_desk/coach" + level);
		} 
		if(type == RoleStaffType.leader) {
			return Resources.Load<GameObject>("Prefabs/UI/widget/daywork/staff_desk/leader" + level);
		} 
		if(type == RoleStaffType.free) {
			return Resources.Load<GameObject>("Prefabs/empty");
		} 
        return null;
	}

	/// <summary>
	/// Only houseLevel 2 switches to the lv2 set. At house level 2 with level 0 this loads
	/// Prefabs/tableandchiar_lv2_0; every other house level uses Prefabs/tableandchiar_0.
	/// </summary>
	public static GameObject getPlayerDesk(int level = 0) {
		
		if (ClubController.singleton.houseLevel == 2) {
			return Resources.Load<GameObject>("Prefabs/tableandchiar_lv2_" + level);
		}
		
		return Resources.Load<GameObject>("Prefabs/tableandchiar_" + level);
    }

	/// <summary>
	/// Free staff and unlisted types return null, so callers must handle a missing background.
	/// </summary>
	public static Sprite getStaffBgSprite(RoleStaffType type) {
		if(type == RoleStaffType.assistant) {
			return Resources.Load<Sprite>("UI/Panel29_2");
		} 
		if(type == RoleStaffType.coach) {
			return Resources.Load<Sprite>("UI/Panel29_3");
		} 
		if(type == RoleStaffType.leader) {
			return Resources.Load<Sprite>("UI/Panel29_1");
		} 
        return null;
	}


	/// <summary>
	/// type is 1-based; type 1 reads workPointIconSprites[0].
	/// </summary>
	public static Sprite getWorkPointSprite(int type) {
		return UIController.singleton.workPointIconSprites[type - 1];
	}

    /// <summary>
    /// The non-Chinese icons sit three slots after the Chinese ones. Type 1 reads index 0 in
    /// Chinese and index 3 otherwise, so the array needs at least type + 3 entries.
    /// </summary>
    public static Sprite getRewardSprite(int type) {
		if (ConfigManage.isChineseLanguage()) {
    		return UIController.singleton.clubPointIconSprites[type - 1];
		} else {
			return UIController.singleton.clubPointIconSprites[type + 3 - 1];
		}
	}
	/// <summary>
	/// Same 1-based convention as getLevelSprite, but indexes the separate qualityLevel5Sprites
	/// array.
	/// </summary>
	public static Sprite getLevel5Sprite(int level) {
		return UIController.singleton.qualityLevel5Sprites[level - 1];
	}

	public static Sprite getLevelSprite(int level) {
		return UIController.singleton.qualityLevelSprites[level - 1];
	}

	/// <summary>
	/// Levels 1 to 5 get a color with alpha 200. Any other level keeps the opaque white default
	/// instead of failing.
	/// </summary>
	public static Color32 getLevelColor(int level) {
		Color32 color = new Color32(255, 255, 255, 255);

		switch (level) {
			case 1:
				color = new Color32(102, 102, 102, 200);
				break;
			case 2:
				color = new Color32(72, 194, 43, 200);
				break;
			case 3:
				color = new Color32(32, 90, 198, 200);
				break;
			case 4:
				color = new Color32(217, 69, 201, 200);
				break;
			case 5:
				color = new Color32(248, 109, 33, 200);
				break;
		}

		return color;
	}
	/// <summary>
	/// Same level keys as getLevelColor, but fully opaque; out-of-range levels again fall back to
	/// white.
	/// </summary>
	public static Color32 getLevelOuterColor(int level) { 
		Color32 color = new Color32(255, 255, 255, 255);

		switch (level) {
			case 1:
				color = new Color32(82, 82, 82, 255);
				break;
			case 2:
				color = new Color32(36, 148, 9, 255);
				break;
			case 3:
				color = new Color32(29, 89, 188, 255);
				break;
			case 4:
				color = new Color32(167, 12, 150, 255);
				break;
			case 5:
				color = new Color32(203, 86, 8, 255);
				break;
		}

		return color;
	}


	/// <summary>
	/// The match is exact and case-sensitive; any other string returns null. setBattlePosImage
	/// takes the same keys but reads the battleStationSprites array instead of Resources.
	/// </summary>
	public static Sprite getBattleStationSprite(string battlePos) {
		Sprite sprite = null;

		switch (battlePos) {
			case "TOP":
                sprite = Resources.Load<Sprite>("UI/Game_icon1");
				break;
			case "JUN":
                sprite = Resources.Load<Sprite>("UI/Game_icon2");
				break;
			case "MID":
                sprite = Resources.Load<Sprite>("UI/Game_icon3");
				break;
			case "ADC":
                sprite = Resources.Load<Sprite>("UI/Game_icon4");
				break;
			case "SUP":
                sprite = Resources.Load<Sprite>("UI/Game_icon5");
				break;
		}

		return sprite;
	}


	/// <summary>
	/// The ids 2 to 7 map to file numbers out of order, e.g. 2 loads Pic1_4 and 3 loads Pic1_1. Id
	/// 1 and anything outside 2 to 7 return null.
	/// </summary>
	public static Sprite getBusinessActivitySprite(int unlockId) {
		Sprite sprite = null;

		switch (unlockId) {
			case 2:
				sprite = Resources.Load<Sprite>("UI/Pic1_4");
				break;
			case 3:
				sprite = Resources.Load<Sprite>("UI/Pic1_1");
				break;
			case 4:
				sprite = Resources.Load<Sprite>("UI/Pic1_3");
				break;
			case 5:
				sprite = Resources.Load<Sprite>("UI/Pic1_6");
				break;
			case 6:
				sprite = Resources.Load<Sprite>("UI/Pic1_5");
				break;
			case 7:
				sprite = Resources.Load<Sprite>("UI/Pic1_2");
				break;
		}

		return sprite;
    }

	/// <summary>
	/// work_id matters only for BusinessActivity, where it is passed on as the unlock id; the other
	/// listed types ignore it, and unlisted types return null.
	/// </summary>
	public static Sprite getWorkTypeSprite(workType type, int work_id) {
		Sprite sprite = null;

    	switch (type) {
            case workType.BusinessActivity:
				sprite = getBusinessActivitySprite(work_id);
                break;
			case workType.Sponsor:
                sprite = Resources.Load<Sprite>("UI/Pic2");
                break;
			case workType.SpecialTraining:
                sprite = Resources.Load<Sprite>("UI/Pic3");
                break;
			case workType.TacticalResearch:
                sprite = Resources.Load<Sprite>("UI/Pic4");
                break;
			case workType.LifeGuidance:
                sprite = Resources.Load<Sprite>("UI/Pic5");
                break;
			case workType.TeamContact:
                sprite = Resources.Load<Sprite>("UI/Pic6");
                break;
			case workType.UpgradeTalent:
                sprite = Resources.Load<Sprite>("UI/Pic7");
                break;
		}
		return sprite;
	}

	/// <summary>
	/// Only type 1 looks at teamId: teamId 0 picks Panel25_1_3, and the default of -1 or any other
	/// id picks Panel25_1_1. Types outside 1 to 5 return null.
	/// </summary>
	public static Sprite getRouteBGSprite(int type, int teamId = -1) { 
		  
		Sprite sprite = null; 

		switch (type) { 
			case 1: 
				if (teamId== 0) {
					sprite = Resources.Load<Sprite>("UI/Panel25_1_3");
				} else {
					sprite = Resources.Load<Sprite>("UI/Panel25_1_1");
				}
				break;
			case 2:
				sprite = Resources.Load<Sprite>("UI/Panel25_1_2"); 
				break; 
			case 3:
				sprite = Resources.Load<Sprite>("UI/Panel24_1_1");
				break;  
			case 4:
				sprite = Resources.Load<Sprite>("UI/Panel24_1_2"); 
				break;
			case 5:
				sprite = Resources.Load<Sprite>("UI/Panel26_1");
				break;
		}  
		  
		return sprite; 
    }
   
    /// <summary>
    /// level + 1 is concatenated with no separator, so room 1 at level 0 loads Image/backwall1_11
    /// and at level 1 loads backwall1_12. Room ids without a case, such as 3 to 5, return null.
    /// </summary>
    public static Texture getRoomBackWallTexture(int room_id, int level = 0) { 

		Texture texture = null; 

		switch (room_id) { 
			case 1: 
				texture = Resources.Load<Texture>("Image/backwall1_1" + (level + 1));
				break;
			case 2:
				texture = Resources.Load<Texture>("Image/backwall2_1" + (level + 1));
				break; 
			case 6:
				texture = Resources.Load<Texture>("Image/backwall2_2" + (level + 1));
				break;
			case 7:
				texture = Resources.Load<Texture>("Image/backwall3_2" + (level + 1));
				break;
			case 8:
				texture = Resources.Load<Texture>("Image/backwall3_1" + (level + 1));
				break;
			case 9:
				texture = Resources.Load<Texture>("Image/backwall1_3" + (level + 1));
				break;
			case 10:
				texture = Resources.Load<Texture>("Image/backwall1_2" + (level + 1));
				break; 
		}

		return texture; 
	}

	public static Sprite getRoomBackWallSprite(int house_level, int room_id, int level = 0) { 
		Sprite sprite = null;     
		// The path joins the house level folder, a fragment looked up per house level and room,
		// and level + 1; e.g. house level 1 at level 0 gives Image/build1/backwall + fragment + 1.
		// The lookup must contain both keys or the indexer fails before any load.
		sprite = Resources.Load<Sprite>("Image/build" + house_level + "/backwall" + RoomManage.house_room_2Res[house_level][room_id] + (level + 1));
		return sprite;   
	}

	/// <summary>
	/// The path uses only house_level and level, e.g. house level 2 at level 1 loads
	/// Image/build2/Platform2.
	/// </summary>
	public static Sprite getTrainRoomPlatformSprite(int house_level, int room_id, int level = 0) { 
		Sprite sprite = null;      
		sprite = Resources.Load<Sprite>("Image/build" + house_level + "/Platform" + (level+1));	
		return sprite; 
   	}  

    /// <summary>
    /// Creates a sibling image next to startPos, named after it, with sprite workEffectSprites[num
    /// - 1] and placed 40 units to the right in the parent's local space.
    /// </summary>
    public static void showAddEffectImage(Transform startPos, int num, Color32 color) {
        // Deriving the name from startPos lets a repeat call find and remove the previous effect
        // for the same anchor before adding a new one.
        string effectName = startPos.name + "AddEffect";
        Transform oldEffect = startPos.parent.Find(effectName);
        if (oldEffect != null) {
            GameObject.Destroy(oldEffect.gameObject);
        }
        GameObject effect = new GameObject(effectName);
		Image item = effect.AddComponent<Image>();
        item.sprite = UIController.singleton.workEffectSprites[num - 1];
		item.SetNativeSize();
        // Passing false keeps local values instead of world ones, so the localPosition set next is
        // relative to the shared parent, just like startPos.localPosition.
        effect.transform.SetParent(startPos.parent, false);
		effect.transform.localPosition = startPos.localPosition + new Vector3(40f, 0f, 0f); 
    }

    public static Sprite getTacticImage(int icon_id)
    { 
		Sprite sprite = Resources.Load<Sprite>("UI/tactics/skill_" + icon_id);
		return sprite;   

    }
  
     
	/// <summary>
	/// A string that matches no case leaves image.sprite as it was.
	/// </summary>
	public static void setBattlePosImage(string battlePos, Image image) {
		switch (battlePos) {
			case "TOP":
				image.sprite = UIController.singleton.battleStationSprites[0];
				break;
			case "JUN":
				image.sprite = UIController.singleton.battleStationSprites[1];
				break;
			case "MID":
				image.sprite = UIController.singleton.battleStationSprites[2];
				break;
			case "ADC":
				image.sprite = UIController.singleton.battleStationSprites[3];
				break;
			case "SUP":
				image.sprite = UIController.singleton.battleStationSprites[4];
				break;
		}
	}



	/// <summary>
	/// Levels 1 to 5 map to the suffixes d, c, b, a, s in that order; anything else returns null.
	/// getLeagueMatchIconSprite follows the same mapping over the Button36 set.
	/// </summary>
	public static Sprite getCupMatchIconSprite(int level) {
	
		switch (level) {
			case 1:
				return Resources.Load<Sprite>("UI/Button35_d");
			case 2:
				return Resources.Load<Sprite>("UI/Button35_c"); 
			case 3:
				return Resources.Load<Sprite>("UI/Button35_b"); 
			case 4:
				return Resources.Load<Sprite>("UI/Button35_a"); 
			case 5:
				return Resources.Load<Sprite>("UI/Button35_s"); 
			default:
				return null;
		} 

    }

    public static Sprite getLeagueMatchIconSprite(int level) {
		
		switch (level) {
			case 1:
				return Resources.Load<Sprite>("UI/Button36_d");
			case 2:
				return Resources.Load<Sprite>("UI/Button36_c"); 
			case 3:
				return Resources.Load<Sprite>("UI/Button36_b"); 
			case 4:
				return Resources.Load<Sprite>("UI/Button36_a"); 
			case 5:
				return Resources.Load<Sprite>("UI/Button36_s"); 
			default:
				return null;
		} 
	}

	public static Sprite getLineUpAttributeTypeSprite(int id) { 
		return Resources.Load<Sprite>("UI/Icon_hero3_" + id);  
	}  

	public static Sprite getSimulationTeamLogoSprite(int teamId) { 
		// teamConfig must hold an entry for teamId with a team_pic string, which is used as the
		// file name under UI/S8_TeamLogo.
		string spriteName = "UI/S8_TeamLogo/" + (string)CompetitionManage.teamConfig[teamId]["team_pic"];
		return Resources.Load<Sprite>(spriteName);
    }   

	/// <summary>
	/// Describes the whole texture as one unrotated region on a page of its own, named after the
	/// texture and clamped on both axes, so a single loose texture can stand in for an atlas
	/// region.
	/// </summary>
	private static AtlasRegion CreateRegion(Texture2D texture) { 
		AtlasRegion region = new AtlasRegion(); 
		region.width = texture.width;
		region.height = texture.height;
		region.originalWidth = texture.width;
		region.originalHeight = texture.height;
		region.rotate = false;
		region.page = new AtlasPage();
		region.page.name = texture.name;
		region.page.width = texture.width;
		region.page.height = texture.height;
		region.page.uWrap = TextureWrap.ClampToEdge;
		region.page.vWrap = TextureWrap.ClampToEdge;
	   
		return region;
    }

	/// <summary>
	/// 更改区域附件纹理，更改图集，UV。
	/// RegionAttachment
	/// </summary> 
	public static Material CreateRegionAttachmentByTexture(Slot slot, Texture2D texture)
    {
		// Returns null without touching the slot when there is no slot or texture, or when the
		// slot's current attachment is not a RegionAttachment.
		if (slot == null){ 
			return null; 
		} 
		if(texture == null) {
			return null;
		} 
		RegionAttachment attachment = slot.Attachment as RegionAttachment;
		if(attachment == null) {
			return null; 
		} 

		// Works on a clone so the attachment object the slot held before is left unchanged; only
		// this slot is pointed at the copy.
		attachment = attachment.GetClone(true) as RegionAttachment;
		attachment.RendererObject = CreateRegion(texture); 
		// Maps the full texture with u from 0 to 1 and v from 1 to 0, unrotated, to match the
		// region built by CreateRegion.
		attachment.SetUVs(0, 1, 1, 0, false);

		// A new material is made on every call and returned. The page's rendererObject is what
		// Spine reads to choose the material for this attachment.
		Material m = new Material(Shader.Find("Sprites/Default")); 
		m.mainTexture = texture; 
		(attachment.RendererObject as AtlasRegion).page.rendererObject = m; 
		  
		slot.Attachment = attachment;

		return m;
	}

	/// <summary>
	/// Shows sprite in the CRarm slot by registering a remapped clone of that slot's current
	/// attachment in a fresh, empty skin. The skeleton must have a CRarm slot with an attachment,
	/// or the calls on slot or attachment throw NullReferenceException.
	/// </summary>
	public static void changeAttachment(SkeletonGraphic skeletonAnimation, Sprite sprite) {

		// The first material of the first atlas asset serves as the source material for the
		// remapped clone.
		Material originalMat = skeletonAnimation.SkeletonDataAsset.atlasAssets[0].materials[0];
		Skeleton skeleton = skeletonAnimation.Skeleton;
		Skin customSkin = new Skin("custom skin"); 
		skeleton.SetSkin(customSkin); 

		string slotName = "CRarm";
		Slot slot = skeleton.FindSlot(slotName);
		Attachment attachment = slot.Attachment;

		Attachment attachment2 = attachment.GetRemappedClone(sprite, originalMat, true, true, false);

		// Registers the clone under the original attachment name, so the next step resolves that
		// name to the clone through the active custom skin.
		customSkin.SetAttachment(slot.data.Index, attachment.Name, attachment2);

		// Skeleton.SetAttachment looks the name up in the current skin first, which is why the
		// skin entry has to be set before this call.
		skeleton.SetAttachment(slotName, attachment.Name);
  
	}

	/// <summary>
	/// 更改区域附件纹理，更改图集，重设UV和顶点
	/// MeshAttachment
	/// </summary>
	public static Material CreateMeshAttachmentByTexture(Slot slot, Texture2D texture)
	{
		// Returns null when the slot, its MeshAttachment or the texture is missing; the slot keeps
		// its old attachment in those cases.
		if (slot == null){
			return null;
		}
		MeshAttachment attachment = slot.Attachment as MeshAttachment;
		if (attachment == null || texture == null){
			return null;
		}
		// Builds a new attachment rather than editing the old one. Bones, edges, triangles,
		// vertices and region UVs are array references shared with the original, so changing them
		// in one changes both.
		MeshAttachment newAttachment = new MeshAttachment(attachment.Name); 
		newAttachment.RendererObject = CreateRegion(texture);  
		newAttachment.Path = attachment.Path;
		newAttachment.Bones = attachment.Bones;
		newAttachment.Edges = attachment.Edges;
		newAttachment.Triangles = attachment.triangles;
		newAttachment.Vertices = attachment.Vertices;
		newAttachment.WorldVerticesLength = attachment.WorldVerticesLength;
		newAttachment.HullLength = attachment.HullLength;
		newAttachment.RegionRotate = false;
		// The region spans the whole texture, v running from 1 to 0. It must be set before
		// UpdateUVs, which computes the final UVs from RegionUVs inside this rectangle.
		newAttachment.RegionU = 0;
		newAttachment.RegionV = 1;
		newAttachment.RegionU2 = 1;
		newAttachment.RegionV2 = 0;
 		newAttachment.RegionUVs = attachment.RegionUVs; 
		newAttachment.UpdateUVs();

		// As in the region version, one new material per call, reached by the renderer through the
		// page's rendererObject and returned to the caller.
		Material m = new Material(Shader.Find("Sprites/Default")); 
		m.mainTexture = texture;
		(newAttachment.RendererObject as AtlasRegion).page.rendererObject = m;
		slot.Attachment = newAttachment;
		return m;
	}  

	/// <summary>
	/// Level 3 reads index 2, level 4 index 4 and level 5 index 6; every other level, including 1
	/// and 2, keeps index 0. qualityLevelSprites therefore needs at least seven entries.
	/// </summary>
	public static Sprite getLeaderBoardRateSprite(int level) {
		int index = 0;

		switch (level) {
			case 3:
				index = 2;
				break;
			case 4:
				index = 4;
				break;
			case 5:
				index = 6;
				break; 
		} 

		return UIController.singleton.qualityLevelSprites[index]; 
	}  

	/// <summary>
	/// The buff id goes straight into the file name, e.g. 3 loads UI/heroBuff/buff_name_3. As with
	/// any Resources.Load here, a missing file gives null.
	/// </summary>
	public static Sprite getBuffSprite(int buffId) {
		return Resources.Load<Sprite>("UI/heroBuff/buff_name_" + buffId);  
    }

    /// <summary>
    /// The skill id goes straight into the file name, e.g. 2 loads UI/StaffSkill/StaffSkill_2.
    /// </summary>
    public static Sprite getStaffSkillSprite(int skillId) {
        return Resources.Load<Sprite>("UI/StaffSkill/StaffSkill_" + skillId);
    }
   
}
