/*
 * Flashes an Escape hint image when Escape is pressed in a game scene while the top keystroke
 * layer disables that key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KeyTipsUI : MonoBehaviour
{
    public Image escImage;

    /// <summary>
    /// Stops another press from restarting the hint until the fade-out has finished.
    /// </summary>
    private bool isShowingEscImage = false;

    private void Update()
    {
        if (GameController.manager.curSceneType != SceneType.Game)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (QA.keystrokeMan.keystorkeLayerStack.Peek().keyDisableHashSet.Contains(KeyCode.Escape))
            {
                if (!isShowingEscImage)
                {
                    isShowingEscImage = true;
                    escImage.gameObject.SetActiveFast(true);
                    escImage.DOFade(1, 0.38f);
                    // The fade-in takes 0.38 s, the image stays about 1 s, then fades out in 0.38
                    // s.
                    Util.DelayExecuteWithSecond(1.38f, () =>
                    {
                        escImage.DOFade(0, 0.38f).OnComplete(() =>
                        {
                            escImage.gameObject.SetActiveFast(false);
                            isShowingEscImage = false;
                        });
                    });
                }
            }
        }
    }
}
