/*
 * Vertical slider handle for the photo minigame. Its y position is clamped to half the scale
 * height either way and maps to a 0–1 reading. Each frame the mask is resized to the span above
 * the handle, and value becomes the distance between that reading and a random target, so 0 means
 * a perfect match. Mouse drag and the console handler both go through the pointer down/up methods,
 * and canDrag gates every pointer event.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class TakePhotoPointer : BasePointer
{
    public RectTransform scaleRect;
    public RectTransform maskRect;
    public float value = 1;
    public GameObject[] tipsCircle;
    public List<UnityEngine.UI.Image> tipsArrow;
    public float SliderValue
    {
        get
        {
            return transform.localPosition.y;
        }
        set
        {
            transform.localPosition = new Vector3(transform.localPosition.x, value, transform.localPosition.z);
            // With a scale 200 high, a value of 150 is clamped to 100 and -130 to -100.
            if (transform.localPosition.y > (scaleRect.rect.height / 2))
            {
                transform.localPosition = new Vector3(transform.localPosition.x, scaleRect.rect.height / 2, transform.localPosition.z);
            }
            if (transform.localPosition.y < -(scaleRect.rect.height / 2))
            {
                transform.localPosition = new Vector3(transform.localPosition.x, -scaleRect.rect.height / 2, transform.localPosition.z);
            }
        }
    }
    private float curValue = 1;
    private float targetValue;
    private bool canDrag = true;
    public bool isDraging = false;
    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        transform.localScale = new Vector3(1.2f, 1.2f, 1);
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        if (isDraging || !canDrag)
        {
            return;
        }
        transform.localScale = Vector3.one;
    }
    public override void OnPointerUp(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        isDraging = false;

        HandlePointerUpCallback();
    }
    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!canDrag)
        {
            return;
        }
        isDraging = true;

        HandlePointerDownCallback();
    }
    private Util.NoneParamFunction pointerUpCallback;
    public void SetPointerUpCallback(Util.NoneParamFunction callback)
    {
        pointerUpCallback = callback;
    }
    public void SetDragState(bool state)
    {
        canDrag = state;
        if (!canDrag)
        {
            isDraging = false;
            transform.localScale = Vector3.one;
        }
    }
    private void Update()
    {
        if (isDraging)
        {
            // While the handle is being dragged, it follows the cursor's y in canvas space, and
            // the setter clamps it.
            SliderValue = Util.GetUIPos(GameController.manager.uiCanvas.gameObject).y;
        }
        // With height 200, y = 100 gives a mask height of 0 and a reading of 1; y = 0 gives 100
        // and 0.5; y = -100 gives 200 and 0.
        maskRect.sizeDelta = new Vector2(maskRect.sizeDelta.x, scaleRect.rect.height / 2 - transform.localPosition.y);
        curValue = (transform.localPosition.y + scaleRect.rect.height / 2) / scaleRect.rect.height;
        value = Mathf.Abs(curValue - targetValue);
    }
    public void ResetRandom()
    {
        // The target lands at 0.5 plus or minus 0.15 to 0.45, so it falls in [0.05, 0.35] or
        // [0.65, 0.95], never at the 0.5 the reset position reads.
        targetValue = 0.5f + (Random.Range(0, 1f) > 0.5f ? 1 : -1) * Random.Range(0.15f, 0.45f);
        transform.localPosition = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
    }
    public void HandlePointerUpCallback()
    {
        transform.localScale = Vector3.one;
        pointerUpCallback?.Invoke();
    }
    public void HandlePointerDownCallback()
    {
        for (int i = 0; i < tipsCircle.Length; i++)
        {
            tipsCircle[i].SetActiveFast(false);
        }
        for (int i = 0; i < tipsArrow.Count; i++)
        {
            tipsArrow[i].DOFade(0, 1);
        }
    }
}
