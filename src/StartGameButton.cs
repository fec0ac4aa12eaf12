/*
 * Implements a start-menu button whose click acts by its type. Highlighting follows the static
 * StartGameUI.selectedBtn, which hover sets and Update reconciles each frame. The buttons
 * coordinate through StartGameButtonMessage on the message hub. A hover message deselects the
 * other buttons. A click message deselects them, and after NEWGAME or CONTINUE it also stops every
 * button from starting play again. The button stays non-interactable until Show runs. PlayGame
 * fades to black, reads the autosave and switches to the game scene behind the mask.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TinyMessenger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StartGameButton : BasePointer
{
    public Button              button;
    public Image               iconImage;
    public bool                initInteractable = true; //这个变量对应游戏内的菜单btn 允不允许游戏中呼出菜单
    public StartGameButtonType type;
    public Color[]             colors;
    private CanvasGroup        canvasGroup;
    /// <summary>
    /// Reset on every OnEnable; cleared by this button's PlayGame or by any click message from a
    /// NEWGAME or CONTINUE button.
    /// </summary>
    private bool               canPlayGame = true;
    private TinyMessageSubscriptionToken       token;
    /// <summary>
    /// Cached so Update calls SetSelected only when the state changes, not every frame.
    /// </summary>
    private bool isSelected;

    private Tweener fillAmountTween;
    
    private void Start()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        button.onClick.AddListener(ClickButton);
        button.interactable = false; //由StartGameUI统一控制
    }

    private void OnEnable()
    {
        canPlayGame = true;
    }
    
    public void Show(bool showTween = true)
    {
        if (type == StartGameButtonType.CONTINUE)
        {
            // CONTINUE stays visible only when an autosave file exists.
            gameObject.SetActiveFast(QA.dataStorageMan.FileExist("SaveAndRead/Position_autoSave"));
        }
        SetSelected(false);
        button.interactable = initInteractable;
    }

    private void ClickButton()
    {
        if (!canPlayGame) return;
        switch (type)
        {
            case StartGameButtonType.NEWGAME:
                // The autosave is deleted before PlayGame reads the same "autoSave" slot.
                GameController.manager.DeleteSave("autoSave");
                PlayGame(true);
                break;
            case StartGameButtonType.CONTINUE:
                GameController.manager.fromGameSave = true;
                PlayGame(false);
                SoundManager.instance.PlayMusic("Music/5 Background/Explore background music");
                break;
            case StartGameButtonType.LOAD:
                QA.normalUIMan.ShowPage(NormalUIType.SaveAndReadUI, new Dictionary<string, string> { { "type", "Read" } });
                break;
            case StartGameButtonType.SETTING:
                QA.normalUIMan.ShowPage(NormalUIType.GameDetailSettingUI);
                break;
            case StartGameButtonType.EXIT:
                Application.Quit();
                break;
        }

        // Published after every type, the clicked button included; it receives its own message
        // too.
        QA.msgHub.Publish(new StartGameButtonMessage(this, true));
    }

    #region 私有

    private void PlayGame(bool isNewGame)
    {
        canPlayGame = false;
        // Everything below runs only after the black mask is fully shown plus 0.38 s, so the scene
        // change happens behind it.
        GameController.manager.sceneLoadingUI.Show(Color.black, () =>
        {
            SoundManager.instance.StopMusic();

            // NEWGAME and CONTINUE both read "autoSave"; a new game then resets the environment
            // through InitBaseInfo.
            GameController.manager.ReadGame("autoSave", out var userInfo, out var envInfo);
            GameController.manager.userInfo = userInfo;
            GameController.manager.envInfo  = envInfo;
            // 用不到的数据要清掉
            if (isNewGame)
            {
                GameController.manager.envInfo.InitBaseInfo();
            }

            GameController.manager.midMsgInfoDict.Clear();
            GameController.manager.startTime              = DateTime.Now;
            GameController.manager.GameInit();
            GameController.manager.plotBranchMan.Init();
            GameController.manager.curSceneType = SceneType.Game;
            // envInfo is the out local, the same object just stored in manager.envInfo.
            QA.sceneLoadMan.LoadScene("", envInfo.curSceneName); // 还是走场景切换
            GameController.manager.disablePlayerMove = false;
            GameController.manager.normalUIManager.HidePage(NormalUIType.StartGameUI);
        });
    }

    private void OtherLogic()
    {
        if (!QA.taskMan.HasTaskId(10522)) QA.taskMan.RemoveTask(10521);
    }

    private void SetSelected(bool isSelected)
    {
        this.isSelected = isSelected;
        fillAmountTween.Kill();
        if (isSelected)
        {
            SoundManager.instance.PlayEffect("Music/0 Prologue/Sliding ui");
            fillAmountTween = iconImage.DOFillAmount(1f, 0.3f);
        }
        else
        {
            fillAmountTween = iconImage.DOFillAmount(0f, 0);
        }
    }

    #endregion

    #region 继承自EventTrigger

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // Hover is ignored until Show makes the button interactable, so nothing highlights early.
        if (!button.interactable) return;
        QA.msgHub.Publish(new StartGameButtonMessage(this));
        // Publishing first makes the other buttons deselect; Update then gives this one the
        // highlight.
        StartGameUI.selectedBtn = this;
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (!button.interactable) return;
        StartGameUI.selectedBtn = null;
    }

    private void Update()
    {
        // Gains the highlight when selectedBtn points here, and loses it when selectedBtn points
        // elsewhere or is null.
        if (isSelected == false && StartGameUI.selectedBtn == this)
        {
            SetSelected(true);
        }
        if (isSelected && StartGameUI.selectedBtn != this)
        {
            SetSelected(false);
        }
    }

    #endregion

    #region 消息订阅管理

    /// <summary>
    /// Subscribing in Awake means the handler exists before Start; the token is kept for
    /// unsubscribing in OnDestroy.
    /// </summary>
    private void Awake()
    {
        token = QA.msgHub.Subscribe<StartGameButtonMessage>(m =>
        {
            var info = m.info;
            // SetSelected only changes the visual state and leaves StartGameUI.selectedBtn as it
            // is.
            if (info != this)
            {
                SetSelected(false);
            }

            if (m.isClick)
            {
                // Applies to every subscriber, the sender included, so one game start locks all
                // buttons until they are re-enabled.
                if (info.type == StartGameButtonType.NEWGAME || info.type == StartGameButtonType.CONTINUE)
                    canPlayGame = false;
            }
        });
    }

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }

    #endregion
}
