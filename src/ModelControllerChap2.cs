/*
 * Sets up scene props once GameController has finished loading data, choosing what to show from
 * the active scene name, the current section and the tasks the task manager reports. OnEnable
 * fetches three saved message-info records, which Start reads after its wait. Start first hides
 * moscotGoList, roadblockGoList and puppetGoList, then switches on only what the state calls for.
 * It also subscribes to three messenger messages so that puppets, the chorus material and
 * moppetObj update while the scene runs. OnDestroy unsubscribes them.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ModelControllerChap2 : MonoBehaviour
{
    /// <summary>
    /// Subscription handles kept so OnDestroy can unsubscribe the three handlers added in Start.
    /// </summary>
    private TinyMessenger.TinyMessageSubscriptionToken token;
    private TinyMessenger.TinyMessageSubscriptionToken token2;
    private TinyMessenger.TinyMessageSubscriptionToken token3;
    private int curSection;
    [Header("208模型")]
    public GameObject normalGlassObj;
    public GameObject brokenGlassObj;
    public GameObject clockObj;
    public GameObject noticeOfKillingObj;
    public GameObject toolBoxObj;
    public GameObject lostFoundBoxObj;
    public GameObject zjjDeathFloorObj;
    public Material zjjDeathFloorMat;
    public List<GameObject> bulletinBoardOBjList;
    public List<GameObject> moscotGoList;
    public List<GameObject> roadblockGoList;
    private string sceneName;

    [Header("201场景模型")]
    public GameObject theaterObj;
    public GameObject moppetObj;
    public List<GameObject> teacherIntroductionObjList;

    [Header("202模型")]
    public List<GameObject> pictureObjList;
    public List<GameObject> bloodPictureObjList;

    [Header("203模型")]
    public GameObject pictureObj;
    public GameObject bloodPictureObj;
    public MeshRenderer chorusMesh;
    public List<Material> chorusMatList = new List<Material>();

    [Header("207窗户")]
    public GameObject cabinetOBj;
    public Material bloodCabintMat;
    public List<GameObject> windowObjList;

    [Header("209模型")]
    public GameObject passwordBox209Obj;

    [Header("210模型")]
    public List<GameObject> puppetGoList;
    private ManeticGateMidMsgInfo maneticGateMidMsgInfo;
    private MusicBoxMidMsgInfo musicBoxMidMsgInfo;
    private CommonMidMsgInfo<bool> zjjPhotoMidMsgInfo;
    /// <summary>
    /// Runs before Start, so the three info records are already loaded when Start's branches read
    /// them after its wait.
    /// </summary>
    private void OnEnable()
    {
        musicBoxMidMsgInfo = DataUtil.GetMidMsgInfo<MusicBoxMidMsgInfo>("musicBox");
        maneticGateMidMsgInfo = DataUtil.GetMidMsgInfo<ManeticGateMidMsgInfo>("magneticGate");
        zjjPhotoMidMsgInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("zjjPhoto");
    }

    private async void Start()
    {
        // Resumes on an Update tick once the manager exists and reports initDataFinish, so envInfo
        // and the task manager are read only after data loading.
        await UniTask.WaitUntil(() =>
        {

            return GameController.manager != null && GameController.manager.initDataFinish;
        }, Cysharp.Threading.Tasks.PlayerLoopTiming.Update, default);
        sceneName = SceneManager.GetActiveScene().name;
        curSection = GameController.manager.envInfo.curSection;
        // All listed objects start hidden, so every branch below only has to switch on what
        // applies.
        for (int i = 0; i < moscotGoList.Count; i++)
        {
            moscotGoList[i].SetActiveFast(false);
        }
        for (int i = 0; i < roadblockGoList.Count; i++)
        {
            roadblockGoList[i].SetActiveFast(false);
        }
        for (int i = 0; i < puppetGoList.Count; i++)
        {
            puppetGoList[i].SetActiveFast(false);
        }

        if(puppetGoList.Count > 0)
        {
            // Restores puppets already recorded in musicBoxMidMsgInfo. Id 1200062 shows index 0,
            // 1200070 shows index 1 and 1200074 shows index 2; other ids are ignored. The list
            // needs at least three entries when those ids appear.
            var currentList = musicBoxMidMsgInfo.puppetIdList;
            for (int i = 0; i < currentList.Count; i++)
            {
                switch (currentList[i])
                {
                    case 1200062:
                        puppetGoList[0].SetActiveFast(true);
                        break;
                    case 1200070:
                        puppetGoList[1].SetActiveFast(true);
                        break;
                    case 1200074:
                        puppetGoList[2].SetActiveFast(true);
                        break;
                    default:
                        break;
                }
            }
        }

        // Same id-to-index mapping for puppets added while the scene is open. Scenes with an empty
        // puppet list ignore the message.
        token = QA.msgHub.Subscribe<MusicBoxItemMessage>((m) =>
        {
            if (puppetGoList.Count == 0) return;
            switch (m.itemId)
            {
                case 1200062:
                    puppetGoList[0].SetActiveFast(true);
                    break;
                case 1200070:
                    puppetGoList[1].SetActiveFast(true);
                    break;
                case 1200074:
                    puppetGoList[2].SetActiveFast(true);
                    break;
                default:
                    break;
            }
        });

        if (chorusMesh != null)
        {
            // The material steps are ordered so the last true condition wins. The base is entry 0,
            // entry 1 applies when zjjPhotoMidMsgInfo.key is set, and entry 2 applies when task
            // 300356 is present. chorusMatList needs three entries.
            if (curSection == 200011)
            {
                chorusMesh.gameObject.SetActiveFast(false);
            }
            else
            {
                chorusMesh.material = chorusMatList[0];
                if (zjjPhotoMidMsgInfo.key)
                {
                    chorusMesh.material = chorusMatList[1];
                }

                if (QA.taskMan.HasTaskId(300356))
                {
                    chorusMesh.material = chorusMatList[2];                    
                }
            }
        }
        
        // A chorus message sets entry 1 unconditionally, even if entry 2 was showing.
        token2 = QA.msgHub.Subscribe<ChorusMessage>((m) =>
        {
            if (chorusMesh != null)
                chorusMesh.material = chorusMatList[1];
        });
        token3 = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
        {
            switch(m.id)
            {
                case 300356:
                    if (chorusMesh != null)
                        chorusMesh.material = chorusMatList[2];
                    break;
                case 300389:
                     // A zero-duration tween places moppetObj at local Y 30 at once, so the fall
                     // starts from above.
                     moppetObj.transform.DOLocalMoveY(30f, 0f);
                    MoppetObjectFall();
                    break;
            }
        });

        // Local function used by the task handler above. It shows moppetObj, tweens it to local Y
        // 1.03 over 0.2 seconds at constant speed, and plays the fall sound when the tween
        // completes.
        void MoppetObjectFall()
        {
            moppetObj.SetActiveFast(true);

            moppetObj.transform.DOLocalMoveY(1.03f, 0.2f).SetEase(Ease.Linear).OnComplete(() => 
            {
                SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/wwfall");
            });
        }
        if(sceneName == "208")
        {
            switch (GameController.manager.envInfo.curSection)
            {
                // Task 300342 picks which moscotGoList entries appear: indexes 2 and 3 with it,
                // index 0 without. The list needs at least four entries here and five in section
                // 200012.
                case 200011:
                    toolBoxObj.SetActiveFast(false);
                    if (QA.taskMan.HasTaskId(300342))
                    {
                        moscotGoList[2].SetActiveFast(true);
                        moscotGoList[3].SetActiveFast(true);
                    }
                    else
                    {
                        moscotGoList[0].SetActiveFast(true);
                    }
                    break;
                case 200012:
                    clockObj.SetActiveFast(false);
                    moscotGoList[2].SetActiveFast(true);
                    moscotGoList[4].SetActiveFast(true);
                    break;
                case 200013:
                    clockObj.SetActiveFast(false);
                    toolBoxObj.SetActiveFast(false);
                    lostFoundBoxObj.SetActiveFast(false);
                    moscotGoList[1].SetActiveFast(true);
                    moscotGoList[3].SetActiveFast(true);

                    for (int i = 0; i < roadblockGoList.Count; i++)
                    {
                        roadblockGoList[i].SetActiveFast(true);
                    }

                    zjjDeathFloorObj.GetComponent<MeshRenderer>().material = zjjDeathFloorMat;
                    bulletinBoardOBjList[0].SetActiveFast(false);
                    bulletinBoardOBjList[1].SetActiveFast(true);


                    // The notice's first child is shown or hidden from hasbrokenNotice. The glass
                    // swap happens only when hasbrokenGlass is set; otherwise the scene's default
                    // glass stays.
                    if (maneticGateMidMsgInfo.hasbrokenNotice)
                    {
                        noticeOfKillingObj.transform.GetChild(0).gameObject.SetActiveFast(false);
                    }
                    else
                    {
                        noticeOfKillingObj.transform.GetChild(0).gameObject.SetActiveFast(true);
                    }                    

                    if (maneticGateMidMsgInfo.hasbrokenGlass)
                    {
                        brokenGlassObj.SetActiveFast(true);
                        normalGlassObj.SetActiveFast(false);
                    }
                    
                    break;
                default:
                    break;
            }
        }

        if (sceneName == "201")
        {
            switch (curSection)
            {                
                
                case 200013:
                    theaterObj.SetActiveFast(true);
                    teacherIntroductionObjList[0].SetActiveFast(false);
                    teacherIntroductionObjList[1].SetActiveFast(true);
                    // If task 300389 is already finished, moppetObj is shown at its placed
                    // position without the fall tween, which runs only from the FinishTaskMessage
                    // handler.
                    if(QA.taskMan.HasTaskId(300389))
                    {
                        moppetObj.SetActiveFast(true);
                    }

                    break;
                default:
                    break;
            }
        }

        if(sceneName == "202")
        {
            switch (curSection)
            {
                case 200011:
                    // Index 2 stays hidden in both variants, since its blood copy is hidden again
                    // after the loop. bloodPictureObjList must be at least as long as
                    // pictureObjList.
                    pictureObjList[2].SetActiveFast(false);
                    if (QA.taskMan.HasTaskId(10610))
                    {
                        for (int i = 0; i < pictureObjList.Count; i++)
                        {
                            pictureObjList[i].SetActiveFast(false);
                            bloodPictureObjList[i].SetActiveFast(true);
                        }
                        bloodPictureObjList[2].SetActiveFast(false);
                    }
                         
                    break;
                case 200013:
                    for (int i = 0; i < pictureObjList.Count; i++)
                    {
                        pictureObjList[i].SetActiveFast(false);
                        bloodPictureObjList[i].SetActiveFast(true);
                    }
                    break;
            }
        }

        if(sceneName == "203")
        {
            switch (curSection)
            {
                case 200011:
                    if(QA.taskMan.HasTaskId(10610))
                    {
                        pictureObj.SetActiveFast(false);
                        bloodPictureObj.SetActiveFast(true);
                    }
                    else
                    {
                        pictureObj.SetActiveFast(true);
                        bloodPictureObj.SetActiveFast(false);
                    }
                    break;
            }
        }

        if(sceneName == "209")
        {
            if(curSection == 200011)
            {
                if (passwordBox209Obj != null)
                    passwordBox209Obj.SetActiveFast(false);
            }
        }

        // This step depends on windows being assigned, not on the scene name.
        if(windowObjList.Count > 0)
        {
            if (curSection == 200011)
            {
                if (!QA.taskMan.HasTaskId(10611))
                {
                    for (int i = 0; i < windowObjList.Count; i++)
                    {
                        windowObjList[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }
                else
                {
                    // GameObject.Find looks only among active objects and by exact name, so that
                    // object must be active in the scene for this to reach its Animator.
                    GameObject.Find("ShaoNG_lt(gl)_tieTu6").GetComponent<Animator>().enabled = true;
                }
            }
        }

        if(sceneName == "207")
        {
            if(curSection == 200011)
            {
                // sharedMaterial swaps the renderer's material reference without creating a
                // per-renderer instance.
                cabinetOBj.GetComponent<MeshRenderer>().sharedMaterial = bloodCabintMat;
            }
        }
    }

    /// <summary>
    /// Unsubscribes all three handlers so the messenger no longer calls into a destroyed object.
    /// </summary>
    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
        QA.msgHub.Unsubscribe(token2);
        QA.msgHub.Unsubscribe(token3);
    }
}
