using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 触屏时判断手指是否点在UI上（EventSystem.current.IsPointerOverGameObject()只认鼠标）
/// </summary>
public static class ClickIsOverUI
{
    public static bool IsPointerOverGameObject()
    {
        if (EventSystem.current == null)
        {
            return false;
        }
        if (Input.touchCount > 0)
        {
            return EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId);
        }
        return EventSystem.current.IsPointerOverGameObject();
    }
}
