/*
 * Turns the listed lights off when the interface page stack becomes non-empty and back on when it
 * empties. The isOpenInterfaceUI flag makes it act only on that change, not every frame. With core
 * graphics, lights named as volumetric spot lights are switched off at start and dropped from the
 * list, so they are never turned back on.
 */
using System.Collections.Generic;
using UnityEngine;

/*
    2帧场景，3频空间
    任务1.3：找指南针，2云空间，冰雪女王，左侧序列按钮操作台
*/
public class Day03InterfaceUILightController : MonoBehaviour
{
    public List<GameObject> lights;
    private bool isOpenInterfaceUI;

    private void Start()
    {
        for (int i = 0; i < lights.Count; i++)
        {
            // 当前遍历到的灯光
            GameObject light = lights[i].gameObject;
            // 如果当前应用了核显 且 灯光的名字为 Volumetric Spot Light 体积点光
            if (GameController.manager.isCoreGraphics && light.name == "Volumetric Spot Light")
            {
                // 设置灯光关闭 并移除遍历灯光
                light.SetActiveFast(false);
                lights.RemoveAt(i);
                // Stepping back after RemoveAt keeps the element that shifted into slot i from
                // being skipped.
                i--;
            }
        }
    }
    
    // 每帧判断是否打开UI界面
    private void Update()
    {
        // 如果左侧序列按钮操作台打开中
        if (GameController.manager.interfaceUIManager.activePageStack.Count > 0)
        {
            // 判断在UI界面中，则不执行操作
            if (isOpenInterfaceUI)
            {
                return;
            }

            isOpenInterfaceUI = true;
            // 将网格中的灯光全部关闭
            for (int j = 0; j < lights.Count; j++)
            {
                lights[j].SetActiveFast(false);
            }

            return;
        }

        // 判断是否在UI界面中
        if (!isOpenInterfaceUI)
        {
            return;
        }

        isOpenInterfaceUI = false;
        // 如果任务界面、UI打开的物品界面被关闭，则把灯光打开
        for (int i = 0; i < lights.Count; i++)
        {
            lights[i].SetActiveFast(true);
        }
    }
}
