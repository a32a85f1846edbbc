// Stand-in for Unity's UnityEngine.Events and UnityEngine.EventSystems (engine not available here).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }
        public void RemoveAllListeners() { calls.Clear(); }

        // As Unity's event system does, an exception in a listener is logged and the game goes on.
        public void Invoke()
        {
            try
            {
                foreach (UnityAction call in calls.ToArray())
                    call();
            }
            catch (System.Exception e) { Engine.Report(e); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId;
        public Vector2 position;
    }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
}
