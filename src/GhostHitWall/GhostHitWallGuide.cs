/*
 * Loops two blinking displays while the object is enabled, each in its own coroutine started on
 * enable. The top display swaps a light and two children every 0.5 seconds. The bottom display
 * alternates its shadow children between two variants and flashes an error tip in the second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GhostHitWall
{
    public class GhostHitWallGuide : MonoBehaviour
    {
        public GameObject upLight;
        public GameObject upZCY;
        public GameObject downLight;
        public GameObject downShadows;
        public GameObject errTips;
        
        /// <summary>
        /// Both states start true and are flipped before first use, so each coroutine begins in its
        /// off state; the values carry over when the object is re-enabled.
        /// </summary>
        private bool upState = true;
        private bool downState = true;
        private float waitTime = 0.5f;
        private int index;
        private  void OnEnable()
        {
            StartCoroutine(ChangeTopState());
            StartCoroutine(ChangeBottomState());
        }

        private IEnumerator ChangeTopState()
        {
            bool blink = true;
            // blink never changes, so the loop runs until the coroutine is stopped, as happens
            // when the GameObject is deactivated.
            while (blink)
            {
                upState =!upState;
                upLight.SetActiveFast(upState);
                upZCY.transform.GetChild(0).gameObject.SetActiveFast(!upState);
                upZCY.transform.GetChild(1).gameObject.SetActiveFast(upState);
                
                yield return new WaitForSeconds(0.5f);
            }
        }
        private IEnumerator ChangeBottomState()
        {
            bool blink = true;
            while (blink)
            {
                downState = !downState;
                downLight.SetActiveFast(downState);
                errTips.SetActiveFast(downState);
                downShadows.SetActiveFast(downState);
                // Off phases last 0.5 seconds and the first on variant 1 second. The second
                // variant spends 0.4+0.2+0.2+0.2 = 1.0 second flashing the tip twice, then sets
                // waitTime 0 so the next off phase follows at once.
                waitTime = downState?1f:0.5f;

                if (downState)
                {
                    // index alternates the two variants on successive on phases.
                    if (index == 0)
                    {
                        downShadows.transform.GetChild(0).gameObject.SetActiveFast(downState);
                        downShadows.transform.GetChild(1).gameObject.SetActiveFast(!downState);
                        errTips.transform.GetChild(0).gameObject.SetActiveFast(!downState);
                        index++;
                    }
                    else
                    {
                        downShadows.transform.GetChild(0).gameObject.SetActiveFast(!downState);
                        downShadows.transform.GetChild(1).gameObject.SetActiveFast(downState);
                        index = 0;
                        yield return new WaitForSeconds(0.4f);
                        errTips.transform.GetChild(0).gameObject.SetActiveFast(downState);
                        yield return new WaitForSeconds(0.2f);
                        errTips.transform.GetChild(0).gameObject.SetActiveFast(!downState);
                        yield return new WaitForSeconds(0.2f);
                        errTips.transform.GetChild(0).gameObject.SetActiveFast(downState);
                        yield return new WaitForSeconds(0.2f);
                        errTips.transform.GetChild(0).gameObject.SetActiveFast(!downState);
                        waitTime = 0;
                    }
                }
                yield return new WaitForSeconds(waitTime);
            }
        }
    }
}
