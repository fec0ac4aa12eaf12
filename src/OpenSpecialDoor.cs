/*
 * A clickable door. When its feedback is a scene change, it either uses up the required tool and
 * plays an opening sequence before loading the target scene, or loads that scene directly.
 * canOpenDoor blocks repeat clicks and is reset only on the non-scene path. On enable in section
 * 200012, the door's rotation follows the stored "iconDoor" flag.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine;
using Spine.Unity;

public class OpenSpecialDoor : ClickableObject
{
    public int toolId;
    public GameObject specialDoorObj;

    private bool canOpenDoor;
    private CommonMidMsgInfo<bool> iconDoorMidMsgInfo;

    private void OnEnable()
    {
        canOpenDoor = true;
        iconDoorMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("iconDoor");
        // Shows the door open (95.74° about z, the same angle the tween reaches) or shut,
        // according to the flag.
        if (GameController.manager.envInfo.curSection == 200012 && specialDoorObj != null)
        {
            if (iconDoorMidMsgInfo.key)
            {
                specialDoorObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 95.74f));
            }
            else
            {
                specialDoorObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
    }

    public override void PointerClickDetailOperation()
    {
        if (!canOpenDoor)
        {
            return;
        }
        // Cleared before branching. It stays false on the scene paths, and also when the feedback
        // is SCENE with no tool and an empty extra, so later clicks do nothing.
        canOpenDoor = false;
        ArticleFeedbackInfo feedbackInfo = QA.articleMan.GetCurFeedback(BaseInfo);
        // Captured before Hide so the skeleton appears where the player stood.
        Vector3 pos = PlayerControl.instance.transform.position;
        if (QA.articleMan.GetCurFeedback(BaseInfo).type == ArticleFeedbackType.SCENE)
        {
            if (DataUtil.HasTool(toolId))
            {
                // Records the use with the tool's article base id before the tool is removed.
                GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolId].articleBaseId);
                DataUtil.RemoveTool(toolId);
                SkeletonAnimation openSpecialDoorSkeleton = Util.Find<SkeletonAnimation>("ZcyOpenSpecialDoor");
                // Everything below runs as the callback given to Hide.
                PlayerControl.instance.Hide(0.5f, () =>
                {
                    openSpecialDoorSkeleton.transform.position = pos;
                    openSpecialDoorSkeleton.gameObject.SetActiveFast(true);
                    openSpecialDoorSkeleton.SetAnimation("beishen", true);
                    if (SceneManager.GetActiveScene().name == "203")
                    {
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Take the key to open the music");
                    }
                    else if (SceneManager.GetActiveScene().name == "206")
                    {
                        // Scene 206 also passes a callback that plays the iron-door sound; scene
                        // 203 plays only the key sound.
                        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/Take the key to open the music", false, 1, 0, () =>
                        {
                            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Iron door open");
                        });
                    }
                    if (specialDoorObj != null)
                    {
                        // Freezes the skeleton animation when the 1.8 s rotation ends.
                        specialDoorObj.transform.DOLocalRotate(new Vector3(0f, 0f, 95.74f), 1.8f).OnComplete(() =>
                        {
                            openSpecialDoorSkeleton.timeScale = 0;
                        });
                    }
                    // Loading starts 1.2 s after the callback, while the 1.8 s door tween may
                    // still be running.
                    Util.DelayExecuteWithSecond(1.2f, () =>
                    {
                        // An empty extra means there is no target scene, so the sequence plays
                        // without loading.
                        if (!string.IsNullOrEmpty(feedbackInfo.extra))
                        {
                            QA.sceneLoadMan.PlayChangeSceneEffect(SceneManager.GetActiveScene().name, feedbackInfo.extra);
                            GameController.manager.sceneLoadingUI.Show(() =>
                            {
                                // Loads from the active scene to extra and passes this article's
                                // id.
                                QA.sceneLoadMan.LoadScene(SceneManager.GetActiveScene().name, feedbackInfo.extra, BaseInfo.id);
                            });
                        }
                    });
                });
                return;
            }
            else if (!string.IsNullOrEmpty(feedbackInfo.extra))
            {
                QA.sceneLoadMan.PlayChangeSceneEffect(SceneManager.GetActiveScene().name, feedbackInfo.extra);
                GameController.manager.sceneLoadingUI.Show(() =>
                {
                    QA.sceneLoadMan.LoadScene(SceneManager.GetActiveScene().name, feedbackInfo.extra, BaseInfo.id);
                });
                return;
            }
        }
        else
        {
            // Non-scene feedback uses the base click behaviour and allows clicks again.
            base.PointerClickDetailOperation();
            canOpenDoor = true;
        }
    }
}
