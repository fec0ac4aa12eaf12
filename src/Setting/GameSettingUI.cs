/*
 * Runs the pause menu. OnEnable sets the time scale to 0, disables player movement and pushes a
 * keystroke layer, and OnDisable restores the time scale, re-enables movement and pops the top
 * layer. The bindings move selectedIndex through itemList and click the item it points at. Start
 * gives each named item its action: resume, open SaveAndReadUI in Save or Read mode, open the
 * detail settings, or confirm a return to the start scene.
 */
using System.Collections.Generic;
using UnityEngine;
using static Util;
using DG.Tweening;
using InControl;
using UnityEngine.SceneManagement;

namespace Setting
{
    public class GameSettingUI : BaseNormalUI
    {
        public GameSettingItem continueItem;
        public GameSettingItem saveItem;
        public GameSettingItem readItem;
        public GameSettingItem detailItem;
        public GameSettingItem backItem;
        /// <summary>
        /// Static and shared with GameSettingItem, which reads it to draw its highlight and writes
        /// it on hover.
        /// </summary>
        public static GameSettingItem selectedItem = null;
        public List<GameSettingItem> itemList;

        /// <summary>
        /// -1 means nothing is selected; UpdateSelectedItem turns any out-of-range index into a
        /// null selection.
        /// </summary>
        private int selectedIndex = 0;
        private float originTimeScale;

        private void UpdateSelectedItem()
        {
            if (selectedIndex >= 0 && selectedIndex < itemList.Count)
                selectedItem = itemList[selectedIndex];
            else
                selectedItem = null;
        }

        private void OnEnable()
        {
            // Keeps the previous time scale so OnDisable can restore it rather than forcing 1.
            originTimeScale = Time.timeScale;
            Time.timeScale = 0;
            GameController.manager.disablePlayerMove = true;

            KeystrokeLayer layer = QA.keystrokeMan.PushNewKeystorkeLayer(this.transform.name, false);

            // Console mode starts with the first item highlighted; every other mode starts with
            // none and leaves the selection to the pointer.
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                selectedIndex = 0;
            }
            else
            {
                selectedIndex = -1;
            }

            UpdateSelectedItem();

            // Escape, mouse button 1, Action2 and RightCommand all resume by clicking
            // continueItem.
            layer.RegisterKey(KeyCode.Escape, delegate 
            {
                continueItem.Click();
            });

            layer.RegisterMouse(1, delegate
            {
                continueItem.Click();
            });

            layer.RegisterKeys(new List<KeyCode> { KeyCode.Return, KeyCode.KeypadEnter }, delegate 
            {
                if (selectedItem != null)
                    selectedItem.Click();
            });

            layer.RegisterHandle(InputControlType.DPadY, null, delegate (InputControl inputControl) 
            {
                if (((OneAxisInputControl)inputControl).Value > 0.02f)
                {
                    // From no selection the first press lands on item 0 in either direction.
                    // Otherwise moves wrap: with 5 items, up from 0 gives (0 - 1 + 5) % 5 = 4, and
                    // down from 4 gives (4 + 1 + 5) % 5 = 0.
                    if (selectedIndex == -1)
                        selectedIndex = 0;
                    else
                        selectedIndex = (selectedIndex - 1 + itemList.Count) % itemList.Count;
                    UpdateSelectedItem();
                }
                else if (((OneAxisInputControl)inputControl).Value < -0.02f)
                {
                    if (selectedIndex == -1)
                        selectedIndex = 0;
                    else
                        selectedIndex = (selectedIndex + 1 + itemList.Count) % itemList.Count;
                    UpdateSelectedItem();
                }
            });

            layer.RegisterHandle(InputControlType.Action1, null, delegate
            {
                if (selectedItem != null)
                    selectedItem.Click();
            });

            layer.RegisterHandle(InputControlType.Action2, null, delegate 
            {
                continueItem.Click();
            });

            layer.RegisterHandle(InputControlType.RightCommand, null, delegate 
            {
                continueItem.Click();
            });

            layer.RegisterAxis("Vertical", delegate 
            {
                if (selectedIndex == -1)
                    selectedIndex = 0;
                else
                    selectedIndex = (selectedIndex - 1 + itemList.Count) % itemList.Count;
                UpdateSelectedItem();
            }, delegate 
            {
                if (selectedIndex == -1)
                    selectedIndex = 0;
                else
                    selectedIndex = (selectedIndex + 1 + itemList.Count) % itemList.Count;
                UpdateSelectedItem();
            }, null);
        }

        private void OnDisable()
        {
            GameController.manager.disablePlayerMove = false;
            QA.keystrokeMan.PopTopKeystorkeLayer();
            Time.timeScale = originTimeScale;
        }

        /// <summary>
        /// Only the index changes; selectedItem keeps its value until the next UpdateSelectedItem.
        /// </summary>
        public void SetSelectedNull()
        {
            selectedIndex = -1;
        }

        private void Start()
        {
            continueItem.SetContent(delegate
            {
                GameController.manager.normalUIManager.HidePage(NormalUIType.GameSettingUI);
            });

            saveItem.SetContent(delegate
            {
                QA.normalUIMan.ShowPage(NormalUIType.SaveAndReadUI, new Dictionary<string, string>{{ "type", "Save" }});
            });

            readItem.SetContent(delegate
            {
                QA.normalUIMan.ShowPage(NormalUIType.SaveAndReadUI, new Dictionary<string, string>{{ "type", "Read" }});
            });

            detailItem.SetContent(delegate
            {
                GameController.manager.normalUIManager.ShowPage(NormalUIType.GameDetailSettingUI);
            });

            backItem.SetContent(delegate
            {
                GameController.manager.infoAlertUI.Show(I18NManager.instance.GetText("100002_common_420"),
                    delegate
                    {
                        // Coroutines, music and effects are stopped only when leaving a scene of
                        // type Game.
                        if (GameController.manager.curSceneType == SceneType.Game)
                        {
                            QA.coroutineMan.StopAllCoroutine();
                            SoundManager.instance.StopMusic();
                            SoundManager.instance.StopAllEffect();
                        }

                        GameController.manager.normalUIManager.HidePage(NormalUIType.GameSettingUI);
                        GameController.manager.normalUIManager.HidePage(NormalUIType.GameUI);
                        // The scene load starts from the loading UI's Show callback after a
                        // further 0.68 s delay, and the loading UI is hidden just before
                        // StartScene loads.
                        GameController.manager.sceneLoadingUI.Show(delegate 
                        {
							Util.DelayExecuteWithSecond(0.68f, delegate 
							{
								GameController.manager.sceneLoadingUI.Hide();
                                QA.sceneLoadMan.LoadScene("", "StartScene");
							});
                        }, 0.38f);
                    }
                );
            });
        }
    }
}
