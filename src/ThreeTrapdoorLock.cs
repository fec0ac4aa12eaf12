/*
 * Clickable element that, after the base click handling, invokes the optional callback stored by
 * SetContent, if one is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Spine.Unity;
using Spine;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine.Events;

public class ThreeTrapdoorLock : ClickableUI
{
    private Util.NoneParamFunction callback;
    public override void PointerClickDetailOperation()
    {
        base.PointerClickDetailOperation();
        callback?.Invoke();
    }
    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }
}
