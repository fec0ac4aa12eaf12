/*
 * Drives a puppet that patrols back and forth between two points on a NavMesh and reacts to two
 * colliders. Update runs only while GhostHitWallPuppetData.instance.canMove is set, and the puppet
 * idles about two seconds at each end. Touching the player ends the game through the loading
 * screen and a death body. Being hit by the flashlight's collider freezes the player, swings the
 * scene light and shows the puppet's shadow, then registers the puppet with FlashLight so the
 * shadow is undone when the light goes off.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Rendering;

namespace GhostHitWall
{
    public class ChasePuppet : MonoBehaviour
    {
        public GameObject[] placeList;
        public GameObject shadow;
        

        public PuppetType type;
        public NavMeshAgent navMeshAgent;
        public SkeletonAnimation skeletonAnimation;
        private GameObject sceneLight;
        private GameObject spotLight;
        private int directionIndex;

        private void Start()
        {
            // The flashlight's first child is the collider compared in OnTriggerEnter, and the
            // directional light is the one that trigger re-aims.
            spotLight = GameObject.Find("FlashLight").transform.GetChild(0).gameObject;
            sceneLight = GameObject.Find("Directional Light").gameObject;
            shadow.GetComponent<SkeletonAnimation>().SetAnimation("kbp-idle",true);
        }

        /// <summary>
        /// Starts at 2 so the first arrival switches at once: 2 passes the &gt;=2 test,
        /// directionIndex flips and curTime resets to 0. Later arrivals idle until deltaTime adds
        /// up to 2 seconds.
        /// </summary>
        private float curTime= 2;
        private void Update()
        {
            if(!GhostHitWallPuppetData.instance.canMove) return;
                
            // A remaining distance under 0.001 counts as arrived; while waiting, the early return
            // keeps the destination from being set again.
            if (Mathf.Abs(navMeshAgent.remainingDistance) <0.001f)
            {
                skeletonAnimation.SetAnimation("idle",true);
                shadow.GetComponent<SkeletonAnimation>().SetAnimation("kbp-idle",true);
                curTime+= Time.deltaTime;
                if (curTime>=2)
                {
                    skeletonAnimation.SetAnimation("zhuizhu",true);
                    shadow.GetComponent<SkeletonAnimation>().SetAnimation("kbp-idle",true);
                    // Alternates between entries 0 and 1, so placeList needs at least two points.
                    directionIndex = directionIndex == 0 ? 1 : 0;
                    curTime = 0;
                }
                else
                {
                    return;
                }
                
            }

            navMeshAgent.destination = placeList[directionIndex].transform.position;
            LookAtPlayer(placeList[directionIndex].transform.position.x);
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject == PlayerControl.instance.gameObject)
            {
                switch (type)
                {
                    case PuppetType.Puppet:
                        GhostHitWallPuppetData.instance.canMove = false;
                        navMeshAgent.isStopped = true;
                        GameController.manager.disablePlayerMove = true;
                        GhostHitWallManager.instance.gameEnd = true;
                        // The steps run in order: stop puppet and player, flag gameEnd, swap the
                        // puppet's mesh for its shadow object inside the show callback, then stage
                        // the death scene in the hide callback.
                        GameController.manager.sceneLoadingUI.Show(()=>
                        {
                            LookAtPlayer(PlayerControl.instance.gameObject.transform.position.x);
                            gameObject.GetComponent<MeshRenderer>().enabled = false;
                            shadow.SetActiveFast(true);
                            shadow.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
                            GameController.manager.sceneLoadingUI.Hide(()=>
                            {
                                GameObject dieBody = GameObject.Find("DieBody").transform.GetChild(0).gameObject;
                                Transform animTransform = PlayerControl.instance.playerAnimControl
                                    .runtimeSkeletonAnimation.gameObject.transform;
                                // The death body takes the player's position and the scale of the
                                // player's skeleton object, so it faces the same way.
                                dieBody.transform.position = PlayerControl.instance.transform.position;
                                dieBody.transform.localScale =
                                    new Vector3(animTransform.localScale.x, animTransform.localScale.y,
                                        animTransform.localScale.z);
                                dieBody.SetActiveFast(true);
                                // Track 0 starts 3 seconds into its animation rather than at the
                                // beginning.
                                dieBody.GetComponent<SkeletonAnimation>().AnimationState.GetCurrent(0).AnimationStart =
                                    3.0f;
                                PlayerControl.instance.gameObject.SetActiveFast(false);
                                GameController.manager.normalUIManager.ShowPage(NormalUIType.GameOverUI,
                                    new Dictionary<string, string> {{"type", "GameOverUIFinal"}});
                                // WaitForLoadScene is handed to the game end UI as its callback.
                                GameController.manager.gameEndUI.SetContent(WaitForLoadScene);
                            });
                        });
                        break;
                }
            }
            else if (other.gameObject == spotLight)
            {
                GameController.manager.disablePlayerMove =true;
                PlayerControl.instance.navMeshAgent.isStopped = true;
                PlayerControl.instance.SetAnimation("idle",true);
                
                // One of two fixed light rotations is chosen by which side of the puppet the
                // flashlight collider is on.
                if (other.gameObject.transform.position.x > transform.position.x)
                {
                    sceneLight.transform.eulerAngles = new Vector3(9.4f, -57.2f, 95.5f);
                }
                else
                {
                    sceneLight.transform.eulerAngles = new Vector3(3.25f, 57.2f, 49.9f);
                }
                if (type == PuppetType.Puppet)
                {
                    gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.On;
                   
                }
                else
                {
                    shadow.SetActiveFast(true);
                }
                // The puppet is added on every entry, so one lit twice is listed twice;
                // LightTwinkleIndex undoes each listed entry when the light goes off.
                FlashLight.instance.shadowList.Add(this);
            }
        }

        /// <summary>
        /// Mirrors by x scale with a fixed magnitude of 1.4: negative when the target x is left of
        /// the puppet, positive otherwise.
        /// </summary>
        private void LookAtPlayer(float targetPosX)
        {
            transform.localScale = new Vector3(targetPosX<transform.position.x?-1.4f:1.4f,
                transform.localScale.y,transform.localScale.z);
        }
        
        /// <summary>
        /// Awaits the scene load for "404", then hides the game end UI and lets the player move
        /// again.
        /// </summary>
        private async void WaitForLoadScene()
        {
            
            await QA.sceneLoadMan.WaitForLoadScene("", "404");
            GameController.manager.gameEndUI.Hide();
            GameController.manager.disablePlayerMove =false;
        }


        /// <summary>
        /// Passing true stops the agent; passing false resumes it and also turns shadow casting
        /// off.
        /// </summary>
        public void SetNavMeshState(bool state)
        {
            navMeshAgent.isStopped = state;
            if(!state)
                gameObject.GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
        }
    }
}
