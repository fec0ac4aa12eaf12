// Stand-in for UnityEngine.UI (uGUI): Graphic, Image, RawImage, Text, Mask and GraphicRaycaster, written from the game's calls; not Unity's code.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private static Material s_DefaultMaterial;
        private Material m_Material;

        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();

        // With none set, the shared default UI material, as in uGUI.
        public virtual Material material
        {
            get => m_Material != null ? m_Material : s_DefaultMaterial ??= new Material((Shader)null) { name = "Default UI Material" };
            set => m_Material = value;
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public float alphaHitTestMinimumThreshold { get; set; }

        public void SetNativeSize()
        {
            if (sprite != null)
                rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = "";

        public string text { get => m_Text; set => m_Text = value ?? ""; }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public TextAnchor alignment { get; set; }
        public FontStyle fontStyle { get; set; }
        public float lineSpacing { get; set; } = 1f;

        public TextGenerationSettings GetGenerationSettings(Vector2 extents) => new TextGenerationSettings
        {
            font = font,
            fontSize = fontSize,
            fontStyle = fontStyle,
            lineSpacing = lineSpacing,
            richText = true,
            scaleFactor = 1f,
            textAnchor = alignment,
            generationExtents = extents,
            pivot = rectTransform.pivot
        };
    }

    // Children of an enabled Mask receive raycasts only inside its rect.
    public class Mask : UIBehaviour
    {
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        // Hits on the graphics under this object's Canvas, frontmost (last drawn) first.
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas canvas = GetComponent<Canvas>();
            Camera cam = canvas != null && canvas.renderMode != RenderMode.ScreenSpaceOverlay ? canvas.worldCamera : null;
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (g.raycastTarget && g.isActiveAndEnabled && RectContains(g.rectTransform, eventData.position, cam) && !Blocked(g.transform, eventData.position, cam))
                    resultAppendList.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        // A CanvasGroup that blocks no raycasts, or a Mask whose rect misses the point, up to this raycaster.
        private bool Blocked(Transform t, Vector2 p, Camera cam)
        {
            for (; t != null; t = t == transform ? null : t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                Mask mask = t.GetComponent<Mask>();
                if (group != null && group.enabled && !group.blocksRaycasts || mask != null && mask.isActiveAndEnabled && t is RectTransform rt && !RectContains(rt, p, cam))
                    return true;
            }
            return false;
        }

        // True when p falls inside rt's rect as seen by cam (null: overlay, world = screen pixels).
        private static bool RectContains(RectTransform rt, Vector2 p, Camera cam)
        {
            Rect r = rt.rect;
            Vector3 a = rt.TransformPoint(r.position), b = rt.TransformPoint(r.position + r.size);
            if (cam != null)
            {
                a = cam.WorldToScreenPoint(a);
                b = cam.WorldToScreenPoint(b);
            }
            return p.x >= Mathf.Min(a.x, b.x) && p.x <= Mathf.Max(a.x, b.x) && p.y >= Mathf.Min(a.y, b.y) && p.y <= Mathf.Max(a.y, b.y);
        }
    }
}
