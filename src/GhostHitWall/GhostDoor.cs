/*
 * A clickable maze door. Clicking the object with id 800552 records it as the manager's selected
 * door and runs the manager's door jump. Any other click sets isDoor, may unlock an achievement,
 * shows the loading screen that loads scene "412" and also runs the door jump. ShowTip and HideTip
 * toggle the door's hint objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace GhostHitWall
{
    public class GhostDoor : ClickableObject
    {
       

        public GhostDoor targetDoor;
        public GhostDoor tipDoor;
        public GameObject birthPlace;
        public GameObject cameraPlace;
        public bool isCorrectDoor;
        public bool hasEntered;
        public List<GameObject> tipObjList;
        public bool isDoor;
        public override void PointerClickDetailOperation()
        {
            if (id == 800552)
            {
                GhostHitWallManager.instance.selectedDoor = this;
                GhostHitWallManager.instance.JumpDoorCallBack();
                return;
            }
            
            

            isDoor = true;
            // The achievement unlocks only while ChaseZDS402's isCorrect is false; the manager
            // sets it true on a wrong or repeated door.
            if (!ChaseZDS402.instance.isCorrect)
            {
                Debug.LogError("达成成就");
                GameController.manager.steamAchi.UnlockAchievements("Easy Peasy");
            }
            else
            {
                Debug.LogError("未达成成就");
            }
            GameController.manager.sceneLoadingUI.Show(
                delegate { QA.sceneLoadMan.LoadScene("", "412"); }
            );
            GhostHitWallManager.instance.JumpDoorCallBack();
        }

        public void ShowTip(int selectId = -1)
        {

            // Needs at least two tip objects. With -1, Random.Range(0,3) picks 0, 1 or 2: 0 shows
            // the first tip, 1 the second and 2 both. Any other id shows nothing, and tips already
            // shown stay shown.
            if (tipObjList.Count >=2)
            {
                int selectIndex = selectId == -1? UnityEngine.Random.Range(0,3):selectId;
                switch (selectIndex)
                {
                    case 0:
                        tipObjList[0].SetActiveFast(true);
                        break;
                    case 1:
                        tipObjList[1].SetActiveFast(true);
                        break;
                    case 2:
                        tipObjList[0].SetActiveFast(true);
                        tipObjList[1].SetActiveFast(true);
                        break;
                }
            }
        }

        public void HideTip()
        {
            for (int i = 0; i < tipObjList.Count; i++)
            {
                tipObjList[i].SetActiveFast(false);
            }
        }
    }
}
