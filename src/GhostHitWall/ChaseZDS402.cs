/*
 * Runs the chaser that pursues the player on a NavMesh, kept as one instance through the static
 * field. Enabling it locks some input, plays its particle and run animation and sets speed 18.
 * Each frame it retargets the player's position and turns to face them. Contact with the player
 * only plays an attack with camera shake; GhostHitWallDie, called from the kill trigger, ends the
 * game and offers a reload of scene "402".
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Serialization;

namespace GhostHitWall
{
   
    public class ChaseZDS402 : MonoBehaviour
    {
       

        public static ChaseZDS402 instance;
        public NavMeshAgent navMeshAgent;
        public SkeletonAnimation skeletonAnimation;
        public ParticleSystem particle;
        public bool isCorrect;
        private void Awake()
        {
            // A second copy destroys its own GameObject, so the first one stays as instance.
            if (instance == null)
            {
                instance = this;
            }
            else if(instance!= this)
            {
                Destroy(gameObject);

            }
        }

        

        private void OnEnable()
        {
            // Input is changed only when the GameUI layer exists: Tab and the Action2 and Menu
            // buttons are disabled, and Escape is enabled.
            if (GameUI.instance.layer != null)
            {
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Escape, true);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action2, false);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Menu, false);
            }
            particle.Play();
            skeletonAnimation.SetAnimation("kbp-run",true);
            navMeshAgent.isStopped = false;
            navMeshAgent.speed = 18;
        }

        private void Update()
        {
            
            
            navMeshAgent.destination = PlayerControl.instance.gameObject.transform.position;
            LookAtPlayer();
        }

        private void OnTriggerEnter(Collider other)
        {
            // Contact is ignored once the exit has been clicked or the game has ended.
            if(GhostHitWallManager.instance.isExport||GhostHitWallManager.instance.gameEnd)return;

            if (other.gameObject == PlayerControl.instance.gameObject)
            {
                LookAtPlayer();
                // Checking for the run animation keeps a second contact from restarting the attack
                // while it plays; after 1.2 seconds the shake is cleared and running resumes.
                if (skeletonAnimation.AnimationName =="kbp-run")
                {
                    skeletonAnimation.SetAnimation("kbp-attack",false);
                    GameController.manager.cameraEffect.PlayAlwaysShake(0.005f, 0.005f, 10f);

                    
                    SoundManager.instance.PlayEffect("Music/4 ChapterFinal/Knife out of sheath");
                    Util.DelayExecuteWithSecond(1.2f, () =>
                    {
                        GameController.manager.cameraEffect.PlayAlwaysShake(0f, 0f, 0f);
                        skeletonAnimation.SetAnimation("kbp-run",true);
                    });
                }

            }
        }

        public void GhostHitWallDie()
        {
            navMeshAgent.isStopped = true;
            GameController.manager.disablePlayerMove = true;
            GhostHitWallManager.instance.gameEnd = true;
            // The chase stops and gameEnd is flagged at once; after 0.3 seconds the chaser is
            // hidden and the game over page is shown.
            Util.DelayExecuteWithSecond(0.3f, () =>
            {
                gameObject.SetActiveFast(false);
                GameController.manager.normalUIManager.ShowPage(NormalUIType.GameOverUI,
                    new Dictionary<string, string> {{"type", "GameOverUIFinal"}});
                GameController.manager.gameEndUI.SetContent(WaitForLoadScene);
            });
           
        }
        
        private void LookAtPlayer()
        {
            // Keeps the x scale's magnitude, making it positive when the chaser is at or left of
            // the player and negative otherwise.
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * (transform.position.x<=PlayerControl.instance.gameObject.transform.position.x?1:-1),transform.localScale.y,transform.localScale.z);
        }


        private async void WaitForLoadScene()
        {
            // Clears isCorrect, which GhostDoor reads to decide the achievement, before reloading.
            isCorrect = false;
            await QA.sceneLoadMan.WaitForLoadScene("", "402");
            SoundManager.instance.PlayMusic("Music/5 Background/The final chapter pursues silence12");
            SoundManager.instance.ChangeMusicVolume(1f, 1.5f);
            GameController.manager.gameEndUI.Hide();
        }

        public void Stop()
        {
            // Does nothing while the chaser is inactive.
            if (gameObject.activeSelf)
            {
                navMeshAgent.isStopped = true;
                particle.Play();
                skeletonAnimation.SetAnimation("kbp-idle",true);
            }
        }
    }
}
