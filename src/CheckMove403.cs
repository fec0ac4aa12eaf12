/*
 * Unless task 114031 is in the current task list, the first child of the object named ZDS is
 * activated 1.5 seconds after a delayed call tied to the player's IsMoving flag.
 */
using UnityEngine;

public class CheckMove403 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        //根据任务状态打开终极掌控侦察的东西
        if (!GameController.manager.envInfo.curTaskIdList.Contains(114031))
        {
            Util.DelayExecute(delegate
            {
                Util.DelayExecuteWithSecond(1.5f, delegate
                {
                    // GameObject.Find only returns active objects, so ZDS must be active when this
                    // runs.
                    GameObject.Find("ZDS").transform.GetChild(0).gameObject.SetActiveFast(true);
                });
            }, delegate
            {
                return PlayerControl.instance.IsMoving;
            });
        }
    }
}
