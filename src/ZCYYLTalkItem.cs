/*
 * A clickable speech bubble whose localized text is split into one shaking object per character. A
 * click advances the shared ZCYYLTalk stage, starts the horror effect, fades the bubble and sends
 * every character drifting away. Hovering swaps the bubble sprite.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using System;

public class ZCYYLTalkItem : BasePointer
{
    public ZCYYLTalk talk;
    public UnityEngine.Object talkWordPrefab;
    public string key;

    public Sprite backgroundSprite;    
    public Sprite normalSprite;

    public HorizontalLayoutGroup horizontalLayoutGroup;
    public Image image;
    List<ZCYYLTalkWord> wordList;

    private void OnEnable()
    {
        horizontalLayoutGroup.spacing = I18NManager.instance.curLanguage.Name == "en" ? -11 : 0;
        // Each enable rebuilds the characters, so objects from the previous build are destroyed
        // first.
        if (wordList != null)
            foreach (ZCYYLTalkWord oldWord in wordList)
                if (oldWord != null)
                    Destroy(oldWord.gameObject);
        wordList = new List<ZCYYLTalkWord>();
        string text = I18NManager.instance.GetText(key);
        for (int i = 0; i < text.Length; i++)
        {
            GameObject wordObj = Instantiate(talkWordPrefab) as GameObject;
            // Passing false keeps the prefab's local layout under the bubble.
            wordObj.transform.SetParent(transform, false);
            wordObj.GetComponent<Text>().text = text.Substring(i, 1);
            var word = wordObj.GetComponent<ZCYYLTalkWord>();
            wordList.Add(word);
            // Each character reads talk.stage every frame, so it must share this item's ZCYYLTalk.
            word.talk = talk;
        }
    }

    public override void OnPointerClick(PointerEventData eventData)
    {
        // Turning off the raycast target makes the bubble ignore further clicks.
        image.raycastTarget = false;
        base.OnPointerClick(eventData);
        // The effect starts only if it is not already playing, so clicking several bubbles does
        // not layer copies.
        if (!SoundManager.instance.IsEffectPlaying("Music/3 ChapterThree/Section 5/Horror music002"))
            SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 5/Horror music002");

        talk.GetItemClick();
        image.DOFade(0, 2).SetEase(Ease.Linear);
        // Without this, the layout group would keep resetting character positions while they move.
        GetComponent<HorizontalLayoutGroup>().enabled = false;
        foreach (ZCYYLTalkWord talkWord in wordList)
        {
            talkWord.StartMove();
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        image.sprite = backgroundSprite;
    }
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        image.sprite = normalSprite;
    }
}
