/*
 * Keeps a UI object at a followed GameObject's position plus an offset, updated in FixedUpdate;
 * setFollowObject sets the target and places the object at once.
 */
using UnityEngine;

public class UIFollow : MonoBehaviour
{

    private GameObject followObject;
    private Vector3 followOffset;
    private CanvasGroup cg;
    private bool isFade;

    void Start()
    {
    }

    private void FixedUpdate()
    {
        if (followObject != null)
        {
            transform.position = followObject.transform.position + followOffset;
        }
    }

    public void setFollowObject(GameObject obj, Vector3 offset, bool _isFade = true)
    {
        followObject = obj;
        followOffset = offset;
        isFade = _isFade;
        transform.position = followObject.transform.position + followOffset;
    }

}
