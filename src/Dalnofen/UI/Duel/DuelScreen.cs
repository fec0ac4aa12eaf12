/*
 * Runs a duel on a UI panel larger than its parent: the player pans the panel by pointer drag or
 * by stick and axis input, always clamped so the parent stays covered, to bring a target image
 * under the controller's center point. Update does nothing until the opening dialog closes; it
 * then adds up time while the current stage's target sits within 0.6 units of that point, and
 * calls Finish after 2.5 seconds. Finish plays that stage's flash, pan, blur and dialog sequence,
 * then calls Init, which advances stage and recenters the panel. Skip and the last stage both end
 * by hiding all pages and adding the same task id.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using InControl;
using UnityEngine.EventSystems;
using System.Runtime.CompilerServices;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace Dalnofen.UI.Duel{
public class DuelScreen : BasePointer
{
	public float zdsMoveSpeed;
	public DuelZDSController controller;
	public GameObject[] screenZDSArr;
	public GameObject[] screenZDSParticleArr;
	public Transform[] screenPosArr;
	public CanvasGroup duelCanvasGroup;
	public GameObject blackParticle;
	public Animator killZDSAnimEnter;
	private RectTransform rectTrans;
	private RectTransform parentRectTrans;
	private Camera camera;
	/// <summary>
	/// Both this and stage start at -1 so that the first Init, run from OnEnable, brings each to 0.
	/// </summary>
	private int curShadowIndex = -1;
	public int stage = -1;
	private int index;
	private bool isFinishDialog;
	public bool isFinishing;
	private bool isUp;
	private bool endTimerbool;
	private bool isFinish;
	private bool isDragging;
	private float timer;
	public Animator dragAnimator;
	public GameObject dragImageObj;
	private float addValueX;
	private float addValueY;
	/// <summary>
	/// Seconds the stage target must spend near the center point; the time adds up across visits
	/// because timer is cleared only in Init and ResetGame.
	/// </summary>
	private float finishTime = 2.5f;
	/// <summary>
	/// Seconds after the opening dialog before the drag hint is first hidden.
	/// </summary>
	private float startTimer = 10;
	private float pointerDownTimer;
	private Vector2 mousePos;
	private Vector2 startPos;
	private CameraFilterPack_Blur_Focus blurFocus;
	/// <summary>
	/// Maps a completed stage count to the target index Init hides; the list is the identity 0 to
	/// 3.
	/// </summary>
	private List<int> corShadowList = new List<int>(){ 0, 1, 2, 3};
	private KeystrokeLayer layer;
	private void Init()
	{
		zdsMoveSpeed = controller.moveSpeed;
		QA.interfaceUIMan.SetExitState(false);
		QA.operatingTipsUI.SetShowState(false);
		rectTrans = GetComponent<RectTransform>();
		parentRectTrans = transform.parent.GetComponent<RectTransform>();
		camera = GameObject.Find("UICamera").GetComponent<Camera>();
		blurFocus = camera.gameObject.GetComponent<CameraFilterPack_Blur_Focus>();
		if (blurFocus == null)
		{
			blurFocus = camera.gameObject.AddComponent<CameraFilterPack_Blur_Focus>();
			blurFocus._Eyes = 10f;
			blurFocus._Size = 2f;
		}
		blurFocus.enabled = false;
		isFinishing = false;
		timer = 0;
		stage += 1;
		for (int i = 0; i < screenZDSArr.Length; ++i)
		{
			screenZDSArr[i].GetComponent<Image>().color = Util.GetColorFromString("#FFFFFF");
			screenZDSArr[i].SetActiveFast(true);
			screenZDSParticleArr[i].SetActiveFast(false);
		}
		// Hides the targets of stages already cleared; with stage 2, indices 0 and 1 are hidden.
		for (int i = 0; i < stage; ++i) screenZDSArr[corShadowList[i]].SetActiveFast(false);
		curShadowIndex++;
		controller.Init();
		// Centers the panel inside its allowed range: width 3840 in a parent of 1920 gives x =
		// -960, the midpoint of [-1920, 0].
		rectTrans.anchoredPosition = new Vector2(-(rectTrans.rect.width - parentRectTrans.rect.width) / 2f, -(rectTrans.rect.height - parentRectTrans.rect.height) / 2f);
		isFinish = false;
		// Undoes the hiding done at the start of OnEnable.
		skipButton.gameObject.SetActiveFast(true);
	}
	public Button skipButton;
	private void Start()
	{
		skipButton.onClick.AddListener(Skip);
		// Update stays idle and the controller cannot move until this dialog's callback runs.
		QA.dialogUI.ShowDialog(500785, delegate
		{
			isFinishDialog = true;
			controller.canMove = true;
		});
	}
	private void OnEnable()
	{
		skipButton.gameObject.SetActiveFast(false);
		SoundManager.instance.PlayMusic("Music/5 Background/Secret Corner Duel");
		// Input handlers are registered only once the base UI layer can be found, as the second
		// delegate checks.
		Util.DelayExecuteByMono(
			this,
			delegate
			{
				layer = KeystrokeManager.FindBaseUILayer(transform);
				layer.RegisterHandle(InputControlType.RightStickY,
				inputControl =>
				{
					// Any positive stick value pans by 5 per frame and any other value by -5,
					// whatever its size; the release handler stops panning.
					if ((inputControl as OneAxisInputControl).Value > 0)
						addValueY = 5f;
					else
						addValueY = -5f;
					
				},
				inputControl =>
				{
					addValueY = 0;
				});
				layer.RegisterHandle(InputControlType.RightStickX,
				inputControl =>
				{
					if ((inputControl as OneAxisInputControl).Value > 0)
						addValueX = 5f;
					else
						addValueX = -5f;
				},
				inputControl =>
				{
					addValueX = 0;
				});
				layer.RegisterAxis("Vertical", () => { addValueY = 5f; }, () => { addValueY = -5f; }, () => { addValueY = 0; });
				layer.RegisterAxis("Horizontal", () => { addValueX = 5f; }, () => { addValueX = -5f; }, () => { addValueX = 0; });
		},
		() => KeystrokeManager.FindBaseUILayer(transform) != null);
		SoundManager.instance.AsyncPlayEffect("Music/0 Prologue/tinnitus");
		zdsMoveSpeed = controller.moveSpeed;
		GameController.manager.sceneLoadingUI.AsyncHide(-1);
		killZDSAnimEnter.Play("KillZDSAnim");
		dragAnimator.Play("DragImage");
		Init();
	}
	private void OnDisable()
	{
		QA.operatingTipsUI.SetShowState(true);
		
	}
	public override void OnPointerDown(PointerEventData eventData)
	{
		base.OnPointerDown(eventData);
		isDragging = true;
		// Drag is relative: Update adds the pointer's movement since this press to the panel
		// position saved here.
		mousePos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
		startPos = rectTrans.anchoredPosition;
		// Restarts the idle time that brings the drag hint back.
		pointerDownTimer = 0;
		isUp = false;
	}
	public override void OnPointerUp(PointerEventData eventData)
	{
		base.OnPointerUp(eventData);
		isDragging = false;
		isUp = true;
	}
	private void Update()
	{
		if (!isFinishDialog) return;
		startTimer -= Time.deltaTime;
		if (startTimer <= 0 && !endTimerbool)
		{
			dragImageObj.SetActiveFast(false);
			endTimerbool = true;
		}
		if (endTimerbool)
		{
			// Idle time counts only after a release and keeps adding up until the next press;
			// three seconds of it shows the hint again unless a stage is finishing.
			if (isUp)
				pointerDownTimer += Time.deltaTime;
			if (pointerDownTimer >= 3 && !isFinish)
				dragImageObj.SetActiveFast(true);
			else
				dragImageObj.SetActiveFast(false);
		}
		
		if (isDragging && !isFinishing)
		{
			isUp = false;
			float posX = startPos.x + (Util.GetUIPos(GameController.manager.uiCanvas.gameObject).x - mousePos.x);
			// The panel's x is kept in [-(width - parentWidth), 0]; from startPos.x -500, a
			// pointer move of +700 gives 200, which is clamped to 0.
			if (posX > 0)
				posX = 0;
			float minX = -(rectTrans.rect.width - parentRectTrans.rect.width);
			if (posX < minX)
				posX = minX;
			
			float posY = startPos.y + (Util.GetUIPos(GameController.manager.uiCanvas.gameObject).y - mousePos.y);
			if (posY > 0)
				posY = 0;
			float minY = -(rectTrans.rect.height - parentRectTrans.rect.height);
			if (posY < minY)
				posY = minY;
			rectTrans.anchoredPosition = new Vector2(posX, posY);
		}
		// Stick and axis panning is applied every frame in console mode, in addition to any drag,
		// with the same clamps.
		if (GameController.manager.operatingMode == OperatingMode.Console)
		{
			float posX = rectTrans.anchoredPosition.x + addValueX;
			if (posX > 0)
				posX = 0;
			float minX = -(rectTrans.rect.width - parentRectTrans.rect.width);
			if (posX < minX)
				posX = minX;

			float posY = rectTrans.anchoredPosition.y + addValueY;
			if (posY > 0)
				posY = 0;
			float minY = -(rectTrans.rect.height - parentRectTrans.rect.height);
			if (posY < minY)
				posY = minY;
			rectTrans.anchoredPosition = new Vector2(posX, posY);
		}
		
		// Target detection stops once every stage is cleared or while Finish is running.
		if (stage >= screenZDSArr.Length) return;
		if (isFinishing) return;
		for (int i = 0; i < screenZDSArr.Length; ++i)
		{
			index = i;
			// Any target other than the current one that comes within 0.6 world units of the
			// center starts a two-second fade to transparent.
			if (Vector3.Distance(screenZDSArr[index].transform.position, controller.centerPos.position) < 0.6f && index != corShadowList[curShadowIndex])
				screenZDSArr[index].GetComponent<Image>().DOFade(0, 2);
		}
		if (Vector3.Distance(screenZDSArr[stage].transform.position, controller.centerPos.position) < 0.6f )
		{
			SoundManager.instance.PlayEffect("Music/4 ChapterFinal/xrr45s");
			timer += Time.deltaTime;
			// While the target is near, the controller moves at 70 percent of its base speed, for
			// example 2 becomes 1.4.
			controller.moveSpeed = zdsMoveSpeed * 0.7f;
			killZDSAnimEnter.gameObject.SetActiveFast(true);
		}
		else
		{
			controller.moveSpeed = zdsMoveSpeed;
			killZDSAnimEnter.gameObject.SetActiveFast(false);
		}
		if (timer > finishTime) Finish();
	}
	public async void Finish(bool isWin = true)
	{
		// A killed controller blocks the sequence, so isFinishing stays false and Update keeps
		// checking.
		if (controller.isKill) return;
		isFinish = true;
		blackParticle.SetActiveFast(false);
		isFinishing = true;
		controller.isWalking = false;
		if (blurFocus != null)
		{
			blurFocus.enabled = false;
		}
		// With isWin false the method only sets the finished flags and stops movement, and Init is
		// not called.
		if (isWin)
		{
			await GameController.manager.sceneLoadingUI.AsyncShow(Color.white, 0.2f);
			GameController.manager.sceneLoadingUI.Hide(null, -1f);
			screenZDSArr[stage].SetActiveFast(false);
			screenZDSParticleArr[stage].SetActiveFast(true);
			await UniTask.Delay(System.TimeSpan.FromSeconds(2f));
			// Pans the panel so the stage's marker position is shown before the brief blur.
			await rectTrans.DOAnchorPos(screenPosArr[stage].GetComponent<RectTransform>().anchoredPosition, 0.5f);
			blurFocus.enabled = true;
			await UniTask.Delay(System.TimeSpan.FromSeconds(0.5f));
			blurFocus.enabled = false;
			killZDSAnimEnter.gameObject.SetActiveFast(false);
			// Stages 0 to 2 play two dialogs with a recede of the controller between them; stage 3
			// ends the duel with the same page hiding and task id as a confirmed skip.
			switch(stage)
			{
				case 0:
					SoundManager.instance.PlayEffect("Music/4 ChapterFinal/oppia1");
					await QA.dialogUI.AsyncShowDialog(500674);
					duelCanvasGroup.alpha = 1;
					controller.animationState.SetAnimation(0, "recede", true);
					float x1 = CalculationPos(300, 100);
					controller.transform.DOLocalMoveX(x1, 0.6f).OnComplete(() =>
						{
							controller.animationState.SetAnimation(0, "idle-Wig", true);
						}
					);
					SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/408/Marina waves");
					await QA.dialogUI.AsyncShowDialog(500675);
					blackParticle.SetActiveFast(true);
					break;
				case 1:
					await QA.dialogUI.AsyncShowDialog(500676);
					duelCanvasGroup.alpha = 1;
					controller.animationState.SetAnimation(0, "recede", true);
					float x2 =  CalculationPos(300, 150);
					controller.transform.DOLocalMoveX(x2, 0.6f).OnComplete(() =>
						{
							controller.animationState.SetAnimation(0, "idle-Wig", true);
						}
					);
					SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/408/Marina waves");
					await QA.dialogUI.AsyncShowDialog(500677);
					blackParticle.SetActiveFast(true);
					break;
				case 2:
					await QA.dialogUI.AsyncShowDialog(500678);
					duelCanvasGroup.alpha = 1;
					controller.animationState.SetAnimation(0, "recede", true);
					float x3 = CalculationPos(300, 150);
					controller.transform.DOLocalMoveX(x3, 0.6f).OnComplete(() =>
						{
							controller.animationState.SetAnimation(0, "idle-Wig", true);
						}
					);
					SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/408/Marina waves");
					await QA.dialogUI.AsyncShowDialog(500679);
					blackParticle.SetActiveFast(true);
					break;
				case 3:
					blackParticle.SetActiveFast(false);
					await QA.dialogUI.AsyncShowDialog(500680);
					await QA.dialogUI.AsyncShowDialog(500681);
					await GameController.manager.sceneLoadingUI.AsyncShow(-1);
					controller.animationState.SetAnimation(0, "kbp-recede", true);
					float x4 = CalculationPos(225, 150);
					controller.transform.DOLocalMoveX(x4, 0.6f).OnComplete(() =>
						{
							controller.animationState.SetAnimation(0, "kbp-idle", true);
						}
					);
					await QA.dialogUI.AsyncShowDialog(500682);
					duelCanvasGroup.alpha = 1;
					SoundManager.instance.AsyncPlayEffect("Music/ChapterFour/408/Marina waves");
					QA.interfaceUIMan.HideAllPage();
					QA.taskMan.AddTaskId(300649);
					break;
			}
			// Advances to the next stage and reenables detection by clearing isFinishing.
			Init();
		}
	}
	private void Skip()
	{
		float oriTime = Time.timeScale;
		// Freezes game time while the confirmation is shown; both answers restore the saved scale.
		Time.timeScale = 0f;
		GameController.manager.infoAlertUI.Show(GameController.manager.GetSkipTitleString(),
		delegate
		{
			Time.timeScale = oriTime;
			QA.interfaceUIMan.HideAllPage();
			QA.taskMan.AddTaskId(300649);
		},
		delegate
		{
			Time.timeScale = oriTime;
		});
	}
	private float CalculationPos(int maxNumber, int minNumber)
	{
		// Steps back by maxNumber when the controller's move end lies more than 300 local units
		// from its current point, else by minNumber; the result is floored at -800, so x = -700
		// with a 300 step gives -800, not -1000.
		float x = Mathf.Abs(controller.zDSMoveEndTrans.localPosition.x - controller.zDSTrans.localPosition.x) > 300f ? maxNumber : minNumber;
		return controller.transform.localPosition.x - x < -800f ? -800f : controller.transform.localPosition.x - x;
	}
	public void ResetGame()
	{
		timer = 0;
		// Sets stage and curShadowIndex to 0 directly rather than through Init, and reactivates
		// every target, including those already cleared.
		stage = 0;
		curShadowIndex = 0;
		index = 0;
		zdsMoveSpeed = 0.4f;
		for (int i = 0; i < screenZDSArr.Length; ++i)
		{
			screenZDSArr[i].GetComponent<Image>().color = Util.GetColorFromString("#FFFFFF");
			screenZDSArr[i].SetActiveFast(true);
			screenZDSParticleArr[i].SetActiveFast(false);
		}
		rectTrans.anchoredPosition = new Vector2(-(rectTrans.rect.width - parentRectTrans.rect.width) / 2f, -(rectTrans.rect.height - parentRectTrans.rect.height) / 2f);
		controller.Init();
		isFinishing = false;
		GameController.manager.sceneLoadingUI.Hide(null, -1);
	}
}
}
