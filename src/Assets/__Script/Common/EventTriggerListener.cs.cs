/*
 * Extends EventTrigger so that pointer events on a GameObject go to assignable delegates, each of
 * which receives the object and the event data.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
 
public class EventTriggerListener : EventTrigger
  {
    public delegate void VoidDelegate(GameObject go, PointerEventData eventData);
    public VoidDelegate onClick;

    public VoidDelegate onDown;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onUp;
    public VoidDelegate onSelect;
    public VoidDelegate onUpdateSelect;
     
    /// <summary>
    /// Returns the object's existing listener or adds one, so repeated calls share a single
    /// component and its delegates.
    /// </summary>
    static public EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }
     
    public override void OnPointerClick(PointerEventData eventData)
    {
        // Only left-button clicks fire; right and middle clicks are ignored.
        if (onClick != null && eventData.button == PointerEventData.InputButton.Left) onClick(gameObject, eventData);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Each handler checks for null, so an unassigned delegate turns that event into a no-op.
        if (onDown != null) onDown(gameObject, eventData);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject, eventData);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject, eventData);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject, eventData);
    }
  }
