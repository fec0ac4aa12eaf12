/*
 * Shows a two-step guide panel before the projector page. A panel click or Action1 advances only
 * once the active step's guide reports guideFinish. The first step then switches to the second,
 * and the second opens "ChapterThreeProjector" and hides this page. While shown it blocks right
 * mouse, Tab, Escape and several pad buttons on its input layer.
 */
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 放映机引导界面
/// </summary>
public class ProjectorGuide : MonoBehaviour
{
    public GameObject firstGuide;
    public GameObject secondGuide;
    KeystrokeLayer layer;
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(ClickPanel);
    }

    private void OnEnable()
    {
        // Input setup is handed to Util.DelayExecuteByMono, while Init below runs immediately so
        // the first step shows at once.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform.parent);
            layer.RegisterHandle(InputControlType.Action1, null, (inputControl) => 
            {
                ClickPanel();
            });
            layer.SetMouseEnableState(1, false);
            layer.SetKeyEnableState(KeyCode.Tab, false);
            layer.SetKeyEnableState(KeyCode.Escape, false);
            layer.SetHandleEnableState(InputControlType.Action4, false);
            layer.SetHandleEnableState(InputControlType.Action2, false);
            layer.SetHandleEnableState(InputControlType.Start, false);
        }, () => layer != KeystrokeManager.FindBaseUILayer(transform));
        Init();
    }

    private void Init()
    {
        firstGuide.SetActiveFast(true);
        secondGuide.SetActiveFast(false);
        // Switches off the second child of the button and light and zeroes the turntable rotation,
        // so each enable starts from the same state.
        transform.Find("ProjectorButton").transform.GetChild(1).gameObject.SetActiveFast(false);
        transform.Find("ProjectorLight").transform.GetChild(1).gameObject.SetActiveFast(false);
        transform.Find("Turntable").DOLocalRotate(Vector3.zero, 0);
    }

    private void ClickPanel()
    {
        // Clicks made before the active step's first cycle finishes are ignored.
        if ((firstGuide.activeSelf && ProjectorFirstGuide.instance.guideFinish)
           || (secondGuide.activeSelf && ProjectorSeconGuide.instance.guideFinish))
        {
            ChangeGuide();
        }
    }

    private void ChangeGuide()
    {
        if (firstGuide.activeSelf)
        {
            firstGuide.SetActiveFast(false);
            secondGuide.SetActiveFast(true);
        }
        else if(secondGuide.activeSelf)
        {
            QA.interfaceUIMan.ShowPage("ChapterThreeProjector");
            QA.interfaceUIMan.HidePage("ChapterThreeProjectorGuide");
        }
    }

    private void OnDisable()
    {
        // Removes the whole layer rather than restoring each blocked input.
        QA.keystrokeMan.RemoveLayer(layer);
    }
}
