/*
 * Runs a scripted warehouse cutscene as a small state machine. Start sets up the camera, the
 * lights and the Spine clip callbacks, then launches StoryBoard1, which ends in a chain of three
 * QTEs run by StartQTE and QTEFinish. After the third QTE the stage becomes WARNING. From then on,
 * Update and the light callback in Start advance the drama on light and dark changes reported by
 * the rotating light, launching StoryBoard2 and then StoryBoard3. CompleteAnimation keeps the
 * actors cycling between clips, and isTriggering decides which clips repeat during a QTE. A failed
 * QTE reloads scene 313, and finishing StoryBoard3 loads scene 311.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using Cysharp.Threading.Tasks;
using DG.Tweening;

public class WarehouseDramaController : MonoBehaviour
{
	public SkeletonAnimation maltreatAnimation;
	public SkeletonAnimation twistAnimation;
	public SkeletonAnimation wlAnimation;
	public SkeletonAnimation zdsAnimation;

	public SkeletonAnimation wlShadowAnimation;
	public SkeletonAnimation zdsShadowAnimation;
	/// <summary>
	/// Needs at least four entries: 0 and 1 are the shadow targets in StoryBoard2, while 2 and 3
	/// are where zdsAnimation walks in StoryBoard3.
	/// </summary>
	public List<Transform> zdsKillWlPosList;


	public Transform zdsMovePos;
	public GameObject boxPlane;

	private BeautifyEffect.Beautify beautify;
	private Camera mainCamera;
	private CameraControl cameraControl;

	/// <summary>
	/// Moves through STORYBOARD1, WARNING, ZCY_LIE, STORYBOARD2, STORYBOARD2_FINISH and
	/// STORYBOARD3. Each check in Update and in the light callback changes the stage before or
	/// while starting its storyboard, so no trigger fires twice.
	/// </summary>
	WarehouseDramaType dramaType;

	/// <summary>
	/// Set only by the light callback, on a change of light state, and never cleared afterwards, so
	/// Update reads them as the direction of the latest transition.
	/// </summary>
	bool isFromLightToDark;
	bool isFromDarkToLight;

	bool isLight;
	bool isForce;

	/// <summary>
	/// Counts finished QTEs. Values 0 and 1 use the single-click QTE, 2 uses the loop-click QTE,
	/// and the count ends at 3.
	/// </summary>
	int qteIndex = 0;
	int curIndex = 0;

	/// <summary>
	/// True from StartQTE until a QTE succeeds. CompleteAnimation uses it to stop Gasp repeating
	/// and to keep struggle repeating.
	/// </summary>
	bool isTriggering;
	float qteTime;

	private GameObject realTimeLightGroup;
	private GameObject normalLight;

	/// <summary>
	/// Index 0 records a light-to-dark change and index 1 a dark-to-light change, both counted only
	/// while in STORYBOARD2_FINISH. StoryBoard2 clears both just before entering that stage.
	/// </summary>
	bool[] lightReady = new bool[2];

	private void OnEnable()
    {
        // Paired with the unsubscribe in OnDestroy.
        QA.dialogUI.closeSpeakcallback += StartSpeak;
    }

    /// <summary>
    /// Plays the voice clip tied to dialog 500552, 500553 or 500555 when closeSpeakcallback fires.
    /// Any other id does nothing.
    /// </summary>
    private void StartSpeak(int dialogId)
    {
	    if (dialogId == 500553)
	    {
		    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/zdsswl2");
	    }
	    
	    if (dialogId == 500555)
	    {
		    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/zdsswl3");
	    }
	    
	    if (dialogId == 500552)
	    {
		    SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/zdsswl1");
	    }
    }

    private KeystrokeLayer layer;
	// Use this for initialization
	void Start()
	{
		// Kept so that OnDestroy removes this same layer.
		layer = QA.keystrokeMan.PushNewKeystorkeLayer(this.transform.name, false);

		GameUI.instance.ShowBackpackBtn = false;

		// Clip ends on both skeletons feed CompleteAnimation, which chains their next clips.
		twistAnimation.AnimationState.Complete += CompleteAnimation;
		maltreatAnimation.AnimationState.Complete += CompleteAnimation;

		mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
		cameraControl = mainCamera.GetComponent<CameraControl>();
		// Disabled so that the DOLocalMove tweens in this class alone drive the camera.
		cameraControl.enabled = false;
		
		mainCamera.transform.localPosition = new Vector3(799.45f, 8.71f, -13.03f);

		var light313 = GameObject.Find("RotateDirectionalLight").GetComponent<Light313>();
		normalLight = GameObject.Find("NormalLight");
		realTimeLightGroup = GameObject.Find("RealTime");
		// Acts only when the reported state differs from isLight. In STORYBOARD2_FINISH it also
		// fills lightReady, and it starts StoryBoard3 on a light-to-dark change once a
		// dark-to-light change has already been recorded.
		light313.lightCallback = isLightParam =>
		{
			if (!isLightParam && isLight)
			{
				isFromLightToDark = true;
				isFromDarkToLight = false;
				if (dramaType == WarehouseDramaType.STORYBOARD2_FINISH)
				{
					lightReady[0] = true;
				}

				if (dramaType == WarehouseDramaType.STORYBOARD2_FINISH && lightReady[0] && lightReady[1])
				{
					StoryBoard3();
				}
			}

			if (isLightParam && !isLight)
			{
				isFromLightToDark = false;
				if (dramaType == WarehouseDramaType.STORYBOARD2_FINISH)
				{
					lightReady[1] = true;
				}
				isFromDarkToLight = true;
			}

			// Stored after both comparisons, so each one compares against the previous state.
			isLight = isLightParam;
		};
		// Stays off until the third QTE finishes, when QTEFinish swaps it in for normalLight.
		realTimeLightGroup.SetActiveFast(false);
		
		StoryBoard1();
	}

	void OnDestroy()
	{
		GameUI.instance.ShowBackpackBtn = true;

		twistAnimation.AnimationState.Complete -= CompleteAnimation;
		maltreatAnimation.AnimationState.Complete -= CompleteAnimation;

		QA.keystrokeMan.RemoveLayer(layer);
		QA.dialogUI.closeSpeakcallback -= StartSpeak;
		
		SoundManager.instance.StopAllEffect();
	}

	async void StoryBoard1()
	{
		PlayerControl.instance.Hide(0);

		await UniTask.Delay(TimeSpan.FromSeconds(2.3f));

        maltreatAnimation.gameObject.FadeInSkeleton("Gasp", 0f);
		this.dramaType = WarehouseDramaType.STORYBOARD1;

		var cam = GameController.manager.cameraEffect.FindCameraBeautify(RalnoVik.CameraType.MAIN_CAMERA);
		beautify = cam[0];
		// Sets both sharpen and vignettingFade to 0.619.
		beautify.sharpen = beautify.vignettingFade = 0.619f;
		beautify.vignettingBlink = 1f;
		beautify.vignetting = true;

		await GameController.manager.sceneLoadingUI.AsyncHide();
		await UniTask.Delay(TimeSpan.FromSeconds(0.5f));

		await DOTween.To(() => beautify.vignettingBlink, x => beautify.vignettingBlink = x, 0.552f, 3f).SetEase(Ease.Linear);

		await QA.dialogUI.AsyncShowDialog(500546);

		mainCamera.transform.DOLocalMove(new Vector3(799.45f, 10.1f, -49.39f), 4f).SetEase(Ease.Linear);

		DOTween.To(() => beautify.vignettingFade, x => beautify.vignettingFade = x, 0f, 3f).SetEase(Ease.Linear);
		DOTween.To(() => beautify.vignettingAspectRatio, x => beautify.vignettingAspectRatio = x, 0f, 3f).SetEase(Ease.Linear);
		
		// Beautify is disabled once the blink reaches 0. StartQTE enables it again for the blur.
		await DOTween.To(() => beautify.vignettingBlink, x => beautify.vignettingBlink = x, 0f, 3f).SetEase(Ease.Linear).OnComplete(() => beautify.enabled = false);

		await QA.dialogUI.AsyncShowDialog(500544);

		StartQTE(0);
	}

	async void StoryBoard2()
	{
		maltreatAnimation.gameObject.SetActiveFast(false);

		boxPlane.SetActiveFast(true);
		twistAnimation.SetAnimation("daoxia");

		GameController.manager.storyUI.Show();
		await mainCamera.transform.DOLocalMove(new Vector3(799.45f, 10.1f, -63.39f), 3f).SetEase(Ease.Linear);
		
		await QA.dialogUI.AsyncShowDialog(500552);

		// Duration is distance divided by speed: 12 units/s for wl and 8 for zds. For example, 24
		// units gives 2 s for wl and 3 s for zds.
		float time1 = Mathf.Abs(zdsMovePos.position.x - wlAnimation.transform.position.x) / 12;
		float time2 = Mathf.Abs(zdsMovePos.position.x - zdsAnimation.transform.position.x) / 8;
		wlAnimation.SetAnimation("walk", true);
		wlAnimation.transform.DOMove(zdsMovePos.position, time1).SetEase(Ease.Linear);
		await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
		// A zero-length scale tween flips the x scale at once, mirroring the facing direction.
		zdsAnimation.transform.DOScaleX(zdsAnimation.transform.localScale.x * -1, 0);
		zdsAnimation.SetAnimation("walk", true);
		// Only the zds move is awaited. When it ends, both walkers are set to idle and hidden, and
		// the shadow pair takes over.
		await zdsAnimation.transform.DOMove(zdsMovePos.position, time2).SetEase(Ease.Linear).OnComplete(() =>
		{
			wlAnimation.SetAnimation("idle");
			zdsAnimation.SetAnimation("idle");
			wlAnimation.gameObject.SetActiveFast(false);
			zdsAnimation.gameObject.SetActiveFast(false);

		});

		await QA.dialogUI.AsyncShowDialog(500553);

		wlShadowAnimation.gameObject.SetActiveFast(true);
		zdsShadowAnimation.gameObject.SetActiveFast(true);

		//在影子世界
		await UniTask.Delay(TimeSpan.FromSeconds(3.0f));

		wlShadowAnimation.SetAnimation("backOff-loop", true);
		wlShadowAnimation.transform.DOMove(zdsKillWlPosList[1].position, 5f).SetEase(Ease.Linear).OnComplete(() =>
		{
			wlShadowAnimation.SetAnimation("tumble");
		});

		await UniTask.Delay(TimeSpan.FromSeconds(1.5f));
		
		zdsShadowAnimation.SetAnimation("walk", true);
		await zdsShadowAnimation.transform.DOMove(zdsKillWlPosList[0].position, 7.5f).SetEase(Ease.Linear).OnComplete(() =>
		{
			zdsShadowAnimation.SetAnimation("Pacify", true);
			// Limits the looping Pacify clip to its first 1.8 seconds.
			zdsShadowAnimation.AnimationState.GetCurrent(0).AnimationStart = 0;
			zdsShadowAnimation.AnimationState.GetCurrent(0).AnimationEnd = 1.8f;
		});

		await UniTask.Delay(TimeSpan.FromSeconds(2.5f));

		await QA.dialogUI.AsyncShowDialog(500554);
		
		// Discards light changes seen earlier, so only changes after this point can start
		// StoryBoard3.
		lightReady = new bool[2];

		this.dramaType = WarehouseDramaType.STORYBOARD2_FINISH;
	}

	async void StoryBoard3()
	{
		// Set before the first await, so Update and the light callback see the new stage on the
		// next check and do not start this method again.
		dramaType = WarehouseDramaType.STORYBOARD3;
		await UniTask.Delay(TimeSpan.FromSeconds(1f));
		zdsShadowAnimation.SetAnimation("strike");
		await UniTask.Delay(TimeSpan.FromSeconds(0.55f));
		SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/Large reverberation percussion sound");
		wlShadowAnimation.SetAnimation("lieDown");
		await UniTask.Delay(TimeSpan.FromSeconds(0.2f));
		zdsShadowAnimation.SetAnimation("Pacify");

		await UniTask.Delay(TimeSpan.FromSeconds(4.833f));
		
		zdsShadowAnimation.SetAnimation("Drag",true);
		wlShadowAnimation.SetAnimation("DraggedAway");

		await UniTask.Delay(TimeSpan.FromSeconds(1.2f));

		// Both shadows slide 10 units left over 15 s in parallel. Only the wl tween is awaited,
		// which is enough because the durations match.
		zdsShadowAnimation.transform.DOMoveX(zdsShadowAnimation.transform.position.x - 10, 15).SetEase(Ease.Linear);
		await wlShadowAnimation.transform.DOMoveX(wlShadowAnimation.transform.position.x - 10, 15).SetEase(Ease.Linear);

		zdsAnimation.gameObject.FadeInSkeleton("walk");
		zdsAnimation.transform.DOScaleX(zdsAnimation.transform.localScale.x * -1, 0);

		await zdsAnimation.transform.DOMove(zdsKillWlPosList[2].position, 3).SetEase(Ease.Linear);
		zdsAnimation.SetAnimation("idle", true);
		
		await QA.dialogUI.AsyncShowDialog(500555);
		
		zdsAnimation.SetAnimation("walk", true);

		// Walks at 7.5 units/s. For example, 15 units away gives a 2 s tween.
		await zdsAnimation.transform.DOMoveX(zdsKillWlPosList[3].position.x, Mathf.Abs(zdsAnimation.transform.position.x - zdsKillWlPosList[3].position.x) / 7.5f).SetEase(Ease.Linear);
		zdsAnimation.SetAnimation("idle", true);

		beautify.enabled = true;
		beautify.blur = true;
		mainCamera.transform.DOLocalMove(new Vector3(799.45f, 10.1f, -49.39f), 4f).SetEase(Ease.Linear);
		DOTween.To(() => beautify.blurIntensity, x => beautify.blurIntensity = x, 4, 4).SetEase(Ease.Linear);
		
		await QA.dialogUI.AsyncShowDialog(500557);

		await UniTask.Delay(TimeSpan.FromSeconds(1f));
		
		// Effects are stopped only after the loading screen is fully shown.
		await GameController.manager.sceneLoadingUI.AsyncShow();
		SoundManager.instance.StopAllEffect();

		QA.sceneLoadMan.LoadScene("", "311");
	}

	void CompleteAnimation(TrackEntry trackentry)
	{
		string animation = trackentry.Animation.Name;
		if (animation == "daoxia" || animation == "zhengzha-1" || animation == "zhengzha-2")
		{
			twistAnimation.loop = false;
			// The integer Range excludes its upper bound, so it returns 0 or 1 and each struggle
			// clip is picked about half the time.
			twistAnimation.SetAnimation(UnityEngine.Random.Range(0, 2) == 1 ? "zhengzha-1" : "zhengzha-2");
		}
		// Gasp repeats only outside a QTE. A QTE switches the skeleton to PressHead instead.
		if (animation == "Gasp" && !isTriggering)
		{
			maltreatAnimation.SetAnimation("Gasp");
		}
		// PressHead leads into a looping struggle until the QTE ends and rise is played.
		if (animation == "PressHead")
		{
			maltreatAnimation.SetAnimation("struggle",true);
		}

		if (animation == "struggle" && isTriggering)
		{
			maltreatAnimation.SetAnimation("struggle");
		}

		// After rise, control returns to the Gasp loop.
		if (animation == "rise")
		{
			maltreatAnimation.SetAnimation("Gasp");
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Stages are checked in order within one frame, so a stage set by one block can be acted
		// on by a later block in the same Update.
		if (dramaType == WarehouseDramaType.WARNING)
		{
			if (isFromLightToDark)
			{
				maltreatAnimation.gameObject.SetActiveFast(false);

				twistAnimation.gameObject.SetActiveFast(true);
				wlAnimation.gameObject.SetActiveFast(true);
				zdsAnimation.gameObject.SetActiveFast(true);
				this.dramaType = WarehouseDramaType.ZCY_LIE;
			}
		}

		if (dramaType == WarehouseDramaType.ZCY_LIE)
		{
			if (isLight)
			{
				this.dramaType = WarehouseDramaType.STORYBOARD2;
				StoryBoard2();
			}
		}
		
		if (dramaType == WarehouseDramaType.STORYBOARD2_FINISH)
		{
			// When STORYBOARD2 starts, isLight is true, which means the flag was cleared by a
			// dark-to-light change. So this waits for the next light-to-dark change.
			if (isFromLightToDark)
			{
				StoryBoard3();
			}
		}
	}

	/// <summary>
	/// Ends the scene on a QTE failure. The retry callback clears the event and movement flags
	/// before reloading scene 313.
	/// </summary>
	void Fail()
	{
		SoundManager.instance.StopAllEffect();

		QA.qteUI.loopClickQTEUI.Hide();
		SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/alert");
		GameController.manager.gameEndUI.Show(() =>
		{
			GameController.manager.sceneLoadingUI.Show(() =>
			{
				GameController.manager.fromGameRetry = true;
				GameController.manager.disablePlayerMove = false;
				QA.eventTriggerCtrl.isInEvent = false;
				GameController.manager.gameEndUI.Hide();
				QA.sceneLoadMan.LoadScene("", "313");
			});
		});
	}

	/// <summary>
	/// The parameter picks the CheckRetryCount time: 2 s, 1.5 s or 1 s. The qteIndex field picks
	/// which QTE UI is shown.
	/// </summary>
	void StartQTE(int curIndex)
	{
		maltreatAnimation.SetAnimation("PressHead");
		// The bell plays once, and its completion callback starts the looping Break free track.
		// QTEFinish stops that track.
		SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/Brass Handbell Ring 01",false,1,0,()=>
		{
			SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/Break free", true);
		});

		beautify.blurIntensity = 0;
		beautify.enabled = true;
		beautify.blur = true;
		// Blur rises from 0 to 1 over the same 8 s as the QTE. The "blood1" id lets QTEFinish kill
		// this tween.
		DOTween.To(() => beautify.blurIntensity, x => beautify.blurIntensity = x, 1f, 8f).SetEase(Ease.Linear).SetId("blood1");
		qteTime = 0;
		isTriggering = true;
		QA.qteMan.retryCount = 0;
		switch (curIndex)
        {
			case 0:
				QA.qteMan.CheckRetryCount(0, 2f);
				break;
            case 1:
				QA.qteMan.CheckRetryCount(0, 1.5f);
				break;
            case 2:
				QA.qteMan.CheckRetryCount(0, 1f);
				break;
        }
		if (qteIndex != 2)
		{
			QA.qteUI.singleClickQTEUI.ConfigData("001");
			QA.qteUI.singleClickQTEUI.Show(8f,GameObject.Find("QTESliderPos"),()=> 
			{
				isTriggering = false;
				QTEFinish();
			}, null,()=> 
			{
				Fail();
			}, ClickQTEType.PressHead);
		}
		else
		{
			QA.qteUI.loopClickQTEUI.Show(0.2f, 8f, () => 
			{
				isTriggering = false;
				QTEFinish();
			}, null, () =>
			{
				Fail();
			});
		}
	}

	async void QTEFinish()
	{
		SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 4/Break free");
		// The rising blur tween is killed before a short tween takes blur back to 0. Without this,
		// both tweens would write blurIntensity.
		DOTween.Kill("blood1");
		
		DOTween.To(() => beautify.blurIntensity, x => beautify.blurIntensity = x, 0, 0.3f).SetEase(Ease.Linear).SetId("blood1").OnComplete(()=>
		{
			beautify.enabled = false;
		}); 
		maltreatAnimation.SetAnimation("rise");

		if (qteIndex == 0)
        {
			await QA.dialogUI.AsyncShowDialog(500547);

			qteIndex++;
			StartQTE(qteIndex);
		}
		else if (qteIndex == 1)
		{
			await QA.dialogUI.AsyncShowDialog(500548);
	        await QA.dialogUI.AsyncShowDialog(500550);

            maltreatAnimation.SetAnimation("AnswerThePhone");
            await SoundManager.instance.AsyncPlayEffect("Music/3 ChapterThree/Section 4/Bioiphone");

            // The next QTE starts only from this dialog's callback, after the phone sound has
            // finished.
            QA.dialogUI.ShowDialog(500792, () =>
            {
                qteIndex++;
                StartQTE(qteIndex);
            });
        }
		else
		{
			normalLight.SetActiveFast(false);
			realTimeLightGroup.gameObject.SetActiveFast(true);
			
			QA.taskMan.AddTaskId(300431);
			SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/alert", true);
			await QA.dialogUI.AsyncShowDialog(500551);

			SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 4/tinnitus");
			// Hands control to Update, which waits for the next light-to-dark change.
			dramaType = WarehouseDramaType.WARNING;

			qteIndex++;
		}
	}

	public enum WarehouseDramaType
    {
		STORYBOARD1,
		WARNING,
		ZCY_LIE,
		STORYBOARD2,
		STORYBOARD2_FINISH,
		STORYBOARD3,
    }
}
