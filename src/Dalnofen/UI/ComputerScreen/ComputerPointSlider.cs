/*
 * Progress indicator that lights its pointList items one at a time from the front while running,
 * holds through pauses set by SetRunningState, and stops once all are lit; enabling it restarts
 * from none.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Dalnofen.UI.ComputerScreen
{
    public class ComputerPointSlider : MonoBehaviour
    {
        public List<GameObject> pointList;
        bool isRunning = true;
        int pointCount;

        private void OnEnable()
        {
            pointCount = 0;
            SetPointState(pointCount);
            StartCoroutine(AddPoint());
        }

        IEnumerator AddPoint()
        {
            while (true)
            {
                yield return new WaitUntil(() => isRunning == true);
                // One item per 0.81 running seconds, so five items are all lit after about 4 s; a
                // pause during the wait skips that tick.
                yield return new WaitForSeconds(0.81f);
                if (!isRunning)
                {
                    continue;
                }
                pointCount++;
                SetPointState(pointCount);
                if (pointCount >= pointList.Count)
                {
                    break;
                }
            }
        }

        void SetPointState(int count)
        {
            for (int i = 0; i < pointList.Count; i++)
            {
                // Activates the first count items and hides the rest.
                pointList[i].SetActiveFast(i < count);
            }
        }

        public void SetRunningState(bool isRunning)
        {
            this.isRunning = isRunning;
        }
    }
}
