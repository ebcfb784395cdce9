/*
 * Scene component that exposes inspector references to the house's anchor points and props as
 * public fields. These cover training, office, meeting-room, guidance and bed positions, exercise
 * and game equipment, darts, pool table, boxing bag, the bus animator, lights and outdoor objects.
 */
using UnityEngine;
using Spine.Unity;
public class House : MonoBehaviour 
{
	public GameObject[] trainPosList;
	public GameObject[] officePosList;
	public Transform[] poolTablePosList;
	public Transform[] meetingRoomTransformList;
	public Transform[] guidanceTransformList;
	public Transform[] tvgameTransformList;
	public Transform[] treadmillTransformList;
	public Transform[] dumbbellTransformList;
	public Transform[] bedTransformList;
	public GameObject treadmillObject1;
	public GameObject treadmillObject2;
	public GameObject ps4Object;
	public GameObject dartsMachineObject;
	public GameObject poolTableObject;
	public Transform boxingTransform;
	public SkeletonAnimation sandbagsObject;
	public Transform dartsTransform;
	public SkeletonAnimation dartsObject;
	public Transform busTransform;
	public Animator busObject;
	public Transform outRoomTransform;
	public team_logo3d team_logo3d;
	public GameObject lightObject;
	public GameObject[] lightObjectList;
	public GameObject[] outsideObjectList;
		
	public void Test()
	{
	}


}
