/*
 * A maze manager variant that counts correct door passages and shows a narrative tip for each. A
 * door jump stops and later hides the chaser, then moves the player through ChangeDoor. A correct,
 * unvisited door shows the next tip dialog while input stays frozen; any other door sets
 * ChaseZDS402.isCorrect and lets the player move at once.
 */
using UnityEngine;

namespace GhostHitWall
{
    public class GhostHitWallZDSManager : GhostHitWallManager
    {
        public  GhostDoor startDoor;
        public int enterCount;
        public int sum;
        

        public override  void OnEnable()
        {
            base.OnEnable();
            
            GameController.manager.disablePlayerMove = false;
            for (int i = 0; i < ghostDoorList.Count; i++)
            {
                ghostDoorList[i].HideTip();
            }
            // After one second the start door shows both of its tips.
            Util.DelayExecuteWithSecond(1.0f, () =>
            {
                startDoor.ShowTip(2);
            });
        }

        public override async void JumpDoorCallBack()
        {
            // Setting isDoor false blocks ZDSTrigger spawns during the change, and clearing
            // triggerObj lets any trigger, even the last one, fire again.
            ChaseZDS402.instance.Stop();
            base.JumpDoorCallBack();
            isDoor = false;
            triggerObj = null;
            // This is computed before hasEntered is set below, so a door and its target count as
            // correct only on the first pass.
            bool enterRightDoor  = selectedDoor.isCorrectDoor&&!selectedDoor.hasEntered;
            // The async lambda runs as a void delegate: ChangeDoor continues with the teleport
            // once the lambda reaches its first await, and the rest finishes later. Passing
            // !enterRightDoor makes ChangeDoor re-enable movement only for a wrong door.
            ChangeDoor(async () =>
                {
                    // One second in, the chaser's particle plays at its position and the chaser is
                    // deactivated.
                    Util.DelayExecuteWithSecond(1f,
                        () =>
                        {
                            ChaseZDS402.instance.particle.gameObject.SetActiveFast(true);
                            ChaseZDS402.instance.particle.Play();
                            
                            
                            ChaseZDS402.instance.gameObject.SetActiveFast(false);
                        });
                    // A GhostDoor whose isDoor was set by a click never takes this branch.
                    if (enterRightDoor&&!selectedDoor.isDoor)
                    {
                        

                        for (int i = 0; i < ghostDoorList.Count; i++)
                        {
                            ghostDoorList[i].HideTip();
                        }

                        Debug.LogError(selectedDoor.transform.name);
                        // Shows a random tip on the target door's tipDoor; for entries 1 and 2,
                        // ShowTip(2) below shows both tips.
                        selectedDoor.targetDoor.tipDoor.ShowTip();
                        selectedDoor.hasEntered = true;
                        selectedDoor.targetDoor.hasEntered = true;
                        await GameController.manager.sceneLoadingUI.AsyncShow();
                        enterCount++;
                        // enterCount picks one text pair per entry from 1 to 9, and entry 10 and
                        // above show no dialog. For example, the third correct door shows the pair
                        // keyed 100004_common_243 and 100005_common_13.
                        switch (enterCount)
                        {
                            case 1:
                                selectedDoor.targetDoor.tipDoor.ShowTip(2);
                                
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_241"),
                                    I18NManager.instance.GetText("100005_common_11"));
                                break;
                            case 2:
                                selectedDoor.targetDoor.tipDoor.ShowTip(2);
                                
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_242"),
                                    I18NManager.instance.GetText("100005_common_12"));
                                break;
                            case 3:
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_243"),
                                    I18NManager.instance.GetText("100005_common_13"));
                                break;
                            case 4:
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_244"),
                                    I18NManager.instance.GetText("100005_common_14"));
                                break;
                            case 5:
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_245"),
                                    I18NManager.instance.GetText("100005_common_15"));
                                break;
                            case 6:
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_246"),
                                    I18NManager.instance.GetText("100003_common_110"));
                                break;
                            case 7:
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_247"),
                                    I18NManager.instance.GetText("100005_common_16"));
                                break;
                            case 8:
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_248"),
                                    I18NManager.instance.GetText("100005_common_17"));
                                break;
                            case 9:
                                await GameController.manager.lieTipUI.AsyncShow(
                                    I18NManager.instance.GetText("100004_common_249"),
                                    I18NManager.instance.GetText("100005_common_18"));
                                break;
                            case 10:
                                break;
                        }

                        // The loading screen is hidden with time 0, and movement returns only
                        // after the awaited dialog completes.
                        await GameController.manager.sceneLoadingUI.AsyncHide(time:0);
                        GameController.manager.disablePlayerMove = false;
                    }
                    else
                    {
                        // Setting isCorrect here keeps GhostDoor from unlocking its achievement
                        // until WaitForLoadScene clears it.
                        GameController.manager.sceneLoadingUI.Hide(null, -1f,0);
                        ChaseZDS402.instance.isCorrect = true;
                    }

                    // Runs in both branches, allowing chaser spawns again and showing the skip
                    // button.
                    isDoor = true;
                    if(SkipCanvas)
                        SkipCanvas.ShowButton();
                }, null, !enterRightDoor);
        }
    }
}
