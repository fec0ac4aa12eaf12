/*
 * Shows a dialog speaker's name and, when the entry has a face name, a portrait loaded from the
 * resource manager; colorList holds the tint for inactive at index 0 and for active at index 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogAvatarUI : MonoBehaviour
{
    public Image paintingImage;
    public Image nameImage;
    public Text nameText;

    public List<Color> colorList;

    public void SetContent(DialogContentInfo contentInfo, bool active)
    {
        gameObject.SetActive(true);
        nameImage.gameObject.SetActiveFast(active);
        // A non-empty extraName replaces name as the text ID.
        nameText.text = I18NManager.instance.GetText(string.IsNullOrEmpty(contentInfo.extraName) ? contentInfo.name : contentInfo.extraName);
        if (!string.IsNullOrEmpty(contentInfo.faceName))
        {
            var location = "Sprite/Character/" + contentInfo.faceName;
            var sprite = QA.resourceMan.GetResource<Sprite>(location);
            paintingImage.sprite = sprite;
            SetAvatarState(true);
            // SetAvatarState just turned the name image on, so this puts back the caller's choice.
            nameImage.gameObject.SetActiveFast(active);
        }
        else
        {
            paintingImage.gameObject.SetActiveFast(false);
            // With no portrait, only the name plate is tinted active.
            SetNameState(true);
        }
    }

    public void SetNameState(bool isActive)
    {
        nameImage.color = isActive ? colorList[1] : colorList[0];
    }

    public void SetAvatarState(bool active)
    {
        if (active)
        {
            paintingImage.gameObject.SetActiveFast(true);
            paintingImage.SetNativeSize();
            nameImage.gameObject.SetActiveFast(true);
            nameImage.SetNativeSize();
        }
        paintingImage.color = active ? colorList[1] : colorList[0];
        nameImage.color = active ? colorList[1] : colorList[0];
    }
}
