/*
 * Holds shared art assets: role materials, and cursor image lists in feedback icon order. Init
 * restores full alpha on the role materials and picks the sprite list that cursor lookups use in
 * the current operating mode.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommonDataManager : MonoBehaviour
{
    public List<Material> roleMaterialList = new List<Material>();

    /// <summary>
    /// 地图上的鼠标指针图片 - 按Feedback_ICON的数值顺序排列
    /// </summary>
    public List<Texture2D> mouseCursorSpriteList;

    /// <summary>
    /// 移动端的鼠标指针图片 - 按Feedback_ICON的数值顺序排列
    /// </summary>
    public List<Sprite> mobileMouseSpriteList;

    /// <summary>
    /// 单机端的鼠标的图片 - 按Feedback_ICON的数值顺序排列
    /// </summary>
    public List<Sprite> standaloneMouseSpriteList;

    public Texture2D normalMouseCursorSprite;

    public List<Sprite> curMouseSpriteList;


    public void Init()
    {
        //因为这个材质球是共享的，进入场景时，唯独兔子的时候，透明度是过渡值，要还原
        for (int i = 0; i < roleMaterialList.Count; i++)
        {
            if (roleMaterialList[i].HasProperty("_Color"))
            {
                var col = roleMaterialList[i].GetColor("_Color");
                roleMaterialList[i].SetColor("_Color", new Color(col.r, col.g, col.b, 1));
            }
        }
        // Clearing means a later Init leaves the materials alone unless the list is filled again.
        roleMaterialList.Clear();

        // Any mode other than Standalone, Console included, uses the mobile sprites.
        if (GameController.manager.operatingMode == OperatingMode.Standalone)
        {
            curMouseSpriteList = standaloneMouseSpriteList;
        }
        else
        {
            curMouseSpriteList = mobileMouseSpriteList;
        }
    }
}
