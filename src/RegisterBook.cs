/*
 * Plays the signing of a register book. One click writes the name in, and after a series of sounds
 * and delays it swaps mascot children in the scene and records task 300342. OnEnable restores the
 * signed or unsigned look from that task and maps the controller's Action1 to the same button
 * click. Update shows the tip only in console operating mode.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RegisterBook : MonoBehaviour
{
    public GameObject tipObj;
    public Image nameImage;
    public Button clickButton;
    private bool canClick = true;
    private KeystrokeLayer layer;
    private void Start()
    {
        clickButton.onClick.AddListener(async () =>
        {
            // canClick makes the sequence run once even if another click arrives during the
            // awaits; the button is also made non-interactable.
            if (!canClick)
            {
                return;
            }
            canClick = false;
            clickButton.interactable = false;
            QA.interfaceUIMan.SetExitState(false);
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Writing voice");
            await nameImage.DOFade(1f, 1.5f).SetEase(Ease.Linear);
            await UniTask.Delay(TimeSpan.FromSeconds(3f));
            await SoundManager.instance.AsyncPlayEffect("Music/2 ChapterTwo/Section 1/ASE_Household Oven Door Open 01");
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Chicken management head falls off");
            // Looks up the scene object by name; the child ShaoNG_wj_pian_jiXiangWu1 is hidden,
            // ShaoNG_wj_pian_jiXiangWu3 and ShaoNG_wj_pian_jiXiangWu4 are shown, and other
            // children are left as they are.
            Transform targetTransform = GameObject.Find("ShaoNG_wj_pian_jiXiangWu").transform;
            for (int i = 0; i < targetTransform.childCount; i++)
            {
                if (targetTransform.GetChild(i).name == "ShaoNG_wj_pian_jiXiangWu1")
                {
                    targetTransform.GetChild(i).gameObject.SetActiveFast(false);
                }
                else if (targetTransform.GetChild(i).name == "ShaoNG_wj_pian_jiXiangWu3")
                {
                    targetTransform.GetChild(i).gameObject.SetActiveFast(true);
                }
                else if (targetTransform.GetChild(i).name == "ShaoNG_wj_pian_jiXiangWu4")
                {
                    targetTransform.GetChild(i).gameObject.SetActiveFast(true);
                }
            }
            QA.interfaceUIMan.HideAllPage();
            await UniTask.Delay(TimeSpan.FromSeconds(0.5f));
            // The task is added last, so a later enable opens the book already signed.
            QA.taskMan.AddTaskId(300342);
        } );
    }
    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300342))
        {
            canClick = false;
            clickButton.interactable = false;
            nameImage.color = Util.GetColorFromString("#FFFFFF", 1f);
        }
        else
        {
            clickButton.interactable = true;
            nameImage.color = Util.GetColorFromString("#FFFFFF", 0f);
        }
        layer = KeystrokeManager.FindBaseUILayer(transform);
        // The condition retries the layer lookup and reports whether a layer exists; the
        // registration action relies on that layer.
        Util.DelayExecuteByMono(this, () =>
        {
            layer.RegisterHandle(InControl.InputControlType.Action1, null, (InControl.InputControl inputControl) =>
            {
                clickButton.onClick.Invoke();
            }
            );
        }, () =>
        {
            if (layer == null)
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
            }
            return layer != null;
        }
        );
    }
    private void Update()
    {
        tipObj.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Console);
    }
}
