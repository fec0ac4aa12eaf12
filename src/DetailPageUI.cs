/*
 * Shows a paged detail view for an article and lets the player page through it and close it. Show
 * looks up the current feedback, splits the localized description texts of the article named by
 * the feedback's extra field into pages on the "^m" marker, and fades the first page in.
 * ShowPrePage and ShowNextPage move index and call TextFade, which sets isFading so that every
 * input handler ignores input until the fade out and back in has finished. OnEnable pushes a
 * keystroke layer for keyboard, mouse and controller input, and OnDisable pops it. Start wires the
 * buttons, and Update keeps their visibility and the highest page reached current.
 */
using System;
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using InControl;

public class DetailPageUI : MonoBehaviour
{
    public Image itemImage;
    public Button nextBtn;
    public Button previousBtn;
    public Text showTextPrefab;
    public CanvasGroup canvasGroup;
    public Transform showTextParent;
    public VerticalLayoutGroup verticalLayoutGroup;
    /// <summary>
    /// Ids of the localized description texts of the displayed article; replaced on each Show that
    /// has an extra value.
    /// </summary>
    List<string> showTextIdList = new List<string> ();
    /// <summary>
    /// Pages built by Show; each page may hold several lines separated by '^'.
    /// </summary>
    List<string> textList = new List<string>();
    /// <summary>
    /// Duration in seconds of each fade; a page turn runs two of them, 1.6 seconds in total.
    /// </summary>
    readonly float time = 0.8f;

    Vector2 lastPos;
    Vector2 curPos;
    Vector2 offset;
    /// <summary>
    /// Current page in textList, from 0 to textList.Count - 1.
    /// </summary>
    int index;
    /// <summary>
    /// Highest page index reached; Update sets it to -1 when there are no pages, and the close
    /// handler reports maxIndex + 1.
    /// </summary>
    int maxIndex = 0;
    ArticleBaseInfo baseInfo;
    ArticleFeedbackInfo feedbackInfo;
    /// <summary>
    /// True while TextFade runs; the input handlers return early so a turn cannot start during
    /// another.
    /// </summary>
    bool isFading = false;

    Button closeBtn;
    /// <summary>
    /// Virtual mouse visibility captured in OnEnable and restored in OnDisable.
    /// </summary>
    bool showMouse;
    SpitballMidMsgInfo spitballMidMsgInfo;

