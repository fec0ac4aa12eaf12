/*
 * Extends GhostHitWallManager for the puppet level. On enable it sets the scene's vignette to full
 * intensity, then waits for GameUI's layer before binding Space to the flashlight. While the
 * flashlight is lit the vignette is 0.5, and the flashlight's callback restores it to 1. If tasks
 * 10408 and 10402 are both held, the guide counts as done: the flashlight image hides, puppets are
 * shown and movement is allowed. After a door jump with the guide done, each listed puppet gets
 * SetNavMeshState(true) before ChangeDoor and SetNavMeshState(false) in its callback.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;

namespace GhostHitWall
{
    public class GhostHitWallPuppetManager : GhostHitWallManager
    {
        public List<ChasePuppet> puppetList;
        public override void OnEnable()
        {
            base.OnEnable();
            // The profile is looked up under PostProcess/ by the active scene's name. If no
            // resource matches, every vignette change below is skipped.
            PostProcessProfile profile = QA.resourceMan.GetResource<PostProcessProfile>("PostProcess/" +
                                                                     SceneManager.GetActiveScene().name);
            if (profile != null)
            {
                Vignette vignette = profile.GetSetting<Vignette>();
                if (vignette != null)
                {
                    vignette.intensity.value = 1f;
                }
            }

            // The second delegate is the wait condition: setup runs only once
            // GameUI.instance.layer is non-null, so there is a layer to register the key on.
            Util.DelayExecuteByMono(this, () =>
            {
                if (QA.taskMan.HasTaskId(10408) && QA.taskMan.HasTaskId(10402))
                {
                    GameObject.Find("FlashlightImg").SetActiveFast(false);
                    // Each child of PuppetParent holds its puppet as its own first child;
                    // activating those makes the puppets visible.
                    for (int i = 0; i < GameObject.Find("PuppetParent").transform.childCount; i++)
                    {
                        GameObject.Find("PuppetParent").transform.GetChild(i).GetChild(0).gameObject
                            .SetActiveFast(true);
                    }

                    FlashLight.instance.SetParent();
                    GhostHitWallPuppetData.instance.canMove = true;
                    GhostHitWallPuppetData.instance.finishGuide = true;
                }

                GameUI.instance.layer.RegisterKey(KeyCode.Space, () =>
                {
                    // Space is ignored while the game has ended, while a scene is loading, or
                    // while puppets may not move yet.
                    if (gameEnd || GameController.manager.sceneLoadingUI.isInLoading ||
                        GhostHitWallPuppetData.instance.canMove == false)
                    {
                        return;
                    }

                    if (profile != null)
                    {
                        Vignette vignette = profile.GetSetting<Vignette>();
                        if (vignette != null)
                        {
                            vignette.intensity.value = 0.5f;
                        }
                    }

                    FlashLight.instance.SetFlashLightState(true, () =>
                    {
                        if (profile != null)
                        {
                            Vignette vignette = profile.GetSetting<Vignette>();
                            if (vignette != null)
                            {
                                vignette.intensity.value = 1f;
                            }
                        }
                    });

                    // puppetList is filled here from PuppetParent's children, so JumpDoorCallBack
                    // reaches puppets only after Space has been pressed at least once.
                    for (int i = 0; i < GameObject.Find("PuppetParent").transform.childCount; i++)
                    {
                        puppetList.Add(GameObject.Find("PuppetParent").transform.GetChild(i).GetChild(0).gameObject
                            .GetComponent<ChasePuppet>());
                    }
                });
            }, () => GameUI.instance.layer != null);
        }
        
        public override void OnDisable()
        {
            base.OnDisable();
            GameUI.instance.layer.UnRegisterKey(KeyCode.Space);
        }

        public override void JumpDoorCallBack()
        {
            base.JumpDoorCallBack();
            // Before the guide is finished, the jump just gives movement back to the player; the
            // puppets are not touched.
            if (GhostHitWallPuppetData.instance.finishGuide == false)
            {
                GameController.manager.disablePlayerMove = false;
            }
            else
            {
                for (int i = 0; i < puppetList.Count; i++)
                {
                    puppetList[i].SetNavMeshState(true);
                }

                ChangeDoor(null, ()=>
                {
                    for (int i = 0; i < puppetList.Count; i++)
                    {
                        puppetList[i].SetNavMeshState(false);
                    }
                }, true);
            }
        }
    }
}
