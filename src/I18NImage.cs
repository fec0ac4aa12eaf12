/*
 * Swaps an Image's sprite for the current language: Awake waits for I18NManager to finish
 * initialising, registers so that ChangeLang can call Refresh, and refreshes once.
 */
using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

public class I18NImage : MonoBehaviour
{
    public string imageName;

    private Image image;
    public bool isNativeSize = true;
    private async void Awake()
    {
        image = GetComponent<Image>();
        await UniTask.WaitUntil(() => I18NManager.instance.initFinish);
        I18NManager.instance.RegisterImage(this);
        Refresh();
    }

    public void Refresh()
    {
        // The path uses the language name as a folder, so en gives Language/en/name.png; if that
        // is missing the cn sprite is tried, and if neither exists the current sprite stays.
        var imgPath = $"Assets/AssetBundle/Sprite/Language/{I18NManager.instance.curLanguage.Name}/{imageName}.png";
        var defaultImgPath = $"Assets/AssetBundle/Sprite/Language/cn/{imageName}.png";
        Sprite newSprite = QA.resourceMan.GetResourceByFullPath<Sprite>("Sprite", imgPath);

        if (newSprite == null)
        {
            newSprite = QA.resourceMan.GetResourceByFullPath<Sprite>("Sprite", defaultImgPath);
        }

        if (newSprite != null)
        {
            image.sprite = newSprite;
            if (isNativeSize)
            {
                image.SetNativeSize();
            }
        }
    }

    private void OnDestroy()
    {
        I18NManager.instance.UnregisterImage(this);
    }
}
