/*
 * Fades the door's material alpha to 0.5 over half a second while the player touches its clickable
 * object and that object has feedback other than NONE, and back to 0 once contact ends.
 */
using DG.Tweening;
using UnityEngine;

public class HiddenDoor : MonoBehaviour
{
	public ClickableObject clickableObject;

	public MeshRenderer meshRender;

	/// <summary>
	/// Records which fade was last started, so each tween begins once per change of contact instead
	/// of every frame.
	/// </summary>
	private bool showDoor;

	private void Start()
	{
		// Copies the material so the alpha tweens change only this renderer.
		meshRender.material = new Material(meshRender.material);
	}

	private void Update()
	{
		if (clickableObject == null || PlayerControl.instance == null)
		{
			return;
		}
		ArticleFeedbackInfo curFeedback = QA.articleMan.GetCurFeedback(clickableObject.id);
		if (curFeedback == null || curFeedback.type == ArticleFeedbackType.NONE)
		{
			return;
		}
		if (PlayerControl.instance.contactObjList.Contains(clickableObject) && !showDoor)
		{
			meshRender.material.DOFloat(0.5f, "_Alpha", 0.5f);
			showDoor = true;
		}
		else if (!PlayerControl.instance.contactObjList.Contains(clickableObject) && showDoor)
		{
			meshRender.material.DOFloat(0f, "_Alpha", 0.5f);
			showDoor = false;
		}
	}
}
