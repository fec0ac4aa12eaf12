// Stand-in for UnityEngine.UI (uGUI): ScrollRect, CanvasScaler, layout groups and LayoutRebuilder, written from the game's calls; not Unity's code.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    // Normalized positions come from where content's rect lies in the viewport's rect (0 = left/bottom edge, 1 = right/top).
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        private RectTransform m_Viewport;
        private bool m_Dragging;
        private Vector2 m_DragStart;
        private Vector3 m_ContentStart;
        private Vector3? m_PrevPos;

        public RectTransform content { get; set; }
        public RectTransform viewport { get => m_Viewport != null ? m_Viewport : transform as RectTransform; set => m_Viewport = value; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float horizontalNormalizedPosition { get => GetNormalized(false); set => SetNormalized(value, false); }
        public float verticalNormalizedPosition { get => GetNormalized(true); set => SetNormalized(value, true); }

        public Vector2 normalizedPosition
        {
            get => new Vector2(GetNormalized(false), GetNormalized(true));
            set
            {
                SetNormalized(value.x, false);
                SetNormalized(value.y, true);
            }
        }

        // Content's min and size and the viewport's min and size along one axis, in the viewport's space.
        private void Measure(bool y, out float cMin, out float cSize, out float vMin, out float vSize)
        {
            Rect r = content.rect, v = viewport.rect;
            Vector3 a = viewport.InverseTransformPoint(content.TransformPoint(r.position));
            Vector3 b = viewport.InverseTransformPoint(content.TransformPoint(r.position + r.size));
            cMin = y ? Mathf.Min(a.y, b.y) : Mathf.Min(a.x, b.x);
            cSize = y ? Mathf.Abs(b.y - a.y) : Mathf.Abs(b.x - a.x);
            vMin = y ? v.yMin : v.xMin;
            vSize = y ? v.height : v.width;
        }

        private float GetNormalized(bool y)
        {
            if (content == null)
                return 0f;
            Measure(y, out float cMin, out float cSize, out float vMin, out float vSize);
            return cSize > vSize ? (vMin - cMin) / (cSize - vSize) : vMin > cMin ? 1f : 0f;
        }

        private void SetNormalized(float value, bool y)
        {
            if (content == null)
                return;
            Measure(y, out float cMin, out float cSize, out float vMin, out float vSize);
            float shift = vMin - value * (cSize - vSize) - cMin;
            Vector3 d = y ? new Vector3(0f, shift, 0f) : new Vector3(shift, 0f, 0f);
            content.position += viewport.TransformPoint(d) - viewport.TransformPoint(Vector3.zero);
        }

        // Content follows the pointer from where the drag began, on the enabled axes; it may overscroll while dragged.
        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null)
                return;
            m_Dragging = true;
            m_DragStart = eventData.position;
            m_ContentStart = content.localPosition;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || content == null)
                return;
            Vector3 s = viewport.lossyScale;
            Vector2 d = eventData.position - m_DragStart;
            content.localPosition = m_ContentStart + new Vector3(horizontal ? d.x / s.x : 0f, vertical ? d.y / s.y : 0f, 0f);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
                m_Dragging = false;
        }

        // Out of a drag, overscroll snaps back to the nearest edge; any move of content raises onValueChanged.
        protected virtual void LateUpdate()
        {
            if (content == null)
                return;
            // Unity's default Elastic movement eases the content back over several frames and
            // keeps inertia after release. Here the clamp puts it on the edge in one frame, with
            // no inertia.
            if (!m_Dragging)
            {
                float x = GetNormalized(false), y = GetNormalized(true);
                if (x < 0f || x > 1f)
                    SetNormalized(Mathf.Clamp01(x), false);
                if (y < 0f || y > 1f)
                    SetNormalized(Mathf.Clamp01(y), true);
            }
            Vector3 p = content.localPosition;
            if (m_PrevPos.HasValue && m_PrevPos.Value != p)
                onValueChanged.Invoke(normalizedPosition);
            m_PrevPos = p;
        }
    }

    /// <summary>
    /// In Unity this component sets the canvas's scale factor from these settings. Here it only
    /// stores them, so the canvas is never scaled.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor childAlignment { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth { get; set; } = -1f;
        public float preferredHeight { get; set; } = -1f;
    }

    // Layout groups only keep their settings here, so there is nothing to rebuild.
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }
}
