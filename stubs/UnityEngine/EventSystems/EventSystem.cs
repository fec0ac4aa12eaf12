// Stand-in for UnityEngine.EventSystems (uGUI): EventSystem, raycasters and event data, written from the game's calls; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    // The most recently enabled EventSystem is current.
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;

        /// <summary>
        /// Unity appends an enabled EventSystem to its list, so the first one enabled stays
        /// current. Here the newest one goes first.
        /// </summary>
        protected virtual void OnEnable()
        {
            systems.Remove(this);
            systems.Insert(0, this);
        }

        protected virtual void OnDisable() => systems.Remove(this);

        // Every enabled raycaster's hits, front to back within each raycaster.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            // Hits stay grouped by raycaster here. Unity then sorts all of them together so the
            // frontmost comes first.
            raycastResults.Clear();
            foreach (BaseRaycaster r in BaseRaycaster.all.ToArray())
                if (r.IsActive())
                    r.Raycast(eventData, raycastResults);
        }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> all = new List<BaseRaycaster>();

        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);

        protected virtual void OnEnable() => all.Add(this);

        protected virtual void OnDisable() => all.Remove(this);
    }

    public class BaseEventData
    {
        /// <summary>
        /// The eventSystem argument is ignored here. Unity keeps it so the data can expose the
        /// selected object and the current input module.
        /// </summary>
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
        public RaycastResult pointerCurrentRaycast { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }
}
