/*
 * Defines a fixed table of five switch descriptions, each a voltage and a sprite name, and a
 * pointer-driven UI item that holds one of them. Hovering an item publishes its ElectricSwitchInfo
 * to QA.dragMan.enterElectricSwitchInfo, and leaving clears it. In console operating mode the
 * hover also shows the background at full alpha. Dragging is switched on and off through an
 * OnDragItem component on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Concurrent;

public class ElectricSwitchInfo
{
    public int pos;
    public int voltage;
    public string switchSpriteName;

    /// <summary>
    /// Builds one object per inline entry, in table order, giving voltages 2, 2, 3, 1, 1. Each call
    /// returns a new list, and int.Parse throws FormatException if a voltage string is not an
    /// integer.
    /// </summary>
    public static List<ElectricSwitchInfo> GetData()
    {

        var dataDicList = new List<Dictionary<string, string>>() {
            new Dictionary<string, string>() {
                {"voltage", "2"},
                {"switchSpriteName", "LightingElectricityBox_10"}
            },
            new Dictionary<string, string>() {
                {"voltage", "2"},
                {"switchSpriteName", "LightingElectricityBox_10"}
            },
            new Dictionary<string, string>() {
                {"voltage", "3"},
                {"switchSpriteName", "LightingElectricityBox_08"}
            },
            new Dictionary<string, string>() {
                {"voltage", "1"},
                {"switchSpriteName", "LightingElectricityBox_09"}
            },
            new Dictionary<string, string>() {
                {"voltage", "1"},
                {"switchSpriteName", "LightingElectricityBox_09"}
            }
        };

        var dataList = new List<ElectricSwitchInfo>();
        for (int i = 0; i < dataDicList.Count; i++)
        {
            ElectricSwitchInfo electricSwitchDescription = new ElectricSwitchInfo();
            var dataDic = dataDicList[i];
            electricSwitchDescription.voltage = int.Parse(dataDic["voltage"]);
            electricSwitchDescription.switchSpriteName = dataDic["switchSpriteName"];
            dataList.Add(electricSwitchDescription);
        }
        return dataList;
    }
}
public class ElectricSwitchItem : BasePointer
{
    /// <summary>
    /// 索引
    /// </summary>
    public int index;
    /// <summary>
    /// 是否能拖拽
    /// </summary>
    public bool canDrag;

    /// <summary>
    /// 开关图片
    /// </summary>
    public Image switchImage;
    /// <summary>
    /// 底图
    /// </summary>
    public Image backgroundImage;

    public ElectricSwitchInfo electricSwitchInfo;

    OnDragItem onDragItem;
    // Start is called before the first frame update
    void Start()
    {
        // Cached for SetDragState, which also fetches it itself when called before Start has run.
        onDragItem = GetComponent<OnDragItem>();
    }


    /// <summary>
    /// Zero duration, so the alpha of switchImage goes straight to 1 or 0 with no visible
    /// transition.
    /// </summary>
    public void Fade(bool fadeIn)
    {
        if (fadeIn)
        {
            switchImage.DOFade(1, 0);
        }
        else
        {
            switchImage.DOFade(0, 0);
        }
    }


    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        // OnPointerExit sets this back to null, so it is non-null only while the pointer is over
        // an item; entering another item overwrites it.
        QA.dragMan.enterElectricSwitchInfo = this.electricSwitchInfo;
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 1);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        QA.dragMan.enterElectricSwitchInfo = null;
        if (GameController.manager.operatingMode == OperatingMode.Console)
        {
            backgroundImage.color = Util.GetColorFromString("#FFFFFF", 0);
        }
    }


    /// <summary>
    /// 设置ondrag
    /// </summary>
    /// <param name="enableDrag"></param>
    public void SetDragState(bool enableDrag)
    {
        // Requires an OnDragItem on the same GameObject; without one, GetComponent yields null and
        // setting enabled throws.
        if (onDragItem == null)
        {
            onDragItem = GetComponent<OnDragItem>();
        }
        onDragItem.enabled = enableDrag;
    }
}
