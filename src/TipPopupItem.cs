/*
 * Popup row of a TipItem that shows the article title and check text. After SetContent, each frame
 * picks the single or multi background, and the use marker, by whether the article has interaction
 * props.
 */
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class TipPopupItem : MonoBehaviour
{
    public GameObject singleBgObj;

    public GameObject multiBgObj;
    
    public GameObject useObj;
    
    public Text checkText;
    
    public Text nameText;

    public Image pressSlider;

    private ArticleBaseInfo baseInfo;

    public void SetContent(ArticleBaseInfo baseInfo)
    {
        this.baseInfo = baseInfo;

        nameText.text = I18NManager.instance.GetText(baseInfo.title);
    }

    public void SetCheckTextContent(string checkStr = "")
    {
        // An empty string keeps the previous check text.
        if (checkStr.Length > 0)
        {
            checkText.text = checkStr;
        }
    }

    private void Update()
    {
        // Nothing is toggled until SetContent supplies baseInfo.
        if (baseInfo != null)
        {
            singleBgObj.SetActiveFast(baseInfo.interactionProps.Count == 0);
            
            multiBgObj.SetActiveFast(baseInfo.interactionProps.Count != 0);
            
            useObj.SetActiveFast(baseInfo.interactionProps.Count != 0);
        }
    }
}
