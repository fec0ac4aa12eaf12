/*
 * One rotatable star in the trophy stand puzzle, cycling through five 72-degree steps. A click
 * turns this star and its nextStar one step each, tweened over 0.6 s. TrophyStand treats index 0
 * as aligned. Reset picks a random non-zero index, and in console mode hovering shows or hides a
 * background highlight.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrophyStandStar : BasePointer
{
    public int angleIndex = 1;

    public TrophyStand trophyStand;
    public TrophyStandStar nextStar;
    public Image backgroundImage;
    float[] angleArr = new float[] { 0, 72, 144, 216, 288 };
    private bool isRotating;
    public override void OnPointerClick(PointerEventData eventData)
    {

        // Clicks are ignored while this star is still turning, or after the stand is solved.
        if (isRotating || !trophyStand.isClickable) return;
        base.OnPointerClick(eventData);
        Rotate(true);
    }

    public async void Rotate(bool withNext = false)
    {
        isRotating = true;

        // Example: index 4 becomes (4 + 1) % 5 = 0, which rotates to 0 degrees, the aligned
        // position.
        angleIndex = (angleIndex + 1) % angleArr.Length;

        // The neighbour is rotated with withNext false, so a click moves at most two stars and the
        // chain does not continue.
        if (withNext && nextStar != null)
        {
            nextStar.Rotate();
        }

        await this.transform.DOLocalRotate(new Vector3(0, 0, angleArr[angleIndex]), 0.6f);

        isRotating = false;
    }

    public void Reset()
    {
        // Random.Range with integers excludes the upper bound, giving indices 1 to 4. The
        // zero-duration tween snaps the rotation instantly.
        angleIndex = Random.Range(1, angleArr.Length);
        this.transform.DOLocalRotate(new Vector3(0, 0, angleArr[angleIndex]), 0);
    }
	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		if (GameController.manager.operatingMode == OperatingMode.Console)
		{
			backgroundImage.color = backgroundImage.color = Util.GetColorFromString("#FFFFFF",0);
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
}
