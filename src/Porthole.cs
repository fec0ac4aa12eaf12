/*
 * Pans an image wider than its parent window, by mouse drag or, in console mode, by the right
 * stick at 5 units per frame. Positions are clamped so the image's edges never come inside the
 * parent. The first pan hides the hint, which is shown only while the porthole key is false. In
 * section 200014 a person image is shown; once the view has been at x above -500 and later goes
 * below -580, the person is hidden.
 */
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Porthole : BasePointer
{
    public Image personImage;
    public GameObject tipsObj;

    private RectTransform rectTrans;
    private RectTransform parentRectTrans;
    private bool isDragging;
    private float mouseX;
    private float startX;

    private CommonMidMsgInfo<bool>  portholeMidMsgInfo;
    private bool isLook;

    private KeystrokeLayer layer;
    private float addValue;

    private void Awake()
    {
        rectTrans = GetComponent<RectTransform>();
        parentRectTrans = transform.parent.GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        personImage.gameObject.SetActiveFast(GameController.manager.envInfo.curSection == 200014);
        // Starts centred at half the overflow. For example, a 3000-wide image in a 1000-wide
        // parent starts at -1000, midway between the clamp limits 0 and -2000.
        rectTrans.anchoredPosition = new Vector2(-(rectTrans.rect.width- parentRectTrans.rect.width)/2f, 0);
        portholeMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("porthole");
        tipsObj.SetActiveFast(!portholeMidMsgInfo.key);
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InputControlType.RightStickX,
            inputControl =>
            {
                addValue = ((OneAxisInputControl)inputControl).Value > 0 ? 5 : -5;
                tipsObj.SetActiveFast(false);
            }, inputControl =>
            {
                addValue = 0;
            });
        }, () =>
        {
            return KeystrokeManager.FindBaseUILayer(transform) != null;
        });
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        isDragging = true;
        mouseX = Util.GetUIPos(GameController.manager.uiCanvas.gameObject).x;
        startX = rectTrans.anchoredPosition.x;
        tipsObj.SetActiveFast(false);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        isDragging = false;
    }

    private void Update()
    {
        if (isDragging)
        {
            // The image moves opposite to the pointer. For example, a pointer moving from 300 to
            // 400 with startX -1000 gives -1100 before clamping.
            float targetX = startX - (Util.GetUIPos(GameController.manager.uiCanvas.gameObject).x - mouseX);
            SetPortholePos(targetX);
        }
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            float targetX = rectTrans.anchoredPosition.x + addValue;
            SetPortholePos(targetX);
        }
    }

    private void SetPortholePos(float targetX)
    {
        if (targetX > 0)
        {
            targetX = 0;
        }
        float maxX = -(rectTrans.rect.width - parentRectTrans.rect.width);
        if (targetX < maxX)
        {
            targetX = maxX;
        }
        rectTrans.anchoredPosition = new Vector2(targetX, 0);

        if(targetX > -500 && !isLook)
        {
            isLook = true;
        }
        if (targetX < -580 && isLook)
        {
            personImage.gameObject.SetActiveFast(false);
        }
    }
}
