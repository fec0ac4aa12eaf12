/*
 * ManeticGateMidMsgInfo holds a gate puzzle's saved progress, parsed from JSON: the next notice
 * index, the state of each notice and glass item, and two flags. MagneticGate restores that
 * progress on enable. Notice items are then clicked in order, each unlocking the next, and the
 * last one sets hasbrokenNotice and unlocks the glass items. When the glass callbacks have fired
 * as many times as there are glass items, the break-door button appears. The button records task
 * 300358 once, swaps the background and loads another scene after a tip. The controller button
 * walks through basePointerList in order and finally presses the break-door button.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 磁力门
/// </summary>
public class ManeticGateMidMsgInfo : ToObjectInfo
{
    public int index;  // 进度
    public bool hasbrokenNotice;
    public bool hasbrokenGlass;
    public Dictionary<int, int> noticeInfoDict;
    public Dictionary<int, int> glassInfoDict;
    public override void ParseData(string str)
    {
        // All five keys must be present. Dictionary keys are JSON member names read with
        // int.Parse, and each entry overwrites the defaults set in the constructor.
        JsonData jsonData = JsonMapper.ToObject(str);
        hasbrokenNotice = (bool)jsonData["hasbrokenNotice"];
        hasbrokenGlass = (bool)jsonData["hasbrokenGlass"];
        index = (int)jsonData["index"];
        foreach (DictionaryEntry keyValue in (IDictionary)jsonData["noticeInfoDict"])
        {
            noticeInfoDict[int.Parse(keyValue.Key.ToString())] = int.Parse(keyValue.Value.ToString());
        }
        foreach (DictionaryEntry keyValue in (IDictionary)jsonData["glassInfoDict"])
        {
            glassInfoDict[int.Parse(keyValue.Key.ToString())] = int.Parse(keyValue.Value.ToString());
        }
    }

    public ManeticGateMidMsgInfo()
    {
        // Five notice entries are preset, so OnEnable sets a state on notice items 0 to 4 even
        // before anything is saved. That needs at least five notice items.
        noticeInfoDict = new Dictionary<int, int>()
        {
            {0, 0}, // 0.未点击过 1.正确 2.出错
            {1, 0},
            {2, 0},
            {3, 0},
            {4, 0}
        };
        // Starts empty, so only glass states that were saved get restored.
        glassInfoDict = new Dictionary<int, int>(); // 0.未清除 1.清除
    }
}

/// <summary>
/// 磁力门3A
/// </summary>
public class MagneticGate : MonoBehaviour
{
    public Text tipsText;
    public GameObject tipsObj;
    public Image backgroundImage;
    public Button brokenDoorBtn;
    public Sprite brokenDoorSprite;
    public GameObject partNoticeObj;
    public List<MagneticGateNoticeItem> magneticGateNoticeItems;
    public List<MagneticGateGlassItem> magneticGateGlassItems;
    private int brokenGlassCount = 0;
    private ManeticGateMidMsgInfo maneticGateMidMsgInfo;
    public List<BasePointer> basePointerList;       // 按照发生顺序填入的可交互对象
    private KeystrokeLayer layer;
    private int index;

    void OnEnable()
    {
        maneticGateMidMsgInfo = DataUtil.GetMidMsgInfo<ManeticGateMidMsgInfo>("magneticGate");
        brokenDoorBtn.gameObject.SetActiveFast(false);
        foreach (var key in maneticGateMidMsgInfo.noticeInfoDict)
        {
            magneticGateNoticeItems[key.Key].SetState(key.Value);
        }
        // The notice at the saved index becomes clickable, which resumes the chain where it
        // stopped.
        magneticGateNoticeItems[maneticGateMidMsgInfo.index].SetClickState(true);
        if (maneticGateMidMsgInfo.hasbrokenNotice)
        {
            QA.dialogUI.ShowTip("100003_dialog_308");
            for (int i = 0; i < magneticGateGlassItems.Count; i++)
            {
                magneticGateGlassItems[i].SetClickState(true);
            }
            foreach (var keyValue in maneticGateMidMsgInfo.glassInfoDict)
            {
                magneticGateGlassItems[keyValue.Key].SetState(keyValue.Value);
            }
        }
        else
        {
            QA.dialogUI.ShowTip("100003_dialog_307");
        }
        Util.DelayExecuteByMono(this, () => {
            layer = KeystrokeManager.FindBaseUILayer(transform);
            layer.RegisterHandle(InControl.InputControlType.Action1, null, inputControl => {
                // The controller step moves on only when the clicked item's canClick is true after
                // the click. Past the end of the list, the button presses the break-door button
                // instead.
                if (index < basePointerList.Count) {
                    var ped = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
                    ped.position = basePointerList[index].transform.position;
                    basePointerList[index].OnPointerClick(ped);
                    var mgni = basePointerList[index].GetComponent<MagneticGateNoticeItem>();
                    var mggi = basePointerList[index].GetComponent<MagneticGateGlassItem>();
                    if(mgni != null) {
                        index += mgni.canClick ? 1 : 0;
                    } else if(mggi != null) {
                        index += mggi.canClick ? 1 : 0;
                    }
                } else {
                    brokenDoorBtn.onClick.Invoke();
                }
            });
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
    }
    void Start()
    {
        for (int i = 0; i < magneticGateNoticeItems.Count; i++)
        {
            // m is the clicked notice's position. Any notice but the last saves m + 1 as progress
            // and unlocks the next one. The last one unlocks every glass item and hides the first
            // child of the object named "NoticeOfKilling".
            magneticGateNoticeItems[i].SetContent(m =>
            {
                if (m < magneticGateNoticeItems.Count-1)
                {
                    maneticGateMidMsgInfo.index = m + 1;
                    magneticGateNoticeItems[m + 1].SetClickState(true);
                }
                else
                {
                    QA.dialogUI.ShowTip("100003_dialog_308");
                    maneticGateMidMsgInfo.hasbrokenNotice = true;
                    GameObject.Find("NoticeOfKilling").transform.GetChild(0).gameObject.SetActiveFast(false);
                    for (int j = 0; j < magneticGateGlassItems.Count; j++)
                    {
                        magneticGateGlassItems[j].SetClickState(true);
                    }
                }
            });
        }
        int glassIndex = 0;
        for (int i = 0; i < magneticGateGlassItems.Count; i++)
        {
            magneticGateGlassItems[i].SetContent(() => {
                glassIndex = i;
                // This counts callbacks, so the door appears once the number of glass callbacks
                // reaches the number of glass items, and exiting is blocked from that point.
                brokenGlassCount++;
                if (brokenGlassCount >= magneticGateGlassItems.Count)
                {
                    brokenDoorBtn.gameObject.SetActiveFast(true);
                    QA.interfaceUIMan.SetExitState(false);
                }
            });
        }
        brokenDoorBtn.onClick.AddListener(() => {
            // The task check limits the handler to a single run, even if the button is invoked
            // again from the controller.
            if (QA.taskMan.HasTaskId(300358))
            {
                return;
            }
            QA.taskMan.AddTaskId(300358);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 3/The sound of glass breaking completely");
            for (int i = 0; i < magneticGateGlassItems.Count; i++)
            {
                magneticGateGlassItems[i].gameObject.SetActiveFast(false);
            }
            partNoticeObj.SetActiveFast(false);
            backgroundImage.sprite = brokenDoorSprite;
            maneticGateMidMsgInfo.hasbrokenGlass = true;
            // After 0.8 s the tip is shown. Its callback opens the loading UI, and that in turn
            // unblocks exiting, hides this page and loads the next scene.
            Util.DelayExecuteWithSecond(0.8f, () => {
                QA.dialogUI.ShowTip("100003_dialog_309", () => {
                    GameController.manager.sceneLoadingUI.Show(() => {
                        QA.interfaceUIMan.SetExitState(true);
                        QA.interfaceUIMan.HidePage("ChapterTwoMagneticGate");
                        QA.sceneLoadMan.LoadScene("208", "201");
                    });
                });
            });
        });
    }

    void Update()
    {
        tipsObj.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
        // The prompt text depends only on whether the controller step index is below 7.
        tipsText.text = index < 7 ? I18NManager.instance.GetText("100002_common_535") : I18NManager.instance.GetText("100002_common_536");
    }
}
