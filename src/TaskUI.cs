/*
 * Shows the title of the last note in the user's note dictionary as a typed-out banner. Show waits
 * half a second, then waits until the player can move and the Fox skeleton object is inactive. It
 * then restarts the banner coroutine on GameController.manager, which owns it. The banner fades
 * in, types the title, holds for 2 s, fades out and deactivates itself.
 */
using System.Collections;
using System.Linq;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TaskUI : MonoBehaviour
{
    public Text descText;

    public CanvasGroup cg;
    
    private Coroutine taskCoroutine;

    public async void Show()
    {
        await UniTask.Delay(500);
        
        await UniTask.WaitUntil(() => PlayerControl.instance.CanControlMove && !Fox.instance.runtimeSkeletonAnimation.gameObject.activeInHierarchy);
        
        gameObject.SetActiveFast(true);

        // A running banner is stopped first, so repeated calls restart it rather than overlap.
        if (taskCoroutine != null)
        {
            GameController.manager.StopCoroutine(taskCoroutine);
        }
        
        taskCoroutine = GameController.manager.StartCoroutine(CompleteTaskUICor());
    }

    private IEnumerator CompleteTaskUICor()
    {
        descText.text = "";

        // Takes the last entry in enumeration order; with an empty dictionary, count is -1 and the
        // title stays empty.
        var count = GameController.manager.userInfo.noteDict.Count - 1;

        var taskTitle = "";
        
        if (count >= 0)
        {
            taskTitle = I18NManager.instance.GetText(GameController.manager.userInfo.noteDict.ElementAt(count).Value.title);
        }

        cg.SetCanvasGroupState(false);
        
        var fade1Tween = cg.DOFade(1, 0.5f);

        yield return fade1Tween.WaitForCompletion();
        
        // Types at 0.05 s per character, so a 20-character title takes 1 s.
        var task1Tween = descText.DOText(taskTitle, taskTitle.Length * 0.05f, true).SetEase(Ease.Linear);

        yield return task1Tween.WaitForCompletion();

        yield return new WaitForSeconds(2);

        var fade0Tween = cg.DOFade(0, 0.5f);

        yield return fade0Tween.WaitForCompletion();

        gameObject.SetActiveFast(false);
    }
}
