/*
 * Waits for task 300255 to finish. It then shows obj and the player at the player's current
 * position, and after two nested delays shows the story UI with dialog 500133, hiding the story UI
 * when the dialog closes. The subscription is made in Awake and released in OnDestroy.
 */
using TinyMessenger;
using UnityEngine;

public class ZCHSprite : MonoBehaviour
{
    public GameObject obj;

    private TinyMessageSubscriptionToken token;

    private void Awake()
    {
        token = QA.msgHub.Subscribe((FinishTaskMessage m) =>
        {
            var taskId = m.id;

            switch (taskId)
            {
                case 300255:

                    obj.SetActiveFast(true);
                    PlayerControl.instance.Show(PlayerControl.instance.transform.position, 1f);

                    // The nested 3 s and 2 s delays make a 5 s wait in total.
                    Util.DelayExecuteWithSecondsRealtime(3f, () =>
                    {
                        Util.DelayExecuteWithSecondsRealtime(2f, () =>
                        {
                            GameController.manager.storyUI.Show();

                            QA.dialogUI.ShowDialog(500133, () =>
                            {
                                GameController.manager.storyUI.Hide();
                            });
                        });
                    });
                
                break;
            }
        });
    }

    void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    } 
}
