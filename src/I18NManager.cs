/*
 * Holds localized strings keyed by id and tracks the current language as a FieldInfo on
 * Localization, so a language is any public field of that type. Init copies the
 * LocalizationContainer table into langDict, and GetText reads the current field from an entry.
 * I18NText and I18NImage register once initFinish is true, and ChangeLang refreshes every
 * registered one after a switch.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PelmeVio.Container;
using PelmeVio.DataClass;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class I18NManager : MonoBehaviour
{
    public static I18NManager instance;
    private Dictionary<string, Localization> langDict = new Dictionary<string, Localization>();
    public bool initFinish = false;

    private readonly List<I18NText> i18nTextList = new List<I18NText>();

    private readonly List<I18NImage> i18nImageList = new List<I18NImage>();

    private string[] languageArr = new[] {"cn", "en", "tw"};

    //语言Id获取
    public int LanguageIndex {
        get
        {
            int index = -1;
            for (int index1 = 0; index1 < languageArr.Length; index1++)
            {
                if (curLanguage.Name == languageArr[index1])
                {
                    index = index1;
                    break;
                }
            }
            return index;
        }
        private set { }
    }

    /// <summary>
    /// Starts as the cn field; ChangeLang replaces it only with a field that exists on
    /// Localization.
    /// </summary>
    public FieldInfo curLanguage = typeof(Localization).GetField("cn"); //默认中文
    private Font tempCnFont;
    private Font tempEnFont;
    private Font tempTwFont;
    /// <summary>
    /// Each font loads on first use and is cached in its temp field after that.
    /// </summary>
    public Font cnFont
    {
        get
        {
            if (tempCnFont == null)
            {
                tempCnFont = ResourceManager.instance.GetResource<Font>("Fonts/HYKaiTiJ");
            }
            return tempCnFont;
        }
    }

    public Font enFont
    {
        get
        {
            if (tempEnFont == null)
            {
                tempEnFont = ResourceManager.instance.GetResource<Font>("Fonts/HYKaiTiJ");
            }

            return tempEnFont;
        }
    }
    
    public Font twFont
    {
        get
        {
            if (tempTwFont == null)
            {
                tempTwFont = ResourceManager.instance.GetResource<Font>("Fonts/HYKaiTiF");
            }

            return tempTwFont;
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public void Init()
    {
        // Runs only once; later calls return early, so the dictionary is not filled twice, where
        // Add would throw on the repeated ids.
        if (initFinish) return;
        var source = PelmeVio.DataClass.BinaryDataManager.Instance.GetTable<LocalizationContainer>().dataDic;
        //每一句话 如果有\n 会在这里替换
        for (var i = 0; i < source.Values.Count; i++)
        {
            var temp = source.Values.ElementAt(i);
            FieldInfo[] fields = temp.GetType().GetFields();
            foreach (FieldInfo f in fields)
            {
                // Every public field is cast to string, and a backslash followed by n in the table
                // text becomes a real line break.
                f.SetValue(temp, ((string) f.GetValue(temp)).Replace("\\n", "\n"));
            }

            langDict.Add(temp.id, temp);
        }

        initFinish = true;
    }

    public void ChangeLang(string language)
    {
        // The name must match a Localization field such as en; an unknown name is logged and
        // ignored, and switching to the current language returns before any refresh.
        bool setSuccess = false;
        foreach (FieldInfo t in typeof(Localization).GetFields())
        {
            if (t.Name == language)
            {
                setSuccess = true;
                break;
            }
        }

        if (!setSuccess)
        {
            Debug.LogError("Error Language Key : " + language);
            return;
        }

        var fieldInfo = typeof(Localization).GetField(language);

        if (curLanguage.Name == fieldInfo.Name)
        {
            return;
        }

        curLanguage = fieldInfo;

        // Every registered text and image refreshes against the new field.
        for (var i = 0; i < i18nTextList.Count; i++)
        {
            i18nTextList[i].Refresh();
        }
        
        for(var i = 0; i < i18nImageList.Count; ++i)
        {
            i18nImageList[i].Refresh();
        }
    }
    
    public string GetText(string key)
    {
        if (!langDict.ContainsKey(key))
        {
            Debug.LogError("Error Key : " + key);
            return "Error Key : " + key;
        }

        string temp;
        // For tw the entry's cn field is read; other languages read their own field through
        // reflection. A missing key or an empty value returns a message string instead of
        // throwing.
        if(curLanguage.Name == "tw")
        {
            temp = langDict[key].cn;
        }
        else
        {
            temp = (string)curLanguage.GetValue(langDict[key]);
        }
        if (string.IsNullOrEmpty(temp))
        {
            Debug.Log("找不到语言：" + key + " " + curLanguage.Name);
            return "找不到语言：" + key + " " + curLanguage.Name;
        }

        return temp;
    }

    public void RegisterText(I18NText i18nText)
    {
        // Registration ignores duplicates, and unregistering an absent item does nothing, so
        // repeated calls are harmless.
        if (i18nTextList.Contains(i18nText))
            return;
        i18nTextList.Add(i18nText);
    }

    public void RegisterImage(I18NImage i18nImage)
    {
        if (i18nImageList.Contains(i18nImage))
            return;
        i18nImageList.Add(i18nImage);
    }
    
    public void UnregisterText(I18NText i18nText)
    {
        if (!i18nTextList.Contains(i18nText))
            return;
        i18nTextList.Remove(i18nText);
    }
    
    public void UnregisterImage(I18NImage i18nImage)
    {
        if (!i18nImageList.Contains(i18nImage))
            return;
        i18nImageList.Remove(i18nImage);
    }

    void Update()
    {
        // Holding C or E and pressing N switches to cn or en; holding T and pressing W switches to
        // tw.
        if (Input.GetKey(KeyCode.C) && Input.GetKeyDown(KeyCode.N))
        {
            ChangeLang("cn");
        }

        if (Input.GetKey(KeyCode.E) && Input.GetKeyDown(KeyCode.N))
        {
            ChangeLang("en");
        }

        if (Input.GetKey(KeyCode.T) && Input.GetKeyDown(KeyCode.W))
        {
            ChangeLang("tw");
        }
    }

    public static string FindId(string chinese)
    {
       // Reverse lookup from cn text to id: returns the first matching key in dictionary order, or
       // the empty result when nothing matches.
       foreach (var item in I18NManager.instance.langDict)
        {
            if (item.Value.cn == chinese)
            {
                return item.Key;
            }
        }

        return "";
    }
}
