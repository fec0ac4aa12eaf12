/*
 * Shows a "new tool" toast for each tool passed to SetContent. Tools are queued, and a single
 * coroutine drains the queue: it sets the name and icon, plays a sound, fades in for 0.5 s, holds
 * for 2 s and fades out for 0.5 s. isPlayingTween keeps a second coroutine from starting, and the
 * object deactivates itself when the queue is empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class NewToolUI : MonoBehaviour
{
    public Image itemImage;

    public CanvasGroup newItemCg;
    
    public Text nameText;
    
    /// <summary>
    /// A tool that is already waiting is ignored, but one on screen has been dequeued and can be
    /// queued again.
    /// </summary>
    private Queue<ToolInfo> toolInfoQueue = new Queue<ToolInfo>();
    
    private bool isPlayingTween;

    public void SetContent(ToolInfo toolInfo)
    {
        if (toolInfoQueue.Contains(toolInfo))
        {
            return;
        }

        toolInfoQueue.Enqueue(toolInfo);
        
        gameObject.SetActiveFast(true);

        // A tool added while the coroutine runs is picked up by its while loop.
        if (!isPlayingTween)
        {
            isPlayingTween = true;
            
            StartCoroutine(PlayAddToolTween());
        }
    }
    
    private IEnumerator PlayAddToolTween()
    {
        while (toolInfoQueue.Count > 0)
        {
            var toolInfo = toolInfoQueue.Dequeue();
            
            nameText.text = I18NManager.instance.GetText(toolInfo.titleId);

            var colorFilterImageStr = "Sprite/Icon/" + toolInfo.quickUsedImageName;
            
            itemImage.sprite = QA.resourceMan.GetResource<Sprite>(colorFilterImageStr);

            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 2/WPhuis");

            newItemCg.alpha = 0;
            
            var fadeInTween = DOTween.To(() => newItemCg.alpha, x => newItemCg.alpha = x, 1, 0.5f);
            
            yield return new WaitUntil(() => !fadeInTween.IsPlaying());

            yield return new WaitForSeconds(2);
            
            var fadeOutTween = DOTween.To(() => newItemCg.alpha, x => newItemCg.alpha = x, 0, 0.5f);
            
            yield return new WaitUntil(() => !fadeOutTween.IsPlaying());
        }
        
        gameObject.SetActiveFast(false);
            
        isPlayingTween = false;
    }
    
    /// <summary>
    /// Deactivation stops the coroutine, so the alpha and flag are reset here to let the next
    /// SetContent start fresh; queued tools remain for that run.
    /// </summary>
    private void OnDisable()
    {
        newItemCg.alpha = 0;
        gameObject.SetActiveFast(false);

        isPlayingTween = false;
    }
}
