/*
 * A scripted walk that the player must avoid touching. On enable it disables Tab, Escape and the
 * Back and Options pad buttons, then tweens along a 5 s linear path to ZDSTargerPos. If the player
 * touches it first, the tween is killed, an attack plays and after 0.8 s the game-over page opens.
 * That page's action reloads scene 403 and removes tasks 11401 and 114011. If the walk completes
 * instead, the camera pans, dialog 500643 plays, and the character turns and walks toward ExitPos
 * before being hidden.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Scene.Game._403
{
    public class ChaseZDS403 : MonoBehaviour
    {
        NavMeshAgent navMeshAgent;
        Spine.Unity.SkeletonAnimation animation;
        Vector3 targetPos;
        Tweener moveZDS;
        bool walkCompleted;

        private void Awake()
        {
            targetPos = GameObject.Find("ZDSTargerPos").transform.position;
            animation = gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
        }

        private void OnEnable()
        {
            if (GameUI.instance.layer != null)
            {
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, false);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Back, false);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Options, false);
            }
            // Reset on every enable, so the trigger can end the game again until the new walk
            // finishes.
            walkCompleted = false;
            animation.SetAnimation("kbp-walk", true);
            // CompleteMove is appended to onComplete after the empty OnComplete delegate, so it
            // runs when the 5 s move ends.
            moveZDS = transform.DOLocalMove(targetPos, 5f).SetEase(Ease.Linear).OnComplete(() => { });
            moveZDS.onComplete += CompleteMove;
        }

        void CompleteMove()
        {
            walkCompleted = true;
            SoundManager.instance.PlayEffect("Music/ChapterFour/403/collapse");
            animation.SetAnimation("kbp-idle", true);
            // Camera control is disabled so the 1.5 s pan to CameraTargetPos is not overridden; it
            // is enabled again 4 s after the dialog closes.
            CameraManager.instance.cameraControl.enabled = false;
            CameraManager.instance.cameraControl.transform.DOLocalMove(GameObject.Find("CameraTargetPos").transform.position, 1.5f);
            Util.DelayExecuteWithSecond(1.5f, () =>
            {
                QA.dialogUI.ShowDialog(500643, () =>
                {
                    // The negative x scale mirrors the skeleton to face the other way. The object
                    // is hidden after 4 s, well before the 11.3 s move would end.
                    transform.localScale = new Vector3(-0.42f, 0.42f, 0.42f);
                    animation.SetAnimation("kbp-walk", true);
                    transform.DOMove(GameObject.Find("ExitPos").transform.position, 11.3f);
                    Util.DelayExecuteWithSecond(4f, () =>
                    {
                        CameraManager.instance.cameraControl.enabled = true;
                        GameController.manager.disablePlayerMove = false;
                        gameObject.SetActiveFast(false);
                    });
                });
            });
        }

        private void OnTriggerEnter(Collider other)
        {
            // Once walkCompleted is set, contact no longer ends the game. DOKill stops every tween
            // on this transform, including moveZDS.
            if (!walkCompleted && other.gameObject == PlayerControl.instance.gameObject)
            {
                GameController.manager.disablePlayerMove = true;
                transform.DOKill();
                animation.SetAnimation("kbp-attack", false);
                Util.DelayExecuteWithSecond(0.8f, () =>
                {
                    GameController.manager.gameEndUI.SetContent(() =>
                    {
                        GameController.manager.gameEndUI.Hide();
                        QA.sceneLoadMan.LoadScene("", "403");
                        QA.taskMan.RemoveTask(11401);
                        QA.taskMan.RemoveTask(114011);
                        GameController.manager.disablePlayerMove = false;
                    });
                    QA.normalUIMan.ShowPage(NormalUIType.GameOverUI,
                        new Dictionary<string, string>() { { "type", "GameOverUIFinal" } });
                });
            }
        }
    }
}
