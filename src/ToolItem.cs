/*
 * A clickable tool slot that shows a tool's icon and reflects the shared selection held in ToolUI.
 * Init picks standalone or mobile sprites once, by operating mode. SetContent loads the icon and
 * the arrow's visibility. Each frame Update compares ToolUI.selectedItem and
 * ToolUI.preSelectedItem against this item. It swaps the background or toggles the pre-select
 * marker only when that state changes. Deselect, also called on disable, returns to the normal
 * background.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class ToolItem : BasePointer
{
    public Image showImage, backgroundImage;
    public Sprite mobileNormalBgSprite, standaloneNormalBgSprite, mobileSelectedBgSprite, standaloneSelectedBgSprite;
    public Image arrowImage;
    public Sprite mobileMarkSprite, standaloneMarkSprite;
    public ToolInfo toolInfo;
    public Image preSelectImage;
    private bool preSelected;
    bool selected;

    Sprite normalBgSprite, selectedBgSprite;
    OnDragItem onDragItem;

    /// <summary>
    /// Guards Init so the sprite choice happens once. Deselect may call Init before Start has run.
    /// </summary>
    bool isInit;
    public KeystrokeLayer layer;

    void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        if (GameController.manager.operatingMode == OperatingMode.Standalone)
        {
            arrowImage.sprite = standaloneMarkSprite;
            normalBgSprite = standaloneNormalBgSprite;
            selectedBgSprite = standaloneSelectedBgSprite;
        }
        else
        {
            arrowImage.sprite = mobileMarkSprite;
            normalBgSprite = mobileNormalBgSprite;
            selectedBgSprite = mobileSelectedBgSprite;
        }
        arrowImage.SetNativeSize();
        backgroundImage.SetNativeSize();
    }

    void Start()
    {
        Init();
        onDragItem = GetComponent<OnDragItem>();
    }

    public void SetContent(ToolInfo toolInfo)
    {
        this.toolInfo = toolInfo;
        string path = "Sprite/Icon/" + toolInfo.quickUsedImageName;
        showImage.sprite = QA.resourceMan.GetResource<Sprite>(path);
        // The arrow is hidden only when specialUse is exactly the string "0".
        arrowImage.gameObject.SetActiveFast(toolInfo.specialUse != "0");
    }
    public void FadeIn(Util.NoneParamFunction callback)
    {
        // Alpha is forced to 0 and then tweened linearly to 1 over one second; the callback runs
        // on completion.
        showImage.color = Util.GetColorFromString("#FFFFFF", 0);
        showImage.DOFade(1, 1).SetEase(Ease.Linear).OnComplete(() =>
        {
            callback?.Invoke();
        });
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Pointer clicks select only in Standalone mode, and only with the left button.
        if (GameController.manager.operatingMode == OperatingMode.Standalone)
        {
            base.OnPointerClick(eventData);
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                ClickSelf();
            }
        }
    }

    public void ClickSelf()
    {
        if (ToolUI.selectedItem != this)
        {
            ToolUI.selectedItem = this;
        }
    }

    void Update()
    {
        // The selected flag caches the state, so the sprite is assigned only on a transition.
        if (ToolUI.selectedItem == this && !selected)
        {
            selected = true;
            backgroundImage.sprite = selectedBgSprite;
        }
        else if (ToolUI.selectedItem != this && selected)
        {
            selected = false;
            backgroundImage.sprite = normalBgSprite;
        }

        if (GameController.manager.operatingMode == OperatingMode.Console)
        {

            if (ToolUI.preSelectedItem == this && !preSelected)
            {
                preSelected = true;
                preSelectImage.gameObject.SetActiveFast(true);
            }
            else if (ToolUI.preSelectedItem != this && preSelected)
            {
                preSelected = false;
                preSelectImage.gameObject.SetActiveFast(false);
            }
        }
        else
        {
            // Outside Console mode every item clears the shared pre-selection each frame and hides
            // its own marker.
            ToolUI.preSelectedItem = null;
            preSelected = false;
            preSelectImage.gameObject.SetActiveFast(false);
        }
        //手机端拖拽item时，保持拖拽item为隐藏状态-优化交互表现效果
        showImage.gameObject.SetActiveFast(QA.dragMan.curDragItem != onDragItem);
    }

    public void Deselect()
    {
        selected = false;
        Init();
        backgroundImage.sprite = normalBgSprite;
    }

    private void OnDisable()
    {
        Deselect();
    }
}
