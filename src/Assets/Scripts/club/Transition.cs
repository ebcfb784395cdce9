/*
 * Fades an Image to opaque and back, one second each in unscaled time, then destroys the object.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Transition : MonoBehaviour
{
	public void startBlackTransion()
	{
		// Each fade chains to the next step through OnComplete.
		GetComponent<Image>().DOFade(1f, 1f).SetUpdate(isIndependentUpdate: true)
			.OnComplete(startBlackTransion1);
	}

	public void startBlackTransion1()
	{
		GetComponent<Image>().DOFade(0f, 1f).SetUpdate(isIndependentUpdate: true)
			.OnComplete(startBlackTransion2);
	}

	public void startBlackTransion2()
	{
		Object.Destroy(base.gameObject);
	}
}
