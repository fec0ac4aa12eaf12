/*
 * A chaser that, after StartRun, steers its NavMeshAgent toward the player. Touching the player
 * ends the game unless ExportDoor401 has set isExport: the agent stops, input locks and an attack
 * animation plays. 0.5 s later the chaser hides and the game-over page opens; its action removes
 * task 11401 and reloads scene 401.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;

namespace Scene.Game._401
{
    public class ChaseZDS401 : MonoBehaviour
    {
        public static ChaseZDS401 instance;
        public NavMeshAgent navMeshAgent;
        public SkeletonAnimation skeletonAnimation;
        bool canMove = false;
        public bool isExport = false;
        public bool gameEnd = false;

        /// <summary>
        /// Keeps one instance: any later copy destroys its own GameObject.
        /// </summary>
        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }
        }

        public void StartRun()
        {
            canMove = true;
            skeletonAnimation.SetAnimation("kbp-walk", true);
        }

        void Update()
        {
            if (canMove)
            {
                // The destination is refreshed every frame, so the agent follows the player's
                // current position rather than a fixed point.
                navMeshAgent.destination = PlayerControl.instance.gameObject.transform.position;
            }
        }

        private void OnTriggerEnter(Collider other)
        {
            if (isExport)
            {
                return;
            }
            if (other.gameObject == PlayerControl.instance.gameObject)
            {
                navMeshAgent.isStopped = true;
                GameController.manager.disablePlayerMove = true;
                gameEnd = true;
                skeletonAnimation.SetAnimation("kbp-attack", false);
                Util.DelayExecuteWithSecond(0.5f, () =>
                {
                    gameObject.SetActiveFast(false);
                    GameController.manager.gameEndUI.SetContent(() =>
                    {
                        gameObject.SetActiveFast(false);
                        GameController.manager.gameEndUI.Hide();
                        QA.taskMan.RemoveTask(11401);
                        QA.sceneLoadMan.WaitForLoadScene("", "401");
                    });
                    GameController.manager.normalUIManager.ShowPage(NormalUIType.GameOverUI,
                           new Dictionary<string, string>() { { "type", "GameOverUIFinal" } });
                    // Movement is given back as soon as the game-over page is shown, before its
                    // action runs.
                    GameController.manager.disablePlayerMove = false;
                });

            }
        }
    }
}
