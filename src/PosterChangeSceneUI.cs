/*
 * Shows and hides a transition image by tweening its material's "_Delta" float over half a second,
 * to 1 when showing and to -2 when hiding.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PosterChangeSceneUI : MonoBehaviour
{
    public Image posterShaderImage;

    public async UniTask AsyncShow()
    {
        gameObject.SetActiveFast(true);
        await posterShaderImage.material.DOFloat(1, "_Delta", 0.5f);
    }

    public async UniTask AsyncHide()
    {
        await posterShaderImage.material.DOFloat(-2, "_Delta", 0.5f);
        // The object is deactivated only after the hide tween has been awaited, so the fade-out
        // stays visible.
        gameObject.SetActiveFast(false);
    }
}
