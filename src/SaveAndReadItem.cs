/*
 * Shows one save slot in the save/load list. It reads the slot's stored user and environment data,
 * fills in room, chapter, section, record time, play time and screenshot, and then recolours the
 * texts for the selected or unselected state. Selection is shared through SaveAndReadUI's static
 * selected item, which Update polls so visuals change only on transitions. A click either loads
 * the slot, when the list is in Read mode, or writes the current game into it, asking first when
 * the slot's position file already exists. Key "0" is the auto-save slot: its trash button is
 * hidden and a click on it does nothing in Save mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using PelmeVio.DataClass;
using PelmeVio.Container;
using DG.Tweening;

public class SaveAndReadItem : BasePointer
{
    public Image saveImage;
    public Image screenshotsImage;
    public Image littleWhiteBoatImage;
    public Image outlineImage;
    public Image autoSaveOutlineImage;
    public List<Sprite> trashCanSelectSpriteList = new List<Sprite>();
    public List<Sprite> saveItemSpriteList;
    public List<Sprite> outlineSpriteList;

    public Text saveNameText;
    public Text saveTimeText;
    public Text saveNumText;
    public Text saveChapterText;
    public Text newSaveText;
    public Text playerGameTimeText;
    public Button trashCanBtn;
    public Animator anim;
    public string key;
    private string saveKeyName;
    public string SaveKeyName { get { return saveKeyName; } }
    private string saveName;
    private string saveTime;
    private string saveNum;
    private string saveChapterName;
    private string newSaveString;
    private string playTimeString;

    /// <summary>
    /// Localization keys for the slot number, indexed by key minus one, so key "3" reads
    /// numStrings[2]; key "0" never indexes here, and keys above "9" would fall outside the nine
    /// entries.
    /// </summary>
    string[] numStrings = { "100002_common_445", "100002_common_446", "100002_common_447", "100002_common_448", "100002_common_449", "100002_common_450", "100002_common_451", "100002_common_452", "100002_common_453" };

    /// <summary>
    /// Refilled by ReadSaveInformation on each SetContent; ReadGame, the trash handler and the
    /// display texts all use the latest read.
    /// </summary>
    private UserInfo userInfo;
    private EnvironmentInfo envInfo;

    void Start()
    {
        // Key "0" maps to the save name "autoSave" and any other key is used as the save name
        // unchanged; this must be set before SetContent reads the save.
        saveKeyName = key == "0" ? "autoSave" : key;
        SetContent();
        trashCanBtn.onClick.AddListener(() =>
        {
            // Deletion is ignored for an empty slot, when nothing is selected, when the selected
            // item is the auto-save slot, or while a scene is loading.
            if (userInfo.hasInfo == false || SaveAndReadUI.selectedSaveAndReadItem == null || SaveAndReadUI.selectedSaveAndReadItem.SaveKeyName == "autoSave" || GameController.manager.sceneLoadingUI.isInLoading)
                return;
            // Only after the player confirms is this slot's save deleted and re-read, so the slot
            // switches to its empty "new save" look.
            GameController.manager.infoAlertUI.Show(I18NManager.instance.GetText("100002_common_422"), () =>
            {
                GameController.manager.DeleteSave(SaveKeyName);
                SetContent();
            });
        });
    }

    void OnEnable()
    {
        SetContent();
    }

    public void SetContent()
    {
        ReadSaveInformation();
        // The flag is kept by Update, so a refresh keeps whichever colour state the slot already
        // shows.
        if (selected)
        {
            SetSelectedContent();
        }
        else
        {
            SetUnSelectedContent();
        }
        // An empty screenshot byte array hides the image instead of loading a blank texture.
        if (userInfo.screenShotData.Length == 0)
        {
            screenshotsImage.gameObject.SetActiveFast(false);
        }
        else
        {
            try
            {
                // Unity's LoadImage replaces the texture's size with that of the decoded image, so
                // 170x88 is only the starting size; any exception while decoding or building the
                // sprite hides the screenshot.
                var texture2D = new Texture2D(170, 88);
                texture2D.LoadImage(userInfo.screenShotData);
                screenshotsImage.sprite = texture2D.GetSpriteFromTexture();
                screenshotsImage.gameObject.SetActiveFast(true);
            }
            catch (Exception)
            {
                screenshotsImage.gameObject.SetActiveFast(false);
            }
        }
    }

    public void ReadSaveInformation()
    {
        // Fills userInfo and envInfo for this slot's save name; every branch below depends on
        // hasInfo from this read.
        GameController.manager.ReadGame(saveKeyName, out userInfo, out envInfo);

        // An empty slot clears all display strings, so the colour methods wrap empty text, and it
        // shows the "new save" label with no trash button.
        if (userInfo.hasInfo == false)
        {
            newSaveString = I18NManager.instance.GetText("100002_common_242");
            newSaveText.text = newSaveString;
            screenshotsImage.gameObject.SetActiveFast(false);
            saveTime = "";
            saveChapterName = "";

            saveName = "";
            playTimeString = "";
            newSaveText.gameObject.SetActiveFast(true);
            trashCanBtn.gameObject.SetActiveFast(false);
        }
        else
        {
            newSaveText.gameObject.SetActiveFast(false);
            trashCanBtn.gameObject.SetActiveFast(true);
            string curSceneName = envInfo.curSceneName;
            int curChapter = envInfo.curChapter;
            int curSection = envInfo.curSection;

            // A scene, chapter or section id missing from its table throws KeyNotFoundException
            // from the dictionary indexer, and nothing here catches it.
            Dictionary<string, Room> dicRoom = BinaryDataManager.Instance.GetTable<RoomContainer>().dataDic;
            Dictionary<int, Chapter> dicChapter = BinaryDataManager.Instance.GetTable<ChapterContainer>().dataDic;
            Dictionary<int, Section> dicSection = BinaryDataManager.Instance.GetTable<SectionContainer>().dataDic;

            var roomData = dicRoom[curSceneName];
            var chapterData = dicChapter[curChapter];
            var sectionData = dicSection[curSection];

            string getRoomName = I18NManager.instance.GetText(roomData.title);
            string getChapterName = I18NManager.instance.GetText(chapterData.title);
            string getSectionName = I18NManager.instance.GetText(sectionData.title);

            // For chapter 100004, task ids in the save override the table names; when both tasks
            // are present, the second check sets the section name last, so it wins.
            if (chapterData.chapterId == 100004)
            {
                if (envInfo.curTaskIdList.Contains(300521))
                {
                    getChapterName = I18NManager.instance.GetText("100004_common_297");
                    getSectionName = I18NManager.instance.GetText("100004_common_4");
                }
                if (envInfo.curTaskIdList.Contains(113001))
                {
                    getSectionName = I18NManager.instance.GetText("100004_common_5");
                }
            }

            this.saveName = getRoomName;
            // Chapter and section are shown on one line, joined by two spaces.
            this.saveChapterName = getChapterName + "  " + getSectionName;
            DateTime startTime = Util.GetDateTimeFromTimeStamp(envInfo.recordTime);
            // The record time shows date and clock time, for example 2020/01/02 followed by five
            // spaces and 13:45.
            this.saveTime = startTime.ToString("yyyy/MM/dd     HH:mm");
            DateTime playStartTime = Util.GetDateTimeFromTimeStamp(envInfo.playTime);
            // The play time is converted the same way and only its hours, minutes and seconds are
            // shown.
            this.playTimeString = playStartTime.ToString("HH:mm:ss");
        }
        if (key == "0")
        {
            // A zero-length DOFade sets the auto-save outline's alpha at once; other slots get
            // alpha 0, which hides it.
            autoSaveOutlineImage.DOFade(1, 0);
            // This runs after the hasInfo branch, so the auto-save slot hides its trash button
            // even when it holds data.
            trashCanBtn.gameObject.SetActiveFast(false);
            this.saveNum = I18NManager.instance.GetText("100002_common_409");
        }
        else
        {
            autoSaveOutlineImage.DOFade(0, 0);
            // A non-numeric key makes int.Parse throw, and key "10" or above indexes past
            // numStrings.
            this.saveNum = I18NManager.instance.GetText("100002_common_444") + I18NManager.instance.GetText(numStrings[int.Parse(key) - 1]);
        }
    }

    /// <summary>
    /// Loads this slot into the running game; an empty slot does nothing.
    /// </summary>
    public void ReadGame()
    {
        if (userInfo.hasInfo == false)
        {
            return;
        }
        Util.ClearInterfaceUIPrefabs();
        // The state swap runs only after the black loading screen has been shown and a further 1.1
        // real-time seconds have passed, and then the saved scene is loaded.
        GameController.manager.sceneLoadingUI.Show(Color.black, () =>
           {
               Util.DelayExecuteWithSecondsRealtime(1.1f, () =>
               {
                   GameController.manager.midMsgInfoDict.Clear();
                   // The shared selection is cleared and all pages are hidden before the game is
                   // re-initialised from the save.
                   SaveAndReadUI.selectedSaveAndReadItem = null;
                   GameController.manager.normalUIManager.HideAllPage();
                   // The manager receives Copy<T> results instead of this item's own info objects.
                   GameController.manager.envInfo = this.envInfo.Copy<EnvironmentInfo>();
                   GameController.manager.userInfo = this.userInfo.Copy<UserInfo>();
                   Debug.LogError(userInfo);
                   GameController.manager.GameInit();
                   GameController.manager.fromGameSave = true;
                   GameController.manager.curSceneType = SceneType.Game;
                   GameController.manager.disablePlayerMove = false;
                   GameController.manager.plotBranchMan.Init();
                   QA.sceneLoadMan.LoadScene("", this.envInfo.curSceneName, -1, false);
               });
           }, 0.5f);
    }

    public void SetSelectedContent()
    {
        // A slide sound plays here, which is why Update calls this only when the selection changes
        // and not every frame.
        SoundManager.instance.PlayEffect("Music/0 Prologue/Sliding ui", false, 0.7f);
        // Index 0 of each sprite list is the selected look and index 1 the unselected look.
        saveImage.sprite = saveItemSpriteList[0];
        outlineImage.sprite = outlineSpriteList[0];
        saveNameText.text = "<color=#ECECEC>" + this.saveName + "</color>";
        // The auto-save label is the only number text left without a colour tag, in both states.
        if (saveNum == I18NManager.instance.GetText("100002_common_409"))
        {
            saveNumText.text = saveNum;
        }
        else
        {
            saveNumText.text = "<color=#ECECEC>" + saveNum + "</color>";
        }
        trashCanBtn.image.sprite = trashCanSelectSpriteList[0];
        saveTimeText.text = "<color=#ECECEC>" + this.saveTime + "</color>";
        saveChapterText.text = "<color=#ECECEC>" + this.saveChapterName + "</color>";
        newSaveText.text = "<color=#ECECEC>" + this.newSaveString + "</color>";
        playerGameTimeText.text = "<color=#ECECEC>" + this.playTimeString + "</color>";
		// On Console, the selected slot gets the same enlarged scale that pointer enter gives on
		// mouse.
		if (GameController.manager.operatingMode == OperatingMode.Console)
		{
            transform.localScale = new Vector3(1.02f, 1.05f, 1);
		}
    }

    public void SetUnSelectedContent()
    {

        saveImage.sprite = saveItemSpriteList[1];
        outlineImage.sprite = outlineSpriteList[1];
        saveNameText.text = "<color=#BABABA>" + this.saveName + "</color>";
        if (saveNum == I18NManager.instance.GetText("100002_common_409"))
        {
            saveNumText.text = saveNum;
        }
        else
        {
            saveNumText.text = "<color=#BABABA>" + saveNum + "</color>";
        }
        trashCanBtn.image.sprite = trashCanSelectSpriteList[1];
        saveTimeText.text = "<color=#BABABA>" + this.saveTime + "</color>";
        saveChapterText.text = "<color=#BABABA>" + this.saveChapterName + "</color>";
        newSaveText.text = "<color=#BABABA>" + this.newSaveString + "</color>";
        playerGameTimeText.text = "<color=#BABABA>" + this.playTimeString + "</color>";
		if (GameController.manager.operatingMode==OperatingMode.Console)
		{
            // Back to normal scale on Console; with a mouse, pointer exit resets it instead.
            transform.localScale = new Vector3(1, 1, 1);
		}
	}

    /// <summary>
    /// Plays the save feedback: the boat image snaps to transparent, fades in over 0.3 s, starts
    /// the "Play" animation and, once that state's normalized time reaches 1, fades out over 0.3 s
    /// and is deactivated. SetUpdate(true) lets the tweens run while Time.timeScale is 0.
    /// </summary>
    public void PlayLittleWhiteBoatAnim()
    {
        littleWhiteBoatImage.gameObject.SetActiveFast(true);
        littleWhiteBoatImage.DOFade(0, 0).SetUpdate(true).OnComplete(() =>
        {
            littleWhiteBoatImage.DOFade(1, 0.3f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
            {
                anim.SetBool("Play", true);
                Util.DelayExecute(() =>
                   {
                       littleWhiteBoatImage.DOFade(0, 0.3f).SetEase(Ease.Linear).SetUpdate(true).OnComplete(() =>
                       {
                           littleWhiteBoatImage.gameObject.SetActiveFast(false);
                       });
                   }, () => anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f);
            });
        });
    }

    /// <summary>
    /// Tracks whether this item last drew itself as selected, so Update can detect changes to the
    /// static selection.
    /// </summary>
    bool selected;
    void Update()
    {
        // Only a change of state repaints the slot, which avoids replaying the selection sound
        // each frame.
        if (SaveAndReadUI.selectedSaveAndReadItem == this && selected == false)
        {
            selected = true;

            SetSelectedContent();
        }
        else if (SaveAndReadUI.selectedSaveAndReadItem != this && selected == true)
        {
            selected = false;

            SetUnSelectedContent();
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        ClickSelf();
    }

    public void ClickSelf()
    {
        // Clicks are ignored while a scene is loading.
        if (GameController.manager.sceneLoadingUI.isInLoading)
        {
            return;
        }
        if (SaveAndReadUI.saveAndReadUIType == SaveAndReadUIType.Read)
        {
            // In Read mode a click does nothing until some item is selected; it then loads this
            // item, not necessarily the selected one, and records the new session's start time.
            if (SaveAndReadUI.selectedSaveAndReadItem == null)
            {
                return;
            }
            ReadGame(); GameController.manager.startTime = DateTime.Now;
            return;
        }
        // In Save mode the auto-save slot cannot be written by a click.
        if (this.SaveKeyName == "autoSave")
        {
            return;
        }
        // An existing position file means the slot is overwritten, so the player confirms first;
        // otherwise the save happens at once.
        if (SaveAndReadUI.selectedSaveAndReadItem != null && QA.dataStorageMan.FileExist("SaveAndRead/Position_" + SaveKeyName))
        {
            GameController.manager.infoAlertUI.Show(I18NManager.instance.GetText("100002_common_421"),
            () =>
            {
                littleWhiteBoatImage.gameObject.SetActiveFast(false);
                GameController.manager.SaveGame(SaveKeyName);
                // Here the boat is hidden, the save is made, and the animation starts 0.38
                // real-time seconds later, after the confirmation step.
                Util.DelayExecuteWithSecondsRealtime(0.38f, () =>
                {
                    PlayLittleWhiteBoatAnim();
                });

                SetContent();
            });
        }
        else
        {
            // A fresh slot starts the animation and saves immediately, then refreshes to show the
            // new data.
            PlayLittleWhiteBoatAnim();
            GameController.manager.SaveGame(SaveKeyName);
            SetContent();
        }
    }

    void OnDisable()
    {
        // Hides the boat so that an animation cut off mid-way does not show on the next enable.
        littleWhiteBoatImage.gameObject.SetActiveFast(false);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering moves the shared selection, so keyboard and pad actions then apply to this
        // slot.
        SaveAndReadUI.selectedSaveAndReadItem = this;
        transform.localScale = new Vector3(1.02f, 1.05f, 1);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        // Only the scale is reset; the selection stays on this slot until another one is hovered
        // or navigated to.
        transform.localScale = new Vector3(1, 1, 1);
    }
}
