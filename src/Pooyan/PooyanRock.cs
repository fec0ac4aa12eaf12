/*
 * Moves a rock along the upper ledge as foxes gather behind it, then drops it. Each Move call adds
 * a fox. The first four calls only show more push foxes, calls five to seven step the rock and the
 * sibling PushFoxUp group through XRockPositions 1 to 3, and the seventh starts Drop. Drop tumbles
 * the rock to the chick's position, lets it fall to the lower Y, waits and calls Init. Init resets
 * the count, position and rotation and hides the foxes, so the cycle can repeat. Calls past seven
 * do nothing until Init.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Pooyan
{
    public class PooyanRock :MonoBehaviour
    {
        private RectTransform rectTrans;
        public RectTransform pushFoxTrans;
        private int foxCount;
        private Tweener tweener;
        private void Awake()
        {
            rectTrans = GetComponent<RectTransform>();
            // The fox group is found by name under the same parent and is moved in lockstep with
            // the rock.
            pushFoxTrans = transform.parent.Find("PushFoxUp").GetComponent<RectTransform>();
        }

        public void Init()
        {
            this.gameObject.SetActiveFast(true);
            pushFoxTrans.gameObject.SetActiveFast(true);
            foxCount = 0;
            this.rectTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[0], PooyanGameController.instance.YPositionUp);
            this.pushFoxTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[0], PooyanGameController.instance.YPositionUp);
            this.transform.localRotation = Quaternion.identity;
            //隐藏所有狐狸
            for (int i = pushFoxTrans.childCount - 1; i >= 0; i--)
            {
                pushFoxTrans.GetChild(i).gameObject.SetActiveFast(false);
            }
        }

        public void Hide()
        {
            this.gameObject.SetActiveFast(false);
            pushFoxTrans.gameObject.SetActiveFast(false);
        }

        public void Move()
        {
            foxCount++;
            // Counts above seven are ignored, so extra calls during the drop neither move the rock
            // nor restart Drop.
            if (foxCount > 7) return;
            if (foxCount == 7)
            {
                this.rectTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[3], PooyanGameController.instance.YPositionUp);
                this.pushFoxTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[3], PooyanGameController.instance.YPositionUp);
                StartCoroutine(Drop());
            }
            else
             if (foxCount == 6)
            {
                this.rectTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[2], PooyanGameController.instance.YPositionUp);
                this.pushFoxTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[2], PooyanGameController.instance.YPositionUp);
            }
             else
              if (foxCount == 5)
            {
                this.rectTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[1], PooyanGameController.instance.YPositionUp);
                this.pushFoxTrans.anchoredPosition = new Vector2(PooyanGameController.instance.XRockPositions[1], PooyanGameController.instance.YPositionUp);
            }

            // Activates the last foxCount children counting from the end. With foxCount 5 and 8
            // children, indices 7 down to 3 are enabled, and each restarts its push animation from
            // frame 0.
            for (int i = pushFoxTrans.childCount - 1; i >= pushFoxTrans.childCount - foxCount; i--)
            {
                pushFoxTrans.GetChild(i).gameObject.SetActiveFast(true);
                pushFoxTrans.GetChild(i).gameObject.GetComponent<Animator>().enabled = true;
                pushFoxTrans.GetChild(i).gameObject.GetComponent<Animator>().Play("FoxPushRockAnim", 0, 0f);
            }
        }

        IEnumerator Drop()
        {
            // Waits 2 s after the seventh push before the fox animators are disabled.
            yield return new WaitForSeconds(2f);
            //停掉动画
            for (int i = pushFoxTrans.childCount - 1; i >= 0; i--)
            {
                pushFoxTrans.GetChild(i).gameObject.GetComponent<Animator>().enabled = false;
            }
            //掉下
            float disX = PooyanGameController.instance.chickDefaultPosition.x;
            // The horizontal move, the descent to chick Y and a half turn share one duration of
            // distance over 100, so 200 units take 2 s. The Y move eases in, so the arc steepens.
            float distance = Mathf.Abs((this.transform.localPosition.x - disX));
            float distanceY = Mathf.Abs(PooyanGameController.instance.chickDefaultPosition.y - PooyanGameController.instance.YPositionDown);
            float moveSpeedX = 100;
            float dropSpeed = 300;
            tweener = this.transform.DOLocalMoveX(disX, distance / moveSpeedX).SetEase(Ease.Linear);
            this.transform.DOLocalMoveY(PooyanGameController.instance.chickDefaultPosition.y, distance / moveSpeedX).SetEase(Ease.InQuad);
            this.transform.DOLocalRotate(new Vector3(0, 0, -180), distance / moveSpeedX).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            // The fall to YPositionDown runs at 300 units per second with another half turn, so
            // 150 units take 0.5 s.
            tweener = this.transform.DOLocalMoveY(PooyanGameController.instance.YPositionDown, distanceY / dropSpeed).SetEase(Ease.Linear);
            this.transform.DOLocalRotate(new Vector3(0, 0, -360), distanceY / dropSpeed).SetEase(Ease.Linear);
            yield return tweener.WaitForCompletion();
            // After landing it waits 1 s, and Init puts the rock back at the start.
            yield return new WaitForSeconds(1f);
            Init();
        }

    }
}
