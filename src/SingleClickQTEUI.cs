/*
 * Runs a button-mashing quick-time event: clicks raise a progress percent that drains when clicks
 * stop, and reaching 100 before the time limit succeeds. ConfigData must load a QTEInfo and
 * SetContent must supply the images before Show, which resets state, picks the prompt variant and
 * activates the object. Update then drives timers, decay, success and timeout each frame. Clicks
 * come from Space, the Action1 button or the mobile button.
 */
using System.Collections.Generic;
using DG.Tweening;
using InControl;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class SingleClickQTEUI : MonoBehaviour
{
    public Button mobileClickBtn;
    public Image consoleClickImage;
    public List<SingleClickQTEItem> qteItem;
    
    private Image pcClickImage;
    private Image sliderImage;
    private Image sliderImageBg;

    private float timer;
    private float totalTime;
    private float noClickTimer;
    private float curPercent;

    public float CurPercent
    {
        get => curPercent;
        set => curPercent = value;
    }

    public float Timer => timer;

    private Util.NoneParamFunction successCallback;
    private Util.NoneParamFunction clickCallback;
    private Util.NoneParamFunction timeoutCallback;

    private QTEInfo qteInfo;
    
    /// <summary>
    /// Set by the first successful ConfigData and never cleared, so a later lookup that fails keeps
    /// the previous qteInfo.
    /// </summary>
    private bool hasConfigedData = false;
    private bool isQTEEnd = false;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // Pushed on every enable and removed in OnDisable, so these keys act only while the QTE is
        // shown.
        layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);
        layer.RegisterKey(KeyCode.Space, () =>
        {
            Click();
        });

        layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
        {
            Click();
        });
    }

    private void Start()
    {
        mobileClickBtn.onClick.AddListener(() =>
        {
            Click();
        });
    }

    void Click()
    {
        // Adds 1.5 times the tier value for the current percent and restarts the no-click timer,
        // which pauses decay.
        curPercent += GetAddDelta(curPercent) * 1.5f;
        noClickTimer = 0;
        clickCallback?.Invoke();
    }

    private void Update()
    {
        pcClickImage.gameObject.SetActiveFast(
    GameController.manager.operatingMode == OperatingMode.Standalone);
        consoleClickImage.gameObject.SetActiveFast(
            GameController.manager.operatingMode == OperatingMode.Console);
        mobileClickBtn.gameObject.SetActiveFast(
            GameController.manager.operatingMode == OperatingMode.Mobile);

        noClickTimer += Time.deltaTime;

        timer += Time.deltaTime;

        // Timeout is checked before progress, so a frame that reaches totalTime ends the QTE as a
        // failure even if progress is high.
        if (timer >= totalTime)
        {
            timeoutCallback?.Invoke();
            gameObject.SetActiveFast(false);
            return;
        }

        if (!isQTEEnd)
        {
            // Once minusTime seconds pass without a click, minusPercent/100 is subtracted every
            // frame until the next click.
            if (noClickTimer >= qteInfo.minusTime)
            {
                curPercent -= qteInfo.minusPercent / 100;
            }
        }
        
        curPercent = Mathf.Clamp(curPercent, 0, 100);


        // 99.9 counts as full and snaps to 100; the success callback fires once, then the object
        // hides and stops updating.
        if (curPercent >= 99.9f)
        {
            curPercent = 100;
            successCallback?.Invoke();
            isQTEEnd = true;
            Hide();
        }
        
        sliderImage.fillAmount = Mathf.Lerp(sliderImage.fillAmount, curPercent / 100, Time.deltaTime * 2);
    }

    public void SetContent(Image pcClickImage, Image sliderImage, Image sliderImageBg)
    {
        this.pcClickImage = pcClickImage;
        this.sliderImage = sliderImage;
        this.sliderImageBg = sliderImageBg;
    }
    
    public void Show(float totalTime, GameObject slidePosObj, Util.NoneParamFunction successCallback,Util.NoneParamFunction clickCallback,
        Util.NoneParamFunction timeoutCallback, ClickQTEType type = ClickQTEType.None)
    {
        // Without configured data the call logs an error and the object stays inactive.
        if (!hasConfigedData)
        {
            Debug.LogError("没有配置数据");
            return;
        }
        gameObject.SetActiveFast(true);
        foreach (SingleClickQTEItem item in qteItem)
        {
            item.gameObject.SetActiveFast(item.type == type);
        }
        timer = 0;
        noClickTimer = 0;
        curPercent = 0;
        isQTEEnd = false;
        sliderImage.fillAmount = 0;
        this.totalTime = totalTime;
        this.successCallback = successCallback;
        this.timeoutCallback = timeoutCallback;
        this.clickCallback = clickCallback;

        if (slidePosObj != null)
        {

            // Shifting screen pixels by half the screen size gives an offset from the centre. This
            // matches local position only where the parent is centred with one unit per pixel; a
            // null object keeps the old position.
            Vector3 worldPos = Camera.main.WorldToScreenPoint(slidePosObj.transform.position);
            
            worldPos.x -= Screen.width * 0.5f;
            worldPos.y -= Screen.height * 0.5f;
            
            
            sliderImageBg.transform.localPosition = worldPos;
        }
    }
    
    public void Show(float totalTime, Vector3 slidePos, Util.NoneParamFunction successCallback,Util.NoneParamFunction clickCallback,
        Util.NoneParamFunction timeoutCallback, ClickQTEType type = ClickQTEType.None)
    {
        if (!hasConfigedData)
        {
            Debug.LogError("没有配置数据");
            return;
        }
        gameObject.SetActiveFast(true);
        foreach (SingleClickQTEItem item in qteItem)
        {
            item.gameObject.SetActiveFast(item.type == type);
        }
        timer = 0;
        noClickTimer = 0;
        curPercent = 0;
        isQTEEnd = false;
        sliderImage.fillAmount = 0;
        this.totalTime = totalTime;
        this.successCallback = successCallback;
        this.timeoutCallback = timeoutCallback;
        this.clickCallback = clickCallback;
        
        sliderImageBg.transform.localPosition = slidePos;
    }

    public void ConfigData(string id)
    {
        // The key joins the active scene name, current chapter, section and id: scene "A", chapter
        // 2, section 3 and id "x" give "qteA_2_3_x".
        string dataId = "qte" + SceneManager.GetActiveScene().name + "_" + GameController.manager.envInfo.curChapter + "_" +
                        GameController.manager.envInfo.curSection + "_" + id;

        if (QA.qteMan.qteInfoDict.ContainsKey(dataId))
        {
            hasConfigedData = true;
            qteInfo = QA.qteMan.qteInfoDict[dataId];
        }
    }
    
    float GetAddDelta(float percent)
    {
        float v = 0;
        if (qteInfo is not null)
        {
            // Takes the addValue of the first tier whose threshold exceeds percent: with tiers
            // (30, 5), (70, 3) and percent 40 it gives 3, so a click adds 4.5. Past every tier or
            // without data, it gives 0.
            for (int i = 0; i < qteInfo.percentInfoList.Count; i++)
            {
                if (percent < qteInfo.percentInfoList[i].percent)
                {
                    v = qteInfo.percentInfoList[i].addValue;
                    break;
                }
            }
        }

        return v;
    }
    
    public void Hide()
    {
        gameObject.SetActiveFast(false);
    }


    private void OnDisable()
    {
        QA.keystrokeMan.RemoveLayer(layer);
    }
}
