/*
 * Turns the player's flashlight on and off through one shared instance.
 * GhostHitWallPuppetData.instance.canSpace gates it, so a new request is dropped until the
 * previous cycle ends. Switching on plays a sound, changes the player skin, shows the light after
 * 0.2 seconds and frees movement a second later. The light then goes off through
 * LightTwinkleIndex, which also undoes the shadows of every puppet that ChasePuppet added to
 * shadowList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace GhostHitWall
{
    public class FlashLight : MonoBehaviour
    {
        public static FlashLight instance;

        public List<ChasePuppet> shadowList;
        public GameObject flashLight;
        /// <summary>
        /// twinkleIndex is the number of flicker passes; awakeTime minus 1 gives the one-second
        /// timeout before the light turns off.
        /// </summary>
        private int twinkleIndex = 2;
        private int awakeTime = 2;
        private int twinkleTimer;
        public bool activeFlashlight;
        private bool flashLightState;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if(instance!= this)
            {
                Destroy(gameObject);
            }
        }

        public void SetFlashLightState(bool state,Util.NoneParamFunction callBack = null)
        {
            // canSpace stays false until LightTwinkleIndex reaches its end.
            if(!GhostHitWallPuppetData.instance.canSpace)return;
            GhostHitWallPuppetData.instance.canSpace = false;
            
            flashLightState = state;
            if(state)
            {
                SoundManager.instance.PlayEffect("Music/ChapterFour/404/Turn on the flashlight");
                activeFlashlight = true;
                GameController.manager.disablePlayerMove =true;
                PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.Flash);
                Util.DelayExecuteWithSecond(0.2f, ()=>
                {
                    flashLight.SetActiveFast(true);
                    Util.DelayExecuteWithSecond(1f, () =>
                    {
                        GameController.manager.disablePlayerMove = false;

                        // Two delayed actions race, one keyed on the player moving and one on a
                        // one-second timer. The first to run clears activeFlashlight so the other
                        // returns, and a move skips the flicker.
                        Util.DelayExecute(() =>
                        {
                            if(!activeFlashlight)return;
                            activeFlashlight = false;
                            StartCoroutine(LightTwinkleIndex(callBack,false));
                            
                        },() => PlayerControl.instance.IsMoving);
                        Util.DelayExecuteWithSecond(awakeTime-1, () =>
                        {
                            if(!activeFlashlight)return;
                            activeFlashlight = false;
                            StartCoroutine(LightTwinkleIndex(callBack));
                        });
                    });
                   
                });
               
                return;
            }
            StartCoroutine(LightTwinkleIndex(callBack));
        }

        private IEnumerator LightTwinkleIndex(Util.NoneParamFunction callBack,bool blink = true)
        {
            // As a do-while, the body runs at least once. With blink, each pass takes 0.4 seconds
            // and adds one to twinkleTimer, so twinkleIndex 2 gives two flickers; without blink
            // the counter is set to the limit and the loop ends after one pass.
            do 
            {
                if (blink)
                {
                    yield return new WaitForSeconds(0.2f);
                    flashLight.SetActiveFast(!flashLightState);
                    yield return new WaitForSeconds(0.2f);
                    flashLight.SetActiveFast(flashLightState);
                    twinkleTimer++;
                }
                else
                {
                    twinkleTimer = twinkleIndex;
                }
            } while (twinkleTimer < twinkleIndex);

            // Once the game has ended, this stops before resetting the counter or canSpace, so the
            // flashlight stays locked.
            if(GhostHitWallManager.instance.gameEnd)yield break;
            twinkleTimer = 0;
            callBack?.Invoke();
            GameController.manager.disablePlayerMove= false;
                
            SoundManager.instance.PlayEffect("Music/ChapterFour/404/Turn off the flashlight");
            
            // Each registered puppet has its shadow casting or shadow object turned off; the list
            // itself is not cleared here.
            for (int i = 0; i < shadowList.Count; i++)
            {
                if (shadowList[i].type == PuppetType.Puppet)
                {
                    shadowList[i].GetComponent<MeshRenderer>().shadowCastingMode = ShadowCastingMode.Off;
                }
                else
                {
                    shadowList[i].shadow.SetActiveFast(false);
                }
            }
            flashLight.SetActiveFast(false);
            yield return new WaitForSeconds(0.3f);
            PlayerControl.instance.playerAnimControl.ChangePlayerSkin(PlayerSkin.None);
            GhostHitWallPuppetData.instance.canSpace = true;
        }

        public void SetParent()
        {
            // Attaches the light to the player's skeleton object with a mirrored x scale and a
            // fixed local offset.
            transform.parent = PlayerControl.instance.playerAnimControl.runtimeSkeletonAnimation.gameObject.transform;
            transform.localScale = new Vector3(-1, 1, 1);
            transform.localPosition = new Vector3(-16.5f, 23.2f, 2.3f);
        }
    }
}
