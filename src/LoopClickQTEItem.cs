/*
 * One visual layout of the alternating two-key QTE, chosen by its type, with a left and a right
 * key image and a progress bar. UpdateKey shows the key at index with its pressed sprite and the
 * other with its normal sprite; e.g. index 0 highlights the left image. Standalone mode uses the
 * keyboard sprites and any other mode uses the controller sprites, both indexed 0 for left and 1
 * for right.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoopClickQTEItem : MonoBehaviour
{
    public ClickQTEType type;

    public RectTransform progressBarMask;
    public RectTransform progressBarFill;

    public Sprite[] normalKeyboardSpriteArr;
    public Sprite[] normalHandleSpriteArr;

    public Transform keyGroup;
    public Sprite[] pressKeyBoardSpriteArr;
    public Sprite[] pressHandleSpriteArr;

    public Image leftImage;
    public Image rightImage;

    public void UpdateKey(int index)
    {
        leftImage.sprite = GetCurrentSprite(GameController.manager.operatingMode, 0, index != 0);
        leftImage.SetNativeSize();

        rightImage.sprite = GetCurrentSprite(GameController.manager.operatingMode, 1, index != 1);
        rightImage.SetNativeSize();
    }

    private Sprite GetCurrentSprite(OperatingMode mode, int idx, bool isNormal)
    {
        if (mode == OperatingMode.Standalone)
        {
            return isNormal ? normalKeyboardSpriteArr[idx] : pressKeyBoardSpriteArr[idx];
        }
        else
        {
            return isNormal ? normalHandleSpriteArr[idx] : pressHandleSpriteArr[idx];
        }
    }
}