    public void Show(ArticleBaseInfo articleBaseInfo)
    {
        gameObject.SetActiveFast(true);

        // The two spitball flags live on this retrieved object, so the second achievement unlocks
        // once both article ids have set them, in either order.
        spitballMidMsgInfo = DataUtil.GetMidMsgInfo<SpitballMidMsgInfo> ("spitball");

        baseInfo = articleBaseInfo;
        if (baseInfo != null) {
            if (baseInfo.id == 800311) {
                GameController.manager.steamAchi.UnlockAchievements ("Convincing Fake");
            }
            if (baseInfo.id == 800342) {
                spitballMidMsgInfo.firstSpitball = true;
            }
            if (baseInfo.id == 800527) {
                spitballMidMsgInfo.secondSpitball = true;
            }
            if (spitballMidMsgInfo.firstSpitball && spitballMidMsgInfo.secondSpitball) {
                GameController.manager.steamAchi.UnlockAchievements ("Nemesis");
            }

            QA.msgHub.Publish(new ShowDetailMessage(baseInfo.id));
        }
        // Paging restarts for each article so the count reported on close covers this article
        // only.
        index = 0;
        maxIndex = 0;
        
        // Kept in feedbackInfo so the close handler can show its closing text.
        ArticleFeedbackInfo articleFeedbackInfo = feedbackInfo = QA.articleMan.GetCurFeedback(articleBaseInfo);
        if (!String.IsNullOrEmpty(articleFeedbackInfo.extra))
        {
            // extra holds an article id as text; int.Parse throws if it is not numeric, and the
            // lookup throws if the id is missing.
            string resourceUrl = "Sprite/DetailsPageSprite/" + QA.articleMan.articleBaseInfoDict[int.Parse(articleFeedbackInfo.extra)].resourceName;
            Sprite sprite = QA.resourceMan.GetResource<Sprite>(resourceUrl);
            itemImage.sprite = sprite;
            itemImage.SetNativeSize();

            showTextIdList = QA.articleMan.articleBaseInfoDict[int.Parse(articleFeedbackInfo.extra)].GetDescInfoListId();
            textList = new List<string>();
            foreach (string temp in showTextIdList)
            {
                string tempStr = I18NManager.instance.GetText(temp);
                // Cuts the text at each "^m", skipping empty pieces; for example "A^mB^m" adds
                // "A", then "B", and the trailing marker empties tempStr, giving two pages.
                int ss = tempStr.IndexOf("^m");
                while (ss != -1)
                {
                    if (ss > 0)
                    {
                        textList.Add(tempStr.Substring(0, ss));
                    }
                    if (ss + 2 < tempStr.Length)
                    {
                        tempStr = tempStr.Substring(ss + 2);
                    }
                    else
                    {
                        tempStr = "";
                        break;
                    }
                    ss = tempStr.IndexOf("^m");
                }
                if (tempStr.Length > 0)
                {
                    textList.Add(tempStr);
                }
            }
            
            // With no pages nothing fades in, and Update hides both paging buttons.
            if (textList.Count == 0)
            {
                return;
            }
            
            // The view starts transparent so page 0 appears through the fade; the next button
            // becomes usable only when the fade completes.
            canvasGroup.alpha = 0;
            gameObject.SetActiveFast(true);
            ShowTextDetail();
            DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 1f, time).OnComplete(() =>
            {
                nextBtn.interactable = true;
            });
        }
    }

    private void OnEnable()
    {
        // Named after this object; OnDisable pops the top layer, so each enable and disable must
        // pair up.
        var keystorkeLayer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);
        // Confirm keys close the view on the last page and turn the page otherwise.
        keystorkeLayer.RegisterKeys(new List<KeyCode>{ KeyCode.Space, KeyCode.KeypadEnter, KeyCode.Return }, () => 
        {
            if (isFading) return;
            if (index >= textList.Count - 1)
            {
                closeBtn.onClick.Invoke();
            }
            else
            {
                ShowNextPage();
            }
        });
        keystorkeLayer.RegisterKey(KeyCode.A, () => 
        {
            if (isFading) return;
            ShowPrePage();
        });
        keystorkeLayer.RegisterKey(KeyCode.D, () => 
        {
            if (isFading) return;
            ShowNextPage();
        });
        keystorkeLayer.RegisterKey(KeyCode.Escape, () => 
        {
            if (isFading) return;
            closeBtn.onClick.Invoke();
        });
        // Mouse button 1, the right button in Unity, closes the view.
        keystorkeLayer.RegisterMouse(1, () => 
        {
            if (isFading) return;
            closeBtn.onClick.Invoke();
        });

        // Stick values inside ±0.02 are treated as rest; past that, right turns forward and left
        // turns back.
        keystorkeLayer.RegisterHandle(InputControlType.LeftStickX, null, (InputControl inputControl) => 
        {
            var oneAxisInputControl = inputControl as OneAxisInputControl;
            if (oneAxisInputControl.Value > 0.02f)
            {
                if (isFading) return;
                ShowNextPage();
            }
            else if (oneAxisInputControl.Value < -0.02f)
            {
                if (isFading) return;
                ShowPrePage();
            }
        });

        keystorkeLayer.RegisterHandle(InputControlType.Action1, null, (InputControl inputControl) => 
        {
            if (isFading) return;
            if (index >= textList.Count - 1)
            {
                closeBtn.onClick.Invoke();
            }
            else
            {
                ShowNextPage();
            }
        });

        keystorkeLayer.RegisterHandle(InputControlType.Action2, null, (InputControl inputControl) => 
        {
            if (isFading) return;
            closeBtn.onClick.Invoke();
        });

        // On console the Horizontal axis also pages: the first callback turns forward, the second
        // back.
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            keystorkeLayer.RegisterAxis("Horizontal", () => 
            {
                if (isFading) return;
                ShowNextPage();
            }, () => 
            {
                if (isFading) return;
                ShowPrePage();
            });
        }

        showMouse = GameController.manager.virtualMouseUI.ShowMouse;
        GameController.manager.virtualMouseUI.SetShowState(false);
    }

    private void OnDisable()
    {
        QA.keystrokeMan.PopTopKeystorkeLayer();

        GameController.manager.virtualMouseUI.SetShowState(showMouse);
    }

    private void Start()
    {
        nextBtn.onClick.AddListener(delegate
        {
            ShowNextPage();
        });

        previousBtn.onClick.AddListener(delegate
        {
            ShowPrePage();
        });

        // GameObject.Find only finds active objects by name; the button is shown only in Mobile
        // mode but still serves as the close button that other input invokes.
        var mobileBtn = GameObject.Find("MobileCloseBtn");
        if (mobileBtn != null)
        {
            mobileBtn.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Mobile);
            closeBtn = mobileBtn.GetComponent<Button>();
        }

        // Without a close button no close listener is added.
        if (closeBtn == null) return;
        closeBtn.onClick.AddListener(delegate 
        {
            // The closing tip, if the feedback has one, is shown before the view hides.
            if (feedbackInfo != null && feedbackInfo.closePrefabText.Count > 0)
            {
                QA.dialogUI.ShowTip(feedbackInfo.closePrefabText);
            }

            gameObject.SetActiveFast(false);
            // Reports pages seen; reaching pages 0 to 2 gives 3, and with no pages the -1 from
            // Update gives 0.
            QA.msgHub.Publish(new HideDetailMessage(baseInfo.id, maxIndex + 1));
        });
    }

    private void Update()
    {
        // Swipe paging is only polled in Mobile mode.
        if (GameController.manager.operatingMode == OperatingMode.Mobile)
        {
            SlidePage();
        }
        
        if (textList.Count <= 0)
        {
            previousBtn.gameObject.SetActiveFast(false);
            nextBtn.gameObject.SetActiveFast(false);
            maxIndex = -1;
        }
        else 
        {
            // Previous is hidden on page 0 and next on the last page, so with a single page both
            // are hidden.
            previousBtn.gameObject.SetActiveFast(index != 0);
            nextBtn.gameObject.SetActiveFast(index != textList.Count - 1);
            maxIndex = Mathf.Max(maxIndex, index);
        }
    }

    /// <summary>
    /// 显示详情文本
    /// </summary>
    void ShowTextDetail()
    {
        // Each non-empty '^' segment becomes one Text line; a leading "&" right-aligns it, a
        // leading "$" centers it, and anything else is left-aligned.
        Util.DeleteChildren(showTextParent, 0);
        string symbol = "";
        string[] textArray = textList[index].Split('^');

        // Reset every page because an "&" line on an earlier page switched the layout to right
        // alignment.
        verticalLayoutGroup.childAlignment = TextAnchor.MiddleCenter;
        for (int i = 0; i < textArray.Length; i++)
        {
            // Empty segments from a leading or doubled '^' create no line.
            if (textArray[i] == "") continue;
            Text text = UnityEngine.Object.Instantiate(showTextPrefab);
            text.transform.SetParent(showTextParent, false);
            if (textArray[i].Length >= 1)
            {
                symbol = textArray[i].Substring(0, 1);
            }
            if (symbol == "&")
            {
                // Replace removes every occurrence of the marker in the segment, not only the
                // leading one.
                textArray[i] = textArray[i].Replace("&", "");
                textArray[i] += " ";
                text.alignment = TextAnchor.MiddleRight;
                verticalLayoutGroup.childAlignment = TextAnchor.MiddleRight;
            }
            else if (symbol == "$")
            {
                textArray[i] = textArray[i].Replace("$", "");
                text.alignment = TextAnchor.MiddleCenter;
            }
            else
            {
                text.alignment = TextAnchor.MiddleLeft;
            }

            text.text = textArray[i];
        }
    }

    void ShowPrePage()
    {
        // Already on the first page; no sound or fade.
        if (index == 0)
        {
            return;
        }

        index--;
        TextFade();
    }

    void ShowNextPage()
    {
        // Already on the last page; no sound or fade.
        if (index >= textList.Count - 1)
        {
            return;;
        }

        index++;
        TextFade();
    }

    void TextFade(Util.NoneParamFunction callback = null)
    {
        SoundManager.instance.PlayEffect("Music/0 Prologue/Paper turning");
        isFading = true;
        nextBtn.interactable = false;
        previousBtn.interactable = false;
        // SetUpdate(true) makes the fade ignore the time scale; the new page is built while fully
        // transparent, so the swap is hidden between fading out and back in.
        DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 0f, time).SetUpdate(true).OnComplete(() =>
        {
            ShowTextDetail();
            DOTween.To(() => canvasGroup.alpha, (x) => canvasGroup.alpha = x, 1f, time).SetUpdate(true).OnComplete(() =>
            {
                nextBtn.interactable = true;
                previousBtn.interactable = true;
                isFading = false;

                callback?.Invoke();
            });
        });
    }

    /// <summary>
    /// 左右滑动翻页
    /// </summary>
    void SlidePage()
    {
        // The press position is stored, and on release the drag offset decides the page turn.
        if (Input.GetMouseButtonDown(0))
        {
            lastPos = Util.GetMousePosition();
        }
        if (Input.GetMouseButtonUp(0))
        {
            curPos = Util.GetMousePosition();
            offset = curPos - lastPos;
            DoMatch(offset);
        }
    }

    /// <summary>
    /// 区分滑动上下左右
    /// </summary>
    void DoMatch(Vector2 offset)
    {
        // Only swipes that are more horizontal than vertical count; a swipe to the right goes
        // back, a swipe to the left goes forward. Both go through the button listeners, so they
        // take the same path as a click.
        if (Mathf.Abs(offset.x) > Mathf.Abs(offset.y))
        {
            if (offset.x > 0)
            {
                previousBtn.onClick.Invoke();
            }
            else
            {
                nextBtn.onClick.Invoke();
            }
        }
    }
}
