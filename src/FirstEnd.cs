/*
 * Plays a scripted falling cutscene and then moves the game to scene "208". OnEnable hides the
 * exit control and tips and shows only the window background; OnDisable restores both. Start runs
 * the sequence with UniTask delays and DOTween completion callbacks: window zoom, dialog, a
 * loading-screen swap to the fall image with squint and blur effects, staggered shadow moves, a
 * chain of shake, zoom and blood steps, and finally the scene load and an achievement unlock.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstEnd : MonoBehaviour {
	public Sprite zjjSwivelSprite;

	public Image zjjHead;

	public Image zjjFallBg;

	public Image windowBackGroundImage;

	public CanvasGroup zjjFallCg;

	public GameObject zjjObj;

	public GameObject zjjDoubleObj;

	/// <summary>
	/// Read by the same index as amplificationValueList and posList, so it needs at least as many
	/// entries as amplificationValueList.
	/// </summary>
	public List<Image> bloodImageList;

	public List<Transform> posList;

	public List<float> amplificationValueList;

	public List<GameObject> shadowList;

	/// <summary>
	/// Paired by index with shadowList, so it needs at least as many entries as shadowList.
	/// </summary>
	public List<GameObject> shadowTargetList;

	private List<string> shakeMusicEffectNameList = new List<string>
	{
		"Music/2 ChapterTwo/Section 1/Advance I",
		"Music/2 ChapterTwo/Section 1/Promotion II",
		"Music/2 ChapterTwo/Section 1/Promotion III"
	};

	/// <summary>
	/// Sets the starting visibility: only the window background shows until Start swaps in the fall
	/// images behind the loading screen.
	/// </summary>
	private void OnEnable() {
		GameController.manager.interfaceUIManager.SetExitState(false, null);
		GameController.manager.operatingTipsUI.SetShowState(false);
		GameObjectExtension.SetActiveFast(this.zjjFallBg.gameObject, false);
		GameObjectExtension.SetActiveFast(this.zjjFallCg.gameObject, false);
		GameObjectExtension.SetActiveFast(this.windowBackGroundImage.gameObject, true);
	}

	/// <summary>
	/// Undoes the UI hiding done in OnEnable.
	/// </summary>
	private void OnDisable() {
		GameController.manager.interfaceUIManager.SetExitState(true, null);
		GameController.manager.operatingTipsUI.SetShowState(true);
	}

	private async void Start() {
		// Fades the music volume to 0 over 1 second before the fall sound effect plays.
		SoundManager.instance.ChangeMusicVolume(0f, 1f, null);
		SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/zjjzhuilou1", false, 1f, 0f, null);
		await UniTask.Delay(TimeSpan.FromSeconds(1.0), false, PlayerLoopTiming.Update, default(CancellationToken));
		// These 2-second tweens are not awaited, so they keep running through the 1.666-second
		// wait that follows.
		this.windowBackGroundImage.transform.DOScale(Vector3.one, 2f);
		this.windowBackGroundImage.transform.DOLocalMove(Vector3.zero, 2f, false);
		await UniTask.Delay(TimeSpan.FromSeconds(1.666), false, PlayerLoopTiming.Update, default(CancellationToken));
		await GameController.manager.dialogUI.AsyncShowDialog(500332);
		// The loading screen covers the view while the window background is swapped for the fall
		// images.
		await GameController.manager.sceneLoadingUI.AsyncShow(-1f);
		GameObjectExtension.SetActiveFast(this.zjjFallBg.gameObject, true);
		GameObjectExtension.SetActiveFast(this.zjjFallCg.gameObject, true);
		GameObjectExtension.SetActiveFast(this.windowBackGroundImage.gameObject, false);
		await UniTask.Delay(TimeSpan.FromSeconds(1.0), false, PlayerLoopTiming.Update, default(CancellationToken));
		// Applied while the loading screen still covers the view, so the reveal starts with this
		// effect already in place.
		GameController.manager.cameraEffect.PlaySquintEffectOnly(1f, 1f, 0f, 16f, new Vector2(0.5f, 0.5f), RalnoVik.CameraType.UI_CAMERA);
		await GameController.manager.sceneLoadingUI.AsyncHide(-1f, 0f);
		GameController.manager.cameraEffect.AddBlurEffect(0.68f, RalnoVik.CameraType.UI_CAMERA);
		await GameController.manager.cameraEffect.PlaySquintEffectOnly(1f, 0f, 3f, 16f, new Vector2(0.5f, 0.5f), RalnoVik.CameraType.UI_CAMERA);
		GameController.manager.cameraEffect.PlayBlurEffect(0.68f, 0f, 3f, false, RalnoVik.CameraType.UI_CAMERA);
		this.zjjFallBg.transform.DOScale(new Vector3(1.4f, 1.4f), 3f);
		this.zjjFallCg.transform.DOLocalMove(Vector3.zero, 3f, false).SetEase(Ease.Linear);
		this.zjjFallCg.transform.DOScale(new Vector3(1.4f, 1.4f), 3f).SetEase(Ease.Linear);
		// All four tweens last 3 seconds, so awaiting the fade also waits for the scale and move
		// tweens.
		await this.zjjFallCg.DOFade(0f, 3f).SetEase(Ease.Linear);
		GameObjectExtension.SetActiveFast(this.zjjFallCg.gameObject, false);
		// Shadow i starts after 0.5*i seconds and moves for 1 second, so with 3 shadows they start
		// at 0, 0.5 and 1.0 s and the last arrives at 2.0 s. The index copy gives each closure its
		// own value.
		for (int i = 0; i < this.shadowList.Count; i++) {
			int index = i;
			Util.DelayExecuteWithSecond(0.5f * (float)index, delegate {
				this.shadowList[index].transform.DOMove(this.shadowTargetList[index].transform.position, 1f, false).SetEase(Ease.Linear).OnComplete(delegate {
					// Only the last shadow's arrival starts the breathing loop and the zoom steps.
					if (index == this.shadowList.Count - 1) {
						SoundManager.instance.PlayEffect("Music/0 Prologue/USBDiver Breathing In Air 51", true, 0f, 0f, null);
						SoundManager.instance.ChangeEffectVolume("Music/0 Prologue/USBDiver Breathing In Air 51", 1f, 3f, null, Ease.Linear);
						for (int j = 0; j < this.amplificationValueList.Count; j++)
						{
							int index2 = j;
							// Step j starts after 1.5*j seconds. It shakes the camera, snaps the
							// fall image to that step's scale and position, and fades in that
							// step's blood image over 1.5 seconds. With 3 values the steps start
							// at 0, 1.5 and 3.0 s.
							Util.DelayExecuteWithSecond(1.5f * (float)index2, async delegate
							{
								GameController.manager.cameraEffect.PlayShake(1f, RalnoVik.CameraType.BOTH, null);
								this.zjjFallBg.transform.localScale = new Vector3(this.amplificationValueList[index2], this.amplificationValueList[index2], this.amplificationValueList[index2]);
								this.zjjFallBg.transform.localPosition = this.posList[index2].transform.localPosition;
								this.bloodImageList[index2].DOFade(1f, 1.5f).OnComplete(async delegate
								{
									// When the first blood image has faded in, all the shadows
									// fade out.
									if (index2 == 0) {
										for (int k = 0; k < this.shadowList.Count; k++)
										{
											this.shadowList[k].GetComponent<Image>().DOFade(0f, 1f).SetEase(Ease.Linear);
										}
									}
									// The last step's completed fade ends the cutscene. The
									// loading screen covers the cleanup, then the chapter and
									// section are set before scene "208" loads.
									if (index2 == this.amplificationValueList.Count - 1) {
										this.zjjHead.sprite = this.zjjSwivelSprite;
										await UniTask.Delay(TimeSpan.FromSeconds(1.5), false, PlayerLoopTiming.Update, default(CancellationToken));
										await GameController.manager.sceneLoadingUI.AsyncShow(0.5f);
										SoundManager.instance.StopAllEffect();
										SoundManager.instance.UnRegisterAllLoopEffect();
										GameController.manager.interfaceUIManager.HideAllPage(null);
										GameController.manager.envInfo.curChapter = 100003;
										GameController.manager.envInfo.curSection = 200012;
										GameController.manager.sceneLoadMan.LoadScene("", "208", -1, false);
										GameController.manager.cameraEffect.RemoveBeautifyEffect(RalnoVik.CameraType.UI_CAMERA);
										SoundManager.instance.UnRegisterLoopEffect("Music/2 ChapterTwo/Section 1/Wind blowing", false);
										// The achievement unlocks only after scene "208" has
										// become the active scene.
										await UniTask.WaitUntil(() => SceneManager.GetActiveScene().name == "208", PlayerLoopTiming.Update, default(CancellationToken));
										GameController.manager.steamAchi.UnlockAchievements("Into the Turmoil");
									}
								} );
								// Each step's shake is removed 0.5 seconds after it starts,
								// without waiting for the blood fade.
								await UniTask.Delay(TimeSpan.FromSeconds(0.5), false, PlayerLoopTiming.Update, default(CancellationToken));
								GameController.manager.cameraEffect.RemoveShake(RalnoVik.CameraType.BOTH);
							} );
						}
					}
				} );
			} );
		}
	}
}
