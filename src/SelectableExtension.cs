/*
 * Sets a Selectable's interactable flag only when the new value differs from the current one.
 */
using UnityEngine.UI;

/// <summary>
/// UGUI的Selectable扩展类，主要用于赋值前判断是否相同
/// </summary>
public static class SelectableExtension
{
    public static void SetInteractable(this Selectable b, bool s)
    {
        if(b.interactable != s)
            b.interactable = s;
    }
}
