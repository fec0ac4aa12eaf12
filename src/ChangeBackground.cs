/*
 * Shows a highlight while the pointer hovers this object in Console mode and hides it on exit,
 * fading a CanvasGroup when one is found and otherwise the Image's alpha. isEntering records
 * whether the highlight is up, so enter and exit each act only once. Update also hides it when the
 * mode leaves Console, or when the tip UI found at Start is active. SetContent lets other code
 * retarget the highlight to another image.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ChangeBackground : BasePointer
{
    public Image backgroundImage = null;
    private CanvasGroup cg;
    private Image lastBg;
    private bool isEntering = false;
    private TipUI tipUI;

    void Start()
    {
        // With no image assigned, the highlight uses this object's own Image and CanvasGroup.
        if (backgroundImage == null)
        {
            backgroundImage = GetComponent<Image>();
            cg = GetComponent<CanvasGroup>();
        }
        else
        {
            cg = backgroundImage.GetComponent<CanvasGroup>();
        }

        tipUI = Util.FindTipUI(transform);
    }

    public void SetContent(Image bg)
    {
        backgroundImage = bg;

        // The CanvasGroup is fetched again only when the image differs from the last one passed
        // in.
        if (bg != lastBg)
        {
            cg = bg.GetComponent<CanvasGroup>();
            lastBg = bg;
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // The isEntering check keeps repeated enter events from reapplying the highlight.
        if (GameController.manager.operatingMode == OperatingMode.Console && !isEntering)
        {
            isEntering = true;
            if (cg != null)
            {
                cg.alpha = 1;
            }
            else if (backgroundImage != null)
            {
                backgroundImage.color = new Color(1, 1, 1, 1);
            }
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (GameController.manager.operatingMode == OperatingMode.Console && isEntering)
        {
            isEntering = false;
            if (cg != null)
            {
                cg.alpha = 0;
            }
            else if (backgroundImage != null)
            {
                backgroundImage.color = new Color(1, 1, 1, 0);
            }
        }
    }

    void Update()
    {
        if (GameController.manager.operatingMode != OperatingMode.Console && isEntering)
        {
            isEntering = false;
            if (cg != null)
            {
                cg.alpha = 0;
            }
            else if (backgroundImage != null)
            {
                backgroundImage.color = new Color(1, 1, 1, 0);
            }
        }
        // While the tip UI is showing, only the CanvasGroup is faded out, and this runs every
        // frame.
        if (tipUI != null && tipUI.gameObject.activeInHierarchy)
        {
            isEntering = false;
            if (cg != null)
            {
                cg.alpha = 0;
            }
        }
    }

    /// <summary>
    /// Overridden as empty so a click here neither begins nor ends a drag through BasePointer.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
    }
}
