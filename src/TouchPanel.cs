/*
 * Passes pointer events from a panel to a TouchPad for a single pointer at a time. The first press
 * claims touchID, and releases or drags from any other pointer are ignored until that pointer lets
 * go. TouchUp lets other code force the release by replaying the stored press event.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchPanel : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    private Canvas rootCanvas;

    public TouchPad touchPad;

    public int touchID { get; private set; }

    private PointerEventData tempEventData;

    private void Awake()
    {
        rootCanvas = GetComponentInParent<Canvas>();
        // -99 means that no pointer is currently held.
        touchID = -99;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // While one pointer is held, presses from any other pointer are ignored.
        if (touchID != -99) return;

        touchID = eventData.pointerId;

        // The press event is kept so that TouchUp can replay it as a release.
        tempEventData = eventData;
        touchPad.OnPointerDown(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (touchID != eventData.pointerId) return;

        touchPad.OnPointerUp(eventData);

        Reset();
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (touchID != eventData.pointerId) return;
        touchPad.OnDrag(eventData);
    }

    public void Reset()
    {
        touchID = -99;
        tempEventData = null;
    }

    /// <summary>
    /// The stored event carries the claimed pointerId, so OnPointerUp forwards it to the pad and
    /// then resets; nothing happens when no pointer is held.
    /// </summary>
    public void TouchUp()
    {
        if (tempEventData != null)
        {
            OnPointerUp(tempEventData);
        }
    }
}
