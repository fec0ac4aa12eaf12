/*
 * Opens or closes the two door halves of room 201 by setting fixed local rotations. The
 * NavMeshObstacle is off while the doors are open and on while they are closed. Finishing task
 * 10603 or 10702 opens the doors through the message hub. OnEnable applies the saved state.
 */
using UnityEngine;
using UnityEngine.AI;

/*
    2帧场景，4频空间
    201房间的门的开关
*/
public class Door201 : MonoBehaviour
{
    // 201门的左右门及导航障碍
    public GameObject leftDoorObj;
    public GameObject rightDoorObj;
    public NavMeshObstacle navMeshObstacle;
    private TinyMessenger.TinyMessageSubscriptionToken token;
    
    private void Start()
    {
         token = QA.msgHub.Subscribe<FinishTaskMessage>((FinishTaskMessage m) =>
         {
             int id = m.id;
             if (id == 10603 || id == 10702)
             {
                 // 打开门方法
                 Open();
             }
         });
    }

    private void OnEnable()
    {
        if (GameController.manager.envInfo.curSection == 200011)
        {
            // In section 200011 without task 10603, neither Open nor Close runs, so the door keeps
            // its current rotation.
            if (GameController.manager.envInfo.curTaskIdList.Contains(10603))
            {
                Open();
            }
        }
        else if (QA.taskMan.HasTaskId(10702))
        {
            Open();
        }
        else
        {
            Close();
        }
    }

    public void Open()
    {
        // 打开门的左门
        leftDoorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        // 打开门的右门
        rightDoorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
        
        navMeshObstacle.enabled = false;
    }

    // 关闭
        private void Close()
        {
            // 关闭门的左门
            leftDoorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, -95.4f, 0f));
            // 关闭门的右门
            rightDoorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 99.65f, 0f));
            
            navMeshObstacle.enabled = true;
        }
    

    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
