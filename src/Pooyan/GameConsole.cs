/*
 * Runs the in-world game console. Start sets the cabinet to front view and registers a battery-box
 * callback that plays the pig intro, adds camera noise, zooms the machine in and then opens the
 * Pooyan game page. A click toggles task 300586 and the back panel along with it, unless the saved
 * battery count is 2. ExitGame reverses the zoom and then chains sounds, the inverted image,
 * vibration and page cleanup.
 */
using UnityEngine;
using UnityEngine.UI;
using TinyMessenger;
using DG.Tweening;

namespace Pooyan
{
public class GameConsole : ClickableUI
{
	/// <summary>
	/// Assigned only after FindBaseUILayer finds a layer on enable, and passed to SetExitState by
	/// ExitGame, so it is still null if ExitGame runs before that.
	/// </summary>
	KeystrokeLayer layer = null;
	public static GameConsole instance;
	public Image zCHInvertedImage;
	public GameObject gameMachineBack;
	public GameObject gameMachineFront;
	public GameObject threePigAnimation;
	public GameObject gameMachineObj;
	public GameBatteryBox gameBatteryBox;
	/// <summary>
	/// Keeps the first instance in the static field. A later duplicate destroys its whole
	/// GameObject and leaves the static reference unchanged.
	/// </summary>
	void Awake()
    {
		if (instance == null)
		{
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(this.gameObject);
		}
	}
    private void OnEnable()
    {
	    // Defers the lookup, pairing the assignment with a check that FindBaseUILayer returns
	    // non-null, so the layer is read only once the hierarchy provides one.
	    Util.DelayExecuteByMono(this, () =>
	    {
		    layer = KeystrokeManager.FindBaseUILayer(this.transform);
		 }, () => { return KeystrokeManager.FindBaseUILayer(this.transform) != null; });
	}
    protected override void Start()
    {
	    base.Start();
        gameMachineFront.SetActiveFast(true);
        gameMachineBack.SetActiveFast(false);
        // The chain shows the pig animation 1 s after the callback. It then adds noise and zooms
        // to scale 2 while dropping to Y -40 over 2 s, and opens the game page 2 s later, about 5
        // s in all.
        gameBatteryBox.SetContent(() =>
        {
            gameMachineFront.SetActiveFast(true);
            gameMachineBack.SetActiveFast(false);
            Util.DelayExecuteWithSecond(1f, () =>
            {
                threePigAnimation.SetActiveFast(true);
                Util.DelayExecuteWithSecond(2f, () =>
                {
                    GameController.manager.cameraEffect.PlayNoise(0.3f, 2f, RalnoVik.CameraType.UI_CAMERA);
                    gameMachineObj.transform.DOScale(new Vector3(2, 2, 1), 2).SetEase(Ease.Linear);
                    gameMachineObj.transform.DOLocalMoveY(-40, 2).SetEase(Ease.Linear);
                    Util.DelayExecuteWithSecond(2f, () =>
                    {
                        QA.normalUIMan.ShowPage(NormalUIType.PooyanGameUI);
                    });
                });
            });
        });
	}


    public override void PointerClickDetailOperation()
    {
	    int batteryCount = DataUtil.GetMidMsgInfo<GameConsoleMidMsgInfo>("gameConsole").batteryCount;
        // At a battery count of 2 the click is ignored entirely, base handling included.
        if (batteryCount == 2)
        {
            return;
        }
        base.PointerClickDetailOperation();
        // Task 300586 is toggled, and the back panel is shown exactly while that task is held.
        if (QA.taskMan.HasTaskId(300586))
        {
            QA.taskMan.RemoveTask(300586);
        }
        else
        {
            QA.taskMan.AddTaskId(300586);
        }
        gameMachineBack.SetActiveFast(QA.taskMan.HasTaskId(300586));
    }
    public void ExitGame()
    {
	    GameController.manager.virtualMouseUI.SetFadeState(0, 0);
	    QA.interfaceUIMan.SetExitState(false, layer);
	    threePigAnimation.SetActiveFast(false);
        GameController.manager.cameraEffect.RemoveNoiseEffect(RalnoVik.CameraType.UI_CAMERA, 2f);
        gameMachineObj.transform.DOScale(new Vector3(1,1,1), 2).SetEase(Ease.Linear);
        // Reverses the Start zoom over 2 s. The footstep sound starts only when the move finishes,
        // and its completion callback runs the glass effect and vibration, then 3 s later hides
        // all pages and adds task 300182.
        gameMachineObj.transform.DOLocalMoveY(0 , 2).SetEase(Ease.Linear).OnComplete(() =>
	    {
		    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/ZCHfootstepshome1", false, 1f, 0f, () =>
		    {
			    zCHInvertedImage.gameObject.SetActiveFast(true);
			    Util.Vibrate(0.8f, 0.3f);
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 1/Impact Glass04", false, 0f, 0f, null);
                SoundManager.instance.ChangeEffectVolume("Music/1 ChapterOne/Section 1/Impact Glass04", 0.8f, 0.25f, null, Ease.Linear);
                Util.DelayExecuteWithSecond(3f, () =>
                 {
                     GameController.manager.virtualMouseUI.SetFadeState(1, 0);
                     QA.interfaceUIMan.HideAllPage();
                     QA.taskMan.AddTaskId(300182);
                 });
		    });
	    });
    }
}
}
