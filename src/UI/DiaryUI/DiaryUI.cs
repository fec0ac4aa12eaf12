/*
 * Drives a diary book screen: it lays out the localised diary entries as page-sized chunks, lets
 * the player flip pages with keys, axes and buttons, and, in one section only, types a final entry
 * onto new pages. OnEnable registers the input handlers once a base UI layer can be found. Start
 * fills diaryContentList and wires the buttons. The start button runs the WriteDiary coroutine,
 * which makes the confirm button clickable when it ends, and the confirm button closes the screen
 * and adds a task. The flag isWirting and the visibility of affirmBtn gate page flipping and the
 * start button while writing is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UI;
using InControl;

namespace UI.DiaryUI
{
    public class DiaryUI : MonoBehaviour
    {
        public GameObject bookObj;
        public DiaryPage page;
        public Text tipsText;
        /// <summary>
        /// Page turns go through this component; key presses and the horizontal axis call its
        /// FlipLeftPage and FlipRightPage.
        /// </summary>
        public DiaryAutoFlip diaryAutoFlip;
        [HideInInspector]
        public List<string> diaryContentList = new List<string>();
        public Button startBtn;

        public Button affirmBtn;
        public bool isWirting = false;

        private Text showDiaryText;
        private KeystrokeLayer layer;
        private void OnEnable()
        {
            // Input setup is passed to Util.DelayExecuteByMono together with a check that a base
            // UI layer can be found above this transform, because the handlers need that layer.
            Util.DelayExecuteByMono(this, delegate ()
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
                // While affirmBtn is visible the diary is being written or confirmed, so manual
                // page flipping is blocked.
                layer.RegisterKey(KeyCode.A, delegate ()
                {
                    if (!affirmBtn.gameObject.activeInHierarchy)
                    {
                        diaryAutoFlip.FlipLeftPage();
                    }
                });
                layer.RegisterKey(KeyCode.D, delegate ()
                {
                    if (!affirmBtn.gameObject.activeInHierarchy)
                    {
                        diaryAutoFlip.FlipRightPage();
                    }
                });
                layer.RegisterHandle(InputControlType.Action1, null, delegate (InputControl inputControl)
                {
                    if (startBtn.gameObject.activeInHierarchy)
                    {
                        startBtn.onClick.Invoke();
                    }
                    else if (affirmBtn.gameObject.activeInHierarchy && affirmBtn.interactable)
                    {
                        affirmBtn.onClick.Invoke();
                    }
                });
                // The cancel action confirms if confirmation is possible, and otherwise closes the
                // whole interface through the parent's BaseInterfaceUI.
                layer.RegisterHandle(InputControlType.Action2, null, delegate (InputControl inputControl)
                {
                    if (affirmBtn.gameObject.activeInHierarchy && affirmBtn.interactable)
                    {
                        affirmBtn.onClick.Invoke();
                    }
                    else
                    {
                        transform.parent.GetComponent<BaseInterfaceUI>().Hide();
                    }
                });
                // The first delegate flips right and the second flips left, the opposite order to
                // the A and D registrations above.
                layer.RegisterAxis("Horizontal", delegate ()
                {
                    if (!affirmBtn.gameObject.activeInHierarchy)
                    {
                        diaryAutoFlip.FlipRightPage();
                    }
                }, delegate ()
                {
                    if (!affirmBtn.gameObject.activeInHierarchy)
                    {
                        diaryAutoFlip.FlipLeftPage();
                    }
                });
                // Tab and the Action4 handle are switched off for this layer while the diary is
                // open.
                layer.SetKeyEnableState(KeyCode.Tab, false);
                layer.SetHandleEnableState(InputControlType.Action4, false);
            }, delegate ()
            {
                return KeystrokeManager.FindBaseUILayer(transform) != null;
            });

            GameController.manager.virtualMouseUI.SetFadeState(0, 0);
        }
        // Use this for initialization
        protected void Start()
        {
            if (bookObj != null)
            {
                bookObj = GetComponentInChildren<DiaryPageCurl>().gameObject;
            }
            if (page != null)
            {
                page = GetComponentInChildren<DiaryPage>();
            }
            // The six fixed entries are split into pages first, so diaryContentList begins with
            // their chunks.
            AddDiary("100002_common_349");
            AddDiary("100002_common_350");
            AddDiary("100002_common_351");
            AddDiary("100002_common_352");
            AddDiary("100002_common_353");
            AddDiary("100002_common_354");
            // Outside section 200004 the final entry "100002_common_359" is just appended as
            // readable text. In section 200004 it is typed later through the start button.
            if (GameController.manager.envInfo.curSection != 200004)
            {
                startBtn.gameObject.SetActiveFast(false);
                AddDiary("100002_common_359");
            }
            else
            {
                startBtn.gameObject.SetActiveFast(true);
            }

            AddButtonClickEvent();
        }
        /// <summary>
        /// Every chunk adds an empty page entry; an even count writes on RightNext, and an odd
        /// count first flips right and writes on LeftNext, waiting 0.3 s longer for the turn.
        /// Typing speed is 0.03 s per character when the first chunk has 200 or more characters,
        /// else 0.1 s: a 120-character chunk after a 90-character first chunk takes 12 s.
        /// </summary>
        IEnumerator WriteDiary(List<string> diaryTextList)
        {
            foreach (var diaryText in diaryTextList)
            {
                var nextDelay = 0.1f;
                diaryContentList.Add("");
                if (diaryContentList.Count % 2 == 0)
                {
                    bookObj.GetComponent<DiaryPageCurl>().RightNext.gameObject.SetActiveFast(true);
                    showDiaryText = bookObj.GetComponent<DiaryPageCurl>().RightNext.GetComponentInChildren<Text>();
                }
                else
                {
                    bookObj.GetComponent<DiaryAutoFlip>().FlipRightPage();
                    showDiaryText = bookObj.GetComponent<DiaryPageCurl>().LeftNext.GetComponentInChildren<Text>();
                    nextDelay += 0.3f;
                }

                showDiaryText.text = "";
                yield return new WaitForSeconds(nextDelay);

                var tweener = showDiaryText.DOText(diaryText, diaryText.Length * (diaryTextList[0].Length >= 200 ? 0.03f : 0.1f)).SetEase(Ease.Linear);

                yield return tweener.WaitForCompletion();
            }

            tipsText.text = I18NManager.instance.GetText("100002_common_366");

            tipsText.DOFade(1, 0.5f);
            
            // The writing sound started by the start button loops, so it is stopped here once
            // every chunk is typed.
            SoundManager.instance.StopEffect("Music/1 ChapterOne/Section 3/SFXSpellBookWriting02");

            affirmBtn.interactable = true;
        }

        public void Show()
        {
            gameObject.SetActiveFast(true);
        }

        /// <summary>
        /// Shows the start button only in section 200004, when the given page is on the last spread
        /// and no writing is running. For example, with 8 entries, page 6 gives 6 + 2 &gt;= 8 and
        /// shows it; with 7 entries, page 6 gives 6 + 1 &gt;= 7.
        /// </summary>
        public void UpdateButton(int currentPage)
        {
            if (GameController.manager.envInfo.curSection != 200004)
            {
                return;
            }
            if (diaryContentList.Count % 2 == 0)
            {
                startBtn.gameObject.SetActiveFast(currentPage + 2 >= diaryContentList.Count && !isWirting);
            }
            else
            {
                startBtn.gameObject.SetActiveFast(currentPage + 1 >= diaryContentList.Count && !isWirting);
            }
        }
        //自动换行
        void AddDiary(string diaryContent)
        {
            //获得text组件的宽
            Text textComponent = bookObj.GetComponent<DiaryPageCurl>().RightNext.GetComponentInChildren<Text>();
            // Layout is measured against the right-hand page's Text component and rectangle, so
            // chunks fit that size.
            TextGenerationSettings textGenerationSettings = textComponent.GetGenerationSettings(textComponent.GetComponent<RectTransform>().rect.size);
            TextGenerator textGenerator = new TextGenerator();
            string newString = I18NManager.instance.GetText(diaryContent);
            do
            {
                // Each pass keeps as many characters as TextGenerator shows in the box. For a
                // 250-character text where 100 fit per page, the chunks are 100 and 100, and the
                // last 50 are added after the loop.
                textGenerator.Populate(newString, textGenerationSettings);
                diaryContentList.Add(newString.Substring(0, textGenerator.characterCountVisible));
                newString = newString.Substring(textGenerator.characterCountVisible);
            }
            while (newString.Length > textGenerator.characterCountVisible);

            if (newString.Length > 0)
            {
                diaryContentList.Add(newString);
            }
        }
        public void AddButtonClickEvent()
        {
            // Starting to write locks the screen: confirm is shown but disabled until WriteDiary
            // ends, exiting is switched off for the layer, and the backpack button and operating
            // tips are hidden.
            startBtn.onClick.AddListener(delegate ()
            {
                isWirting = true;
                affirmBtn.interactable = false;
                affirmBtn.gameObject.SetActiveFast(true);
                if (layer != null)
                {
                    QA.interfaceUIMan.SetExitState(false, layer);
                }
                startBtn.gameObject.SetActiveFast(false);
                GameUI.instance.ShowBackpackBtn = false;
                GameController.manager.operatingTipsUI.SetShowState(false);
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 3/SFXSpellBookWriting02", true, 0.2f, 0f, null);

                string diaryContent = I18NManager.instance.GetText("100002_common_359");
                var tempList = new List<string>();
                Text textComponent = bookObj.GetComponent<DiaryPageCurl>().RightNext.GetComponentInChildren<Text>();
                TextGenerationSettings textGenerationSettings = textComponent.GetGenerationSettings(textComponent.GetComponent<RectTransform>().rect.size);
                TextGenerator textGenerator = new TextGenerator();
                string newString = diaryContent;
                // Uses the same chunking as AddDiary, but always adds the remainder, even when it
                // is empty, before the coroutine types the chunks.
                do
                {
                    textGenerator.Populate(newString, textGenerationSettings);
                    tempList.Add(newString.Substring(0, textGenerator.characterCountVisible));
                    newString = newString.Substring(textGenerator.characterCountVisible);
                }
                while (newString.Length > textGenerator.characterCountVisible);
                tempList.Add(newString);
                StartCoroutine(WriteDiary(tempList));
            });

            // Confirming reverses the locks set by the start button, hides every interface page
            // and adds task 300181; the button stays non-interactable afterwards.
            affirmBtn.onClick.AddListener(delegate ()
            {
                affirmBtn.interactable = false;
                if (layer != null)
                {
                    QA.interfaceUIMan.SetExitState(true, layer);
                }
                QA.interfaceUIMan.HideAllPage(null);
                QA.taskMan.AddTaskId(300181);
                GameUI.instance.ShowBackpackBtn = true;
                GameController.manager.operatingTipsUI.SetShowState(true);
            });
        }
    }
}
