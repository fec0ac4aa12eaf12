/*
 * Runs a card-ordering puzzle in which the player drags five cards from a stack
 * (compositionSelectItem) into five slots (CompositionItem), and the slotted cards' detail texts
 * are joined and typed out as an essay. Drag-begin callbacks record the picked card in
 * dragCompositionItem and dragCompositionInfo. The drop callback hands them to
 * HandleDragCompositionItem, which places or swaps cards using QA.dragMan.curCompositionItem as
 * the target and then calls RefreshText. RevertCard flips a card between its fairy-tale and
 * reality side, either from the Action3 key or from dropping fairyTaleOrRealityItem on a card.
 * CheckAnswer compares the slot order to fixed answers, and passing the first round reloads the
 * stack with flipped cards for a second round, tracked by showFirstQuestion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using InControl;
using TinyMessenger;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UI.CompositionBook
{
    public class CompositionBook : MonoBehaviour
    {
        public int baseId;
        
        public Text text;
        public Text bottomText;
        public Text articleTitleText;

        public Image dateImage;
        public Image labelImage;
        public Image arrowImage;

        public CanvasGroup bottomTextCanvasGroup;

        public Transform compositionParent;

        public Button affirmBtn;

        /// <summary>
        /// Card whose drag is in progress, set by the drag-begin callbacks and cleared on drop;
        /// CompositionItem and CompositionSelectItem read it each frame to change their outlines.
        /// </summary>
        public CompositionBaseItem dragCompositionItem;

        public CompositionItem compositionItemPrefab;
        public CompositionSelectItem compositionSelectItem;
        public CompositionChangeItem fairyTaleOrRealityItem;
        public HandleSelectGroup handleSelectGroup;

        private List<CompositionItem> compositionItemList = new List<CompositionItem>();

        /// <summary>
        /// Card data taken off the dragged item by PopTopInfo; it sits in no item until
        /// HandleDragCompositionItem stores it somewhere.
        /// </summary>
        private CompositionInfo dragCompositionInfo;

        /// <summary>
        /// True while the dragged card came from the stack; HandleDragCompositionItem uses it to
        /// choose between a stack-to-slot swap and a slot-to-slot swap.
        /// </summary>
        private bool isDragingQuestion;

        /// <summary>
        /// RefreshText splits the essay in two: slots before the refresh index go into noChange and
        /// are shown at once, and the rest go into needChange and are typed out.
        /// </summary>
        private StringBuilder noChangeStringBuider = new StringBuilder();
        private StringBuilder needChangeStringBuider = new StringBuilder();

        /// <summary>
        /// True during the first round; CheckAnswer sets it to false once the fairy-tale order is
        /// solved, which also enables the Action3 flip.
        /// </summary>
        private bool showFirstQuestion = true;

        /// <summary>
        /// Running typing loop, kept so that a new RefreshText can stop it before starting another.
        /// </summary>
        private Coroutine textCoroutine;

        /// <summary>
        /// Expected concatenation of the five slot ids, read in slot order.
        /// </summary>
        private string fairyTaleAnswer = "12345";
        private string realityAnswer = "25134";

        KeystrokeLayer layer;

        private PointerEventData pointerEventData;
        private GraphicRaycaster raycaster;

        private void OnEnable()
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            // Action3 flips the card under the mouse: the UI raycast returns its hits, and the
            // first hit carrying a CompositionBaseItem is flipped while later hits are ignored.
            layer.RegisterHandle(InputControlType.Action3, null, (InputControl inputControl) =>
            {
                // Flipping is off during the first round and while a drag runs.
                if(showFirstQuestion || QA.dragMan.isDragging)
                {
                    return;
                }

                List<RaycastResult> results = new List<RaycastResult>();
                // pointerEventData and raycaster are created in Init, so this handler relies on
                // Start having run.
                pointerEventData.position = Util.GetMousePosition();
                raycaster.Raycast(pointerEventData, results);

                for(int i = 0; i < results.Count; i++)
                {
                    CompositionBaseItem compositionItem =  results[i].gameObject.GetComponent<CompositionBaseItem>();
                    if(compositionItem != null)
                    {
                        RevertCard(compositionItem);
                        return;
                    }
                }
            });

            // Turns the exit off for this layer while the book is open; OnDisable turns it back
            // on.
            QA.interfaceUIMan.SetExitState(false, layer);

            // Sets the delay between typed characters in RefreshText; English text is typed
            // faster.
            if(I18NManager.instance.curLanguage.Name == "en")
            {
                interval = 0.003f;
            }
            else
            {
                interval = 0.01f;
            }
        }

        private void OnDisable()
        {
            QA.interfaceUIMan.SetExitState(true, layer);
        }

        private void Start()
        {
            Init();
            CreateCompositionItem();
        }

        /// <summary>
        /// Flips a card through its own RevertCard animation. isReverting blocks a second flip of
        /// the same card until the animation's callback clears it, and lockDrag blocks dragging
        /// meanwhile.
        /// </summary>
        private void RevertCard(CompositionBaseItem compositionBaseItem)
        {
            if (compositionBaseItem.isReverting)
            {
                return;
            }

            compositionBaseItem.isReverting = true;

            if (compositionBaseItem.isSelectItem)
            {
                // When the card stack is empty, or the slot is empty, the method clears
                // isReverting and returns here, so the card can flip again later.
                if (((CompositionSelectItem)compositionBaseItem).compositionInfoList.Count <= 0)
                {
                    compositionBaseItem.isReverting = false;
                    return;
                }
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/e5515");
                QA.dragMan.lockDrag = true;
                compositionBaseItem.RevertCard(delegate {
                    QA.dragMan.lockDrag = false;
                    compositionBaseItem.isReverting = false;
                });          
            }
            else
            {
                if (((CompositionItem)compositionBaseItem).compositionInfo == null)
                {
                    compositionBaseItem.isReverting = false;
                    return;
                }
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/e5515");
                QA.dragMan.lockDrag = true;
                compositionBaseItem.RevertCard(delegate {
                    // Retypes from one slot before the flipped one. For example, flipping slot 3
                    // calls RefreshText(2), so slots 0 and 1 stay and slots 2 to 4 are typed
                    // again; for slot 0 the index is -1 and every slot is retyped.
                    RefreshText(compositionBaseItem.index - 1);
                    QA.dragMan.lockDrag = false;
                    compositionBaseItem.isReverting = false;
                });
            }
        }


        private void Init()
        {
            // Both fields feed the Action3 raycast registered in OnEnable.
            pointerEventData = new PointerEventData(EventSystem.current);
            raycaster = GameController.manager.uiCanvas.GetComponent<GraphicRaycaster>();

            bottomText.text = I18NManager.instance.GetText("100002_game_37");
            articleTitleText.text = I18NManager.instance.GetText("100002_game_22");

            labelImage.gameObject.SetActiveFast(false);
            arrowImage.gameObject.SetActiveFast(false);

            affirmBtn.onClick.AddListener(delegate
            {
                CheckAnswer();
            });

            // Dragging the flip token hides it and shows its sprite on the pointer; on drop it
            // flips the card beneath it and becomes visible again.
            QA.dragMan.ConfigDrag(fairyTaleOrRealityItem.gameObject, delegate (OnDragItem item) {
                item.ShowDragImage(fairyTaleOrRealityItem.showImage.sprite);
                fairyTaleOrRealityItem.Hide();
            }, null, delegate (OnDragItem item) {

                HandleDragFairyTaleItem();
                fairyTaleOrRealityItem.Show();
            }, null);
            // Gives the stack the book reference that its Update reads.
            compositionSelectItem.SetContent(this);

            QA.dragMan.ConfigDrag(compositionSelectItem.gameObject, delegate (OnDragItem item) {

                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/FSBBookPage2");

                isDragingQuestion = true;
                dragCompositionItem = compositionSelectItem;
                // Takes the top card off the stack; an empty stack gives null, and then no drag
                // image is shown.
                dragCompositionInfo = compositionSelectItem.PopTopInfo();

                if(dragCompositionInfo == null)
                {
                    return;
                }

                // In spriteNameList, index 0 is the fairy-tale picture and index 1 the reality
                // picture; every sprite lookup here makes the same choice.
                int spriteIndex = dragCompositionInfo.isFairyTale ? 0 : 1;
                string spriteName = dragCompositionInfo.spriteNameList[spriteIndex];
                string spritePath = "Sprite/Icon/" + spriteName;
                item.ShowDragImage(spritePath);
                // Stack cards drag at full size, while slot cards drag at half size (see
                // CreateCompositionItem).
                QA.dragMan.UpdateDragImageScale(Vector2.one);

            }, null, delegate (OnDragItem item) {

                HandleDragCompositionItem();

                dragCompositionItem = null;
                dragCompositionInfo = null;

                isDragingQuestion = false;
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/FSBBookPage1");

            }, delegate (OnDragItem item) {

                isDragingQuestion = false;
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/FSBBookPage1");
            });

            // The drag image scale follows the handle selection: index 0 gives full size, and any
            // other index gives half size.
            handleSelectGroup.SetValueChangedCallback(delegate (int index) {

                if(index == 0)
                {
                    QA.dragMan.UpdateDragImageScale(Vector2.one);
                }
                else
                {
                    QA.dragMan.UpdateDragImageScale(new Vector2(0.5f, 0.5f));
                }
            });
        }

        /// <summary>
        /// Reads the slots in order, builds a string of card ids, and counts fairy-tale and reality
        /// cards before picking a result. Drag is locked and the confirm button disabled until a
        /// path re-enables them; the two paths that end the puzzle leave the button disabled.
        /// </summary>
        private void CheckAnswer()
        {
            // Ignored while a drag is running, so a card in flight is never counted.
            if (QA.dragMan.isDragging)
            {
                return;
            }

            int subjectiveScore = 0;
            int objectiveScore = 0;

            QA.dragMan.lockDrag = true;
            affirmBtn.interactable = false;
            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/squibble01short0");

            string userAnswer = "";

            for (int i = 0; i < compositionItemList.Count; i++)
            {
                CompositionItem item = compositionItemList[i];
                // Any empty slot ends the check: the date image fills to 0.45 and a tip is shown,
                // and closing the tip empties the image and unlocks input.
                if (item.compositionInfo == null)
                {
                    FadeOutDateImage(0.45f, null);

                    QA.dialogUI.ShowTip("100002_game_35", delegate {

                        FadeOutDateImage(0f, delegate
                        {
                            QA.dragMan.lockDrag = false;
                            affirmBtn.interactable = true;
                        });


                    });

                    return;
                }

                // Ids are concatenated in slot order; for example, single-digit ids 2, 5, 1, 3, 4
                // give "25134", the reality answer.
                userAnswer += item.compositionInfo.id;

                if(item.compositionInfo.isFairyTale)
                {
                    subjectiveScore++;
                }
                else
                {
                    objectiveScore++;
                }
            }

            // The reality order is checked first. This branch runs only in the second round, and
            // only if every card there is in its reality version.
            if(!showFirstQuestion && userAnswer == realityAnswer && objectiveScore == 5)
            {
                // Success ends the puzzle: the date image fills, and after the tip a task is added
                // and all interface pages close.
                FadeOutDateImage(1f, delegate
                {
                    QA.dialogUI.ShowTip("100002_game_39", delegate {
                        QA.taskMan.AddTaskId(300161);
                        QA.dragMan.lockDrag = false;
                        compositionSelectItem.gameObject.SetActiveFast(true);
                        QA.interfaceUIMan.HideAllPage();
                    });
                });

                return;
            }

            // 1，2，3，4，5
            if (userAnswer == fairyTaleAnswer && subjectiveScore == 5)
            {
                if(showFirstQuestion)
                {
                    FadeOutDateImage(1f, delegate
                    {
                        // One second after the fill, the slots are emptied, the stack is reloaded
                        // with the second data set with sides randomly mixed, the essay fades out
                        // and the second-question UI is shown; then the date image empties and
                        // input is unlocked.
                        Util.DelayExecuteWithSecond(1f, delegate
                        {
                            for (int i = 0; i < compositionItemList.Count; i++)
                            {
                                compositionItemList[i].Reset();
                            }
                            compositionSelectItem.ResetCard(CompositionInfo.GetSecondDatas(), true);


                            text.DOFade(0f, 1f).OnComplete(delegate
                            {
                                text.text = "";
                            }).SetEase(Ease.Linear);

                            FadeOutSecondQuestion();
                            FadeOutDateImage(0f, delegate
                            {
                                affirmBtn.interactable = true;
                                QA.dragMan.lockDrag = false;
                                compositionSelectItem.gameObject.SetActiveFast(true);
                            });
                            // Set inside the delayed step, so the Action3 flip stays off until the
                            // reset has run.
                            showFirstQuestion = false;
                        });

                        // Runs alongside the delay: the bottom hint fades out over one second, and
                        // its text is then cleared.
                        DOTween.To(() =>
                        {
                            return bottomTextCanvasGroup.alpha;
                        }
                            , (x) =>
                            {
                                bottomTextCanvasGroup.alpha = x;

                            }, 0, 1).SetEase(Ease.Linear).OnComplete(delegate
                            {
                                bottomText.text = "";
                            });


                    });

                    return;
                }
                else
                {
                    
                    // In the second round the fairy-tale order still passes, with its own tip, and
                    // ends the puzzle just as the reality order does.
                    if(subjectiveScore == 5)
                    {
                        FadeOutDateImage(1f, delegate
                        {
                            QA.dialogUI.ShowTip("100002_game_38", delegate {
                                QA.taskMan.AddTaskId(300161);
                                QA.dragMan.lockDrag = false;
                                compositionSelectItem.gameObject.SetActiveFast(true);
                                QA.interfaceUIMan.HideAllPage();
                            });
                        });

                        return;
                    }
                    
                }
                
            }

            // A wrong order or mixed sides gives the same half-fill and tip cycle as the
            // empty-slot case, with a different text.
            FadeOutDateImage(0.45f, null);

            QA.dialogUI.ShowTip("100001_common_32", delegate {

                FadeOutDateImage(0f, delegate
                {
                    QA.dragMan.lockDrag = false;
                    affirmBtn.interactable = true;
                });


            });

        }

        /// <summary>
        /// Places dragCompositionInfo after a drop and finds the first slot whose text changed.
        /// refreshIndex stays -1 when no slot changed, and RefreshText is then skipped.
        /// </summary>
        private void HandleDragCompositionItem()
        {

            int dragIndex = dragCompositionItem.index;
            int refreshIndex = -1;

            // 即 当前没有选中放置在上面的Item 我们可以直接放置下去，无需判断顺序
            if (QA.dragMan.curCompositionItem == null)
            {

                // A card taken from a slot goes back to the stack; that slot is now empty, so
                // typing restarts from it.
                if(!dragCompositionItem.isSelectItem)
                {
                    refreshIndex = dragIndex;
                }

                compositionSelectItem.SaveInfo(dragCompositionInfo);
            }
            else
            {
                // When dropped on the stack, the card is pushed on top.
                if(QA.dragMan.curCompositionItem.isSelectItem)
                {
                    QA.dragMan.curCompositionItem.SaveInfo(dragCompositionInfo);

                    if(dragIndex >= 0)
                    {
                        refreshIndex = dragIndex;
                    }
                   
                }
                else
                {

                    // An empty slot takes the card. PopTopInfo already emptied the source slot, so
                    // dropping a slot card back on itself lands here and restores it.
                    if (QA.dragMan.curCompositionItem.GetCurrentInfo() == null)
                    {
                        refreshIndex = QA.dragMan.curCompositionItem.index;
                        QA.dragMan.curCompositionItem.SaveInfo(dragCompositionInfo);
                    }
                    else
                    {
                        CompositionInfo currentInfo = QA.dragMan.curCompositionItem.GetCurrentInfo();

                        int curIndex = QA.dragMan.curCompositionItem.index;

                        // 这个判断意味着 拖拽的是当前正在选择区域的问题
                        if (isDragingQuestion)
                        {
                            // The slot is refreshed, and its displaced card goes on top of the
                            // stack.
                            refreshIndex = compositionItemList[curIndex].index;

                            // 直接交换，无需排序
                            compositionItemList[curIndex].SaveInfo(dragCompositionInfo);
                            compositionSelectItem.SaveInfo(currentInfo);
                        }
                        else
                        {
                            // For a slot-to-slot swap, typing restarts at the lower of the two
                            // slots; for example, dragging slot 3 onto slot 1 refreshes from 1.
                            refreshIndex = curIndex < dragIndex ? curIndex : dragIndex;

                            compositionItemList[curIndex].SaveInfo(dragCompositionInfo);
                            compositionItemList[dragIndex].SaveInfo(currentInfo);
                        }
                    }
                }
            }

            if (refreshIndex >= 0)
            {
                RefreshText(refreshIndex);
            }
        }

        /// <summary>
        /// Handles a drop of the flip token: nothing happens over empty space, and otherwise the
        /// target card is flipped.
        /// </summary>
        private void HandleDragFairyTaleItem()
        {
            if (QA.dragMan.curCompositionItem == null)
            {
                return;
            }

            CompositionBaseItem compositionBaseItem = QA.dragMan.curCompositionItem;
            RevertCard(compositionBaseItem);
        }



        /// <summary>
        /// Rebuilds the essay from the filled slots, each giving the detail text for its current
        /// side. Text from slots before index is shown at once, and the rest is appended one
        /// character per loop step; the confirm button stays disabled until the last character is
        /// in. For example, with all five slots filled and index 2, slots 0 and 1 appear at once
        /// and slots 2 to 4 are typed.
        /// </summary>
        private void RefreshText(int index)
        {
            affirmBtn.interactable = false;
            noChangeStringBuider.Clear();
            needChangeStringBuider.Clear();

            int tIndex = 0;

            for (int i = 0; i < compositionItemList.Count; i++)
            {
                CompositionInfo compositionInfo = compositionItemList[i].compositionInfo;

                // Empty slots add nothing, so the essay closes up around gaps.
                if(compositionInfo == null)
                {
                    continue;
                }

                string detailText = I18NManager.instance.GetText(compositionInfo.detailTextIdList[compositionInfo.isFairyTale ? 0 : 1]);

                if(i < index)
                {
                    noChangeStringBuider.Append(detailText);
                }
                else
                {
                    needChangeStringBuider.Append(detailText);
                }
            }
            text.text = noChangeStringBuider.ToString();

            // Stops an earlier typing loop so that two loops never append to text at the same
            // time.
            if(textCoroutine != null)
            {
                GameController.manager.StopCoroutine(textCoroutine);
                textCoroutine = null;
            }

            if (needChangeStringBuider.Length != 0)
            {
                // tIndex is local to this call, so each loop counts from zero; the loop is asked
                // for needChange.Length steps, one per character.
                textCoroutine = Util.LoopExecuteWithSeconds(interval, needChangeStringBuider.Length, delegate {

                    if(tIndex < needChangeStringBuider.Length)
                    {
                        text.text += needChangeStringBuider[tIndex].ToString();
                        tIndex++;
                    }

                    if(tIndex >= needChangeStringBuider.Length)
                    {
                        affirmBtn.interactable = true;
                    }


                }, null, null);
            }
            else
            {
                // With nothing to type, the button comes back at once.
                affirmBtn.interactable = true;
            }

        }

        /// <summary>
        /// Seconds per typed character, set by language in OnEnable.
        /// </summary>
        private float interval;

        /// <summary>
        /// Tweens dateImage.fillAmount from its current value to target over 0.8 seconds, then
        /// calls callback if one is given; CheckAnswer uses 1 for success, 0.45 for failure and 0
        /// to reset.
        /// </summary>
        private void FadeOutDateImage(float target, Util.NoneParamFunction callback = null)
        {
            DOTween.To(() =>
            {
                return dateImage.fillAmount;
            }
            , x =>
            {
                dateImage.fillAmount = x;
            }
            , target, 0.8f).OnComplete(delegate
            {
                callback?.Invoke();
            });
        }

        /// <summary>
        /// Shows the second-round UI: the arrow and label appear and a composition teaching page
        /// opens. Once the label has faded in, the essay text is made opaque and recoloured, and
        /// the bottom hint gets the second-round text and fades in.
        /// </summary>
        private void FadeOutSecondQuestion()
        {
            arrowImage.gameObject.SetActiveFast(true);
            labelImage.gameObject.SetActiveFast(true);
            QA.normalUIMan.ShowPage(NormalUIType.TeachingUI, new Dictionary<string, string>() { { "type", "Composition" } });

            labelImage.GetComponent<CanvasGroup>().DOFade(1, 1).OnComplete(delegate {

                // The text was faded to 0 at the start of the second round; this restores it
                // instantly so that RefreshText output is visible.
                text.DOFade(1, 0);
                text.color = Util.GetColorFromString("#384c57");
                bottomText.text = I18NManager.instance.GetText("100002_game_36");
                DOTween.To(() =>
                {
                    return bottomTextCanvasGroup.alpha;
                }
                , (x) =>
                {
                    bottomTextCanvasGroup.alpha = x;

                }, 1, 1).SetEase(Ease.Linear);

            }).SetEase(Ease.Linear);


            arrowImage.DOFade(1, 1).SetEase(Ease.Linear);
        }


        /// <summary>
        /// Creates the five slots with index 0 to 4 in order; this index is both the position in
        /// compositionItemList and the position in the answer string.
        /// </summary>
        private void CreateCompositionItem()
        {
            for(int i = 0; i < 5; i++)
            {
                CompositionItem item = Instantiate(compositionItemPrefab);
                item.index = i;
                item.transform.SetParent(compositionParent, false);
                compositionItemList.Add(item);
                item.SetContent(this);

                QA.dragMan.ConfigDrag(item.gameObject, delegate (OnDragItem onDragItem)
                {
                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/FSBBookPage2");

                    dragCompositionItem = item;
                    // Emptying the slot at drag start leaves the source free while the card is in
                    // flight.
                    dragCompositionInfo = item.PopTopInfo();

                    if(dragCompositionInfo == null)
                    {
                        return;
                    }

                    int spriteIndex = dragCompositionInfo.isFairyTale ? 0 : 1;
                    string spriteName = dragCompositionInfo.spriteNameList[spriteIndex];
                    string spritePath = "Sprite/Icon/" + spriteName;
                    onDragItem.ShowDragImage(spritePath);
                    // Slot cards drag at half size, and the drop restores full size.
                    QA.dragMan.UpdateDragImageScale(new Vector2(0.5f, 0.5f));
                }, null, delegate (OnDragItem onDragItem)
                {
                    HandleDragCompositionItem();

                    dragCompositionItem = null;
                    dragCompositionInfo = null;

                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/FSBBookPage1");
                    QA.dragMan.UpdateDragImageScale(Vector2.one);
                }, null);
            }
        }
    }
}
