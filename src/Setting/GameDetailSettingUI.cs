/*
 * Runs a two-level settings menu: a row of tab buttons, each paired by index with a page in
 * pageList, and the page under the current tab. inTopMenu records whether input moves between tabs
 * or inside the open page, and most handlers registered on the keystroke layer in OnEnable branch
 * on it. Start wires each button to back out of the current page and then show its own, and
 * ShowPage keeps one page active. OnDisable removes the layer that OnEnable pushed.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;
using static Util;

namespace Setting
{
    public class GameDetailSettingUI : BaseNormalUI
    {
        /// <summary>
        /// Static, so it is shared by every instance; the tab handlers look it up in
        /// gameDetailSettingBtnList to step to the neighbouring tab.
        /// </summary>
        public static GameDetailSettingBtn selectedBtn = null;

        public List<GameDetailSettingBtn> gameDetailSettingBtnList;
        public List<GameDetailSettingBaseUI> pageList;

        /// <summary>
        /// True while input moves between tabs, false while it moves between items inside
        /// pageList[curPageIndex].
        /// </summary>
        private bool inTopMenu = true;

        private KeystrokeLayer layer;

        private int curPageIndex = 0;

        /// <summary>
        /// Unity calls OnEnable before Start on the first activation, so while this is true
        /// OnEnable skips clicking the first tab and leaves the first page to Start.
        /// </summary>
        private bool firstIn = true;

        private void OnEnable()
        {
            layer = QA.keystrokeMan.PushNewKeystorkeLayer(this.transform.name, false);

            layer.RegisterKey(KeyCode.Escape, delegate
            {
                // Both branches ask the page to back out first. Only at tab level does the
                // completion callback close the whole menu; otherwise it just returns focus to the
                // tabs, and inTopMenu changes only when Back runs that callback.
                if (inTopMenu)
                {
                    pageList[curPageIndex].Back(delegate
                    {
                        QA.normalUIMan.HidePage(NormalUIType.GameDetailSettingUI);
                    });
                }
                else
                {
                    pageList[curPageIndex].Back(delegate
                    {
                        inTopMenu = true;
                    });
                }
            });
            layer.RegisterKey(KeyCode.F10, delegate
            {
                QA.infoAlert.Show(I18NManager.instance.GetText("100002_common_460"),
                    delegate 
                    {
                        for (int i = 0; i < pageList.Count; i ++)
                            pageList[i].Reset();
                    });
            });
            layer.RegisterKeys(new List<KeyCode> { KeyCode.Return, KeyCode.KeypadEnter }, delegate 
            {
                if (inTopMenu)
                {
                    pageList[curPageIndex].Enable();
                    inTopMenu = false;
                }
                else
                {
                    pageList[curPageIndex].Confirm();
                }
            });
            // Mouse button 1 returns to tab level at once and then closes the menu once the page
            // has backed out, even when pressed inside a page.
            layer.RegisterMouse(1, delegate
            {
                inTopMenu = true;
                pageList[curPageIndex].Back(delegate 
                {
                    QA.normalUIMan.HidePage(NormalUIType.GameDetailSettingUI);
                });
            });
            layer.RegisterHandle(InputControlType.DPadX, delegate (InputControl inputControl)
            {
                if (inTopMenu)
                {
                    // Values within 0.02 of zero count as no input. Stepping wraps: with 4 tabs
                    // and index 2 selected, right gives (2 + 1) % 4 = 3, and left from index 0
                    // gives (0 - 1 + 4) % 4 = 3.
                    if (inputControl.Value > 0.02f)
                    {
                        int index = (gameDetailSettingBtnList.IndexOf(selectedBtn) + 1) % gameDetailSettingBtnList.Count;
                        gameDetailSettingBtnList[index].ClickSelf();
                    }
                    else if (inputControl.Value < -0.02f)
                    {
                        int index = (gameDetailSettingBtnList.IndexOf(selectedBtn) - 1 + gameDetailSettingBtnList.Count) % gameDetailSettingBtnList.Count;
                        gameDetailSettingBtnList[index].ClickSelf();
                    }
                }
                else
                {
                    if (inputControl.Value > 0.02f)
                        pageList[curPageIndex].selectedItem.SelectNext();
                    else if (inputControl.Value < -0.02f)
                        pageList[curPageIndex].selectedItem.SelectPrev();
                }
            }, delegate (InputControl inputControl)
            {
                if (!inTopMenu)
                    pageList[curPageIndex].selectedItem.Reset();
            });
            layer.RegisterHandle(InputControlType.DPadY, null, delegate (InputControl inputControl)
            {
                // Only the second delegate acts here. Inside a page a positive value moves to the
                // previous item and a negative one to the next; at tab level only a negative value
                // enters the page.
                if (inTopMenu)
                {
                    if (inputControl.Value < -0.02f)
                    {
                        pageList[curPageIndex].Enable();
                        inTopMenu = false;
                    }
                }
                else
                {
                    if (inputControl.Value > 0.02f)
                        pageList[curPageIndex].SelectPrev();
                    else if (inputControl.Value < -0.02f)
                        pageList[curPageIndex].SelectNext();
                }
            });
            layer.RegisterHandle(InputControlType.Action1, null, delegate
            {
                if (inTopMenu)
                {
                    pageList[curPageIndex].Enable();
                    inTopMenu = false;
                }
                else
                {
                    pageList[curPageIndex].Confirm();
                }
            });

            layer.RegisterHandle(InputControlType.Action2, null, delegate
            {
                // At tab level Action2 closes the menu directly and, unlike Escape, does not ask
                // the page to back out first. Inside a page it returns to the tabs without waiting
                // for Back's callback.
                if (inTopMenu)
                {
                    QA.normalUIMan.HidePage(NormalUIType.GameDetailSettingUI);
                }
                else
                {
                    inTopMenu = true;
                    pageList[curPageIndex].Back(null);
                }
            });

            layer.RegisterHandle(InputControlType.Action3, null, delegate
            {
                QA.infoAlert.Show(I18NManager.instance.GetText("100002_common_460"),
                    delegate 
                    {
                        for (int i = 0; i < pageList.Count; i ++)
                            pageList[i].Reset();
                    });
            });

            layer.RegisterAxis("Horizontal", delegate
            {
                // Skips the event when the raw vertical axis is larger, so diagonal input only
                // counts along its stronger axis; the Vertical handlers below use the opposite
                // test.
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                    return;

                if (inTopMenu)
                {
                    int index = (gameDetailSettingBtnList.IndexOf(selectedBtn) + 1) % gameDetailSettingBtnList.Count;
                    gameDetailSettingBtnList[index].ClickSelf();
                }
                else
                {
                    if (pageList[curPageIndex].selectedItem != null)
                        pageList[curPageIndex].selectedItem.SelectNext();
                }
            }, delegate 
            {
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) < Mathf.Abs(Input.GetAxisRaw("Vertical")))
                    return;

                if (inTopMenu)
                {
                    int index = (gameDetailSettingBtnList.IndexOf(selectedBtn) - 1 + gameDetailSettingBtnList.Count) % gameDetailSettingBtnList.Count;
                    gameDetailSettingBtnList[index].ClickSelf();
                }
                else
                {
                    if (pageList[curPageIndex].selectedItem != null)
                        pageList[curPageIndex].selectedItem.SelectPrev();
                }
            }, delegate
            {
                if (!inTopMenu && pageList[curPageIndex].selectedItem != null)
                    pageList[curPageIndex].selectedItem.Reset();
            });

            // The first delegate only moves to the previous item inside a page; the second either
            // enters the page from tab level or moves to the next item.
            layer.RegisterAxis("Vertical", delegate
            {
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                    return;

                if (!inTopMenu && pageList[curPageIndex].selectedItem != null)
                    pageList[curPageIndex].SelectPrev();
            }, delegate
            {
                if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                    return;

                if (inTopMenu)
                {
                    pageList[curPageIndex].Enable();
                    inTopMenu = false;
                }
                else
                {
                    if (pageList[curPageIndex].selectedItem != null)
                        pageList[curPageIndex].SelectNext();
                }
            }, null);

            // Reopening the menu goes back to the first tab; on the first opening Start does this
            // through ShowPage(0).
            if (!firstIn)
                gameDetailSettingBtnList[0].ClickSelf();
        }

        private void OnDisable()
        {
            QA.keystrokeMan.RemoveLayer(layer);
        }

        private void Start() 
        {   
            for (int i = 0; i < gameDetailSettingBtnList.Count; i ++)
            {
                // Copies the loop variable because a C# for-loop variable is shared by every
                // iteration; without the copy every closure would see the final value of i.
                int index = i;
                gameDetailSettingBtnList[i].SetContent(delegate 
                {
                    // The current page backs out before the new one is shown, and the switch
                    // happens only in Back's callback.
                    pageList[curPageIndex].Back(delegate 
                    {
                        ShowPage(index);                            
                    });
                });
            }

            selectedBtn = gameDetailSettingBtnList[0];
            ShowPage(0);
            firstIn = false;
        }

        private void ShowPage(int index)
        {
            curPageIndex = index;

            // Hides every page, the target included, before activating the target, so only the
            // target stays active.
            for (int i = 0; i < pageList.Count; i ++)
            {
                pageList[i].gameObject.SetActiveFast(false);
            }

            pageList[index].gameObject.SetActiveFast(true);
        }
    }
}
