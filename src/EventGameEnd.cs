/*
 * When the player enters, locks movement and shows dialogId; after the camera effect it removes
 * taskId and every later task and loads toSceneName from fromRoomStr.
 */
using UnityEngine;

public class EventGameEnd : MonoBehaviour
{
    public int taskId;
    public string fromRoomStr;
    public string toSceneName;
    public int dialogId;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PrimaryPlayer"))
        {
            GameController.manager.disablePlayerMove = true;
            QA.dialogUI.ShowDialog(dialogId, () =>
            {
                GameController.manager.cameraEffect.PlayCameraEffect(RalnoVik.CameraEffectType.BACKDATE, RalnoVik.CameraType.BOTH, () =>
                {
                    QA.taskMan.RemoveTaskFromId(taskId, true);
                    QA.sceneLoadMan.LoadScene(fromRoomStr, toSceneName, -1, false);
                    // Movement is unlocked only after the effect completes and the load has been
                    // requested.
                    GameController.manager.disablePlayerMove = false;
                });
            });
        }
    }
}
