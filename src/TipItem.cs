/*
 * Marker for one clickable scene object: a circle plus a detail popup. Start looks up the object's
 * article info by the clickable's id and passes it to each popup item. Each frame, Update compares
 * itself with TipUI.selectedTipItem to expand or collapse the detail, and shows the circle only
 * while ShouldShow holds. With followTarget set, it also tracks the clickable's position in GameUI
 * space.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TipItem : MonoBehaviour
{
    public DirectionType directionType;

    public GameObject leftTip;

    public GameObject rightTip;

    public List<TipPopupItem> tipPopupItemList;

    public GameObject detailObj;

    public Image circleImage;
    
    /// <summary>
    /// False when no clickable is assigned, there is no current feedback for its id, either object
    /// is inactive, or the feedback type is NONE.
    /// </summary>
    public bool ShouldShow
    {
        get
        {
            if (clickableUI == null)
            {
                return false;
            }
                
            var feedback = QA.articleMan.GetCurFeedback(clickableUI.id);

            if (feedback == null)
            {
                return false;    
            }
            
            if (!gameObject.activeInHierarchy)
            {
                return false;
            }

            if (!clickableUI.gameObject.activeInHierarchy)
            {
                return false;
            }
                            
            //是否存在文章反馈(包括线索，交互物体，障碍物三类)
            if (feedback.type == ArticleFeedbackType.NONE)
            {
                return false;
            }

            return true;
        }
    }

    public bool CanUseTool
    {
        get
        {
            // True when the article lists at least one interaction prop; needs Start to have set
            // baseInfo first.
            return baseInfo.interactionProps.Count > 0;
        }
    }
    
    [Header("已配置的可点击物体")]
    public ClickableUI clickableUI;

    [Header("当前物体的四个方位")]
    public TipItem leftItem;

    public TipItem rightItem;

    public TipItem upItem;

    public TipItem downItem;
    
    public bool followTarget;

    public Vector3 followAddValue;

    /// <summary>
    /// Starts true, so the first Update with another item selected runs the collapse branch and
    /// hides the detail.
    /// </summary>
    private bool selected = true;  
    
    private ArticleBaseInfo baseInfo;

    private void Start()
    {
        // Left shows the left tip; every other direction shows the right one.
        leftTip.SetActiveFast(directionType == DirectionType.Left);
        
        rightTip.SetActiveFast(directionType != DirectionType.Left);

        // Indexer lookup: an id missing from articleBaseInfoDict throws here and leaves the popups
        // without content.
        baseInfo = QA.articleMan.articleBaseInfoDict[clickableUI.id];

        for (var index = 0; index < tipPopupItemList.Count; index++)
        {
            tipPopupItemList[index].SetContent(baseInfo);
        }
    }

    public void ClickSelf()
    {
        clickableUI.PointerClickDetailOperation();
    }

    public void SetCheckTextContent(string checkStr = "")
    {
        // An empty string leaves each popup's existing check text as it was.
        if (checkStr.Length > 0)
        {
            for (var index = 0; index < tipPopupItemList.Count; index++)
            {
                tipPopupItemList[index].SetCheckTextContent(checkStr);
            }
        }
    }

    public void UpdatePressSlider(float value)
    {
        for (var index = 0; index < tipPopupItemList.Count; index++)
        {
            tipPopupItemList[index].pressSlider.fillAmount = value;
        }
    }

    private void Update()
    {
        if (TipUI.selectedTipItem == this && !selected)
        {
            selected = true;
            
            detailObj.SetActiveFast(true);
            
            circleImage.color = new Color(1, 1, 1, 1);
            
            detailObj.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
        }
        else if (TipUI.selectedTipItem != this && selected)
        {
            // On collapse, the detail is deactivated immediately, before its 0.5 s shrink runs,
            // the circle dims to 0.7 grey and the press slider is cleared.
            selected = false;

            detailObj.SetActiveFast(false);

            circleImage.color = new Color(0.7f, 0.7f, 0.7f, 1);
            
            detailObj.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
            
            UpdatePressSlider(0);
        }
        
        circleImage.gameObject.SetActiveFast(ShouldShow);       
        
        if (followTarget)
        {
            // Recomputed every frame as the clickable's position relative to the GameUI rect,
            // offset by followAddValue.
            transform.localPosition = followAddValue + Util.GetRelativePositionInUI(GameUI.instance.rectTransform, clickableUI.transform);
        }
    }
}
