/*
 * One key of the XJ locker. Pressing it hides the key image, flashes the locker light and starts a
 * coroutine. Every 1.5 s while the locker is clickable, that coroutine reports this key's index to
 * XJLocker.GetNumber. Releasing restores the image, resets the locker's counter and stops the
 * coroutine. In console mode, hover toggles a background highlight.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class XJLockerNumber : BasePointer
{
    public XJLocker locker;
    public int index;
    public Image backgroundImage;

    Coroutine coroutine;
    Image image;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        // Presses are ignored once the locker is unlocked, but OnPointerUp still runs and resets
        // state.
        if (!locker.isClickable) return;

        base.OnPointerDown(eventData);
        if (eventData.button == PointerEventData.InputButton.Left)
        {
            // The key sound plays only for the left button, while the press effect and timer start
            // for any button.
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/Key feedback sound", true);
        }
        // A zero-duration fade sets the alpha instantly and serves as the pressed look.
        image.DOFade(0, 0);
        locker.Light();

        coroutine = StartCoroutine(Press());
    }

	public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 5/Key feedback sound");
        image.DOFade(1, 0);
        // Resetting here means a count only builds up during one uninterrupted hold.
        locker.ResetNumber();
        if (coroutine != null)
        {
            StopCoroutine(coroutine);
        }
    }

    IEnumerator Press()
    {
        // The first report comes 1.5 s after the press, and every report also flashes the light
        // through GetNumber.
        while(locker.isClickable)
        {
            yield return new WaitForSeconds(1.5f);
			locker.GetNumber(index);
        }
    }

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		if (GameController.manager.operatingMode == OperatingMode.Console)
		{
			backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
		}
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		if (GameController.manager.operatingMode == OperatingMode.Console)
		{
			backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
		}
	}
}
