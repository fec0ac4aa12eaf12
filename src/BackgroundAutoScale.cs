/*
 * Sizes this RectTransform once, at Start, so an image with the aspect of textureOriginSize covers
 * the whole parent Canvas. It crops on one axis instead of leaving empty bars.
 */
using UnityEngine;

public class BackgroundAutoScale : MonoBehaviour
{
    [ExecuteInEditMode] public Vector2 textureOriginSize = new Vector2(1920, 1080);

    void Start()
    {
        Scaler();
    }

    private void Scaler()
    {
        Vector2 canvasSize = gameObject.GetComponentInParent<Canvas>().GetComponent<RectTransform>().sizeDelta;

        float canvasRation = canvasSize.x / canvasSize.y;
        float textureRation = textureOriginSize.x / textureOriginSize.y;

        RectTransform rectTransform = (RectTransform)transform;
        // A texture wider than the canvas matches canvas height and overflows in width; otherwise
        // it matches width. For example, a 1600x1200 canvas with 1920x1080 gives height 1200 and
        // width ceil(1200/1080*1920) = 2134.
        if (textureRation > canvasRation)
        {
            int height = Mathf.CeilToInt(canvasSize.y);
            int width = Mathf.CeilToInt((height / textureOriginSize.y) * textureOriginSize.x);
            rectTransform.sizeDelta = new Vector2(width, height);

        }
        else
        {
            int width = Mathf.CeilToInt(canvasSize.x);
            int height = Mathf.CeilToInt((width / textureOriginSize.x) * textureOriginSize.y);
            rectTransform.sizeDelta = new Vector2(width, height);
        }
    }
}
