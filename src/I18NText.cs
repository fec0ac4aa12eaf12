/*
 * Keeps a UI Text in the current language: after I18NManager finishes initialising it registers,
 * then Refresh sets the text from key plus the font, size and spacing for the language. Update
 * converts newly assigned colours from linear to gamma space.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class I18NText : MonoBehaviour
{
    public string key;
    private Text text;
    private string language;
    private Color curColor;
    private Color highLightColor;
    public int[] fontSizeArr = new int[] { };
    public float[] lineSpacingArr = new float[] { };
    
    private async void Awake()
    {
        text = GetComponent<Text>();
        await UniTask.WaitUntil(() => I18NManager.instance.initFinish);

        I18NManager.instance.RegisterText(this);

        Refresh();
    }

    public void Refresh()
    {
        if (!string.IsNullOrEmpty(key))
            text.text = I18NManager.instance.GetText(key);

        language =  I18NManager.instance.curLanguage.Name;
        
        switch (language)
        {
            case "cn":
                text.font = I18NManager.instance.cnFont;
                break;
            case "en":
                text.font = I18NManager.instance.enFont;
                break;
            case "tw":
                text.font = I18NManager.instance.twFont;
                break;
            default:
                text.font = I18NManager.instance.enFont;
                break;
        }

        // Both arrays are indexed by LanguageIndex, where tw is 2, so a two-element array leaves
        // the size or spacing unchanged for tw.
        if (fontSizeArr.Length > I18NManager.instance.LanguageIndex)
        {
            text.fontSize = fontSizeArr[I18NManager.instance.LanguageIndex];
        }
        if (lineSpacingArr.Length > I18NManager.instance.LanguageIndex)
        {
            text.lineSpacing = lineSpacingArr[I18NManager.instance.LanguageIndex];
        }
    }

    private void OnDestroy()
    {
        I18NManager.instance.UnregisterText(this);
    }

    void Update()
    {
        // A colour set from outside differs from both tracked values; it is saved and replaced by
        // its gamma-space version, which is stored as highLightColor so the next frame does not
        // convert it again.
        if (text.color != curColor && text.color!=highLightColor )
        {
            curColor = text.color;
            text.color = new Color(
                Mathf.LinearToGammaSpace(text.color.r),
                Mathf.LinearToGammaSpace(text.color.g),
                Mathf.LinearToGammaSpace(text.color.b),
                Mathf.LinearToGammaSpace(text.color.a));
            highLightColor = text.color;
        }
    }
}
