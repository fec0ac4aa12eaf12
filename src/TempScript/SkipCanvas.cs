/*
 * Offers a skip button for a scripted sequence chosen by skipType. Start moves the canvas into
 * screen-space-camera mode on the scene object named UICamera and binds the button to Skip, which
 * pauses time while a confirmation alert is open. Confirming restores time, hides the button and
 * runs the skip for that type; cancelling only restores time.
 */
using UnityEngine;
using UnityEngine.UI;
using GhostHitWall;

namespace TempScript
{
    public class SkipCanvas : MonoBehaviour
    {
        public enum SkipType
        {
            Lightning,
            Chase,
            ToiletGame,
            Steal,
            ZDSQTE,
            Maze,
        }

        public Button button;
        public SkipType skipType;
        public Canvas canvas;

        void Start()
        {
            Camera UICamera = GameObject.Find("UICamera").GetComponent<Camera>();
            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.planeDistance = 1;
            canvas.worldCamera = UICamera;
            button.onClick.AddListener(Skip);
        }

        public void HideButton()
        {
            button.gameObject.SetActiveFast(false);
        }

        public void ShowButton()
        {
            button.gameObject.SetActiveFast(true);
        }

        private void Skip()
        {
            string titleString = GameController.manager.GetSkipTitleString();
            // The current time scale is captured so both alert callbacks restore it instead of
            // assuming 1.
            float timeScale = Time.timeScale;
            Time.timeScale = 0;
            GameController.manager.infoAlertUI.Show(titleString, 
                delegate
                {
                    Time.timeScale = timeScale;
                    HideButton();
                    Debug.Log("skipType:" + skipType);

                    // Each case completes its sequence in its own way. It either adds task ids and
                    // fires an event id, calls Success or Skip on an object found by name, or
                    // loads a scene.
                    switch (skipType)
                    {
                        case SkipType.Lightning:
                            GameController.manager.eventTriggerController.HandleEventWithId("F22");
                            break;

                        case SkipType.Chase:
                            QA.taskMan.AddTaskId(10010);
                            QA.taskMan.AddTaskId(10011);
                            GameController.manager.eventTriggerController.HandleEventWithId("A16");
                            break;
                        case SkipType.Steal:
                            QA.taskMan.AddTaskId(10531);
                            QA.taskMan.AddTaskId(10532);
							QA.taskMan.AddTaskId(10533);
							GameController.manager.eventTriggerController.HandleEventWithId("F49");
                            break;

                        case SkipType.ToiletGame:
                            // GameObject.Find returns only active objects, so the named controller
                            // must be active when the skip is confirmed.
                            ToiletGameController toiletGameController = GameObject.Find("ToiletGameController").GetComponent<ToiletGameController>();
                            toiletGameController.Success();
                            break;

                        case SkipType.ZDSQTE:
                            ZDSQTE zdsQTE = GameObject.Find("ZdsQTE").transform.GetChild(0).GetComponent<ZDSQTE>();
                            zdsQTE.Skip();
                            break;

                        case SkipType.Maze:
                            // The achievement is unlocked when isCorrect is false; in both
                            // branches the scene named 412 is then loaded behind the loading UI.
                            if(!ChaseZDS402.instance.isCorrect)
                            {
                                Debug.LogError("达成成就");
                                GameController.manager.steamAchi.UnlockAchievements("Easy Peasy");
                            }
                            else
                            {
                                Debug.LogError("未达成成就");
                            }
                            
                            GameController.manager.sceneLoadingUI.Show(delegate 
                            {
                                QA.sceneLoadMan.LoadScene("", "412");
                            });
                            // Called straight after Show is requested, not from inside the loading
                            // callback.
                            GhostHitWallManager.instance.JumpDoorCallBack();
                            break;
                        default:
                            break;
                    }
                },

                delegate 
                {
                    Time.timeScale = timeScale;
                }
            );
        }   
    }
}
