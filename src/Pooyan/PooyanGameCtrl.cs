/*
 * Routes keyboard and gamepad input for the running minigame. On enable it pushes its own
 * keystroke layer, and each handler checks whether PooyanGameController's menu panel is active to
 * choose between moving the shared selectPooyanBtn and driving the chick. Confirm keys click the
 * selected button or make the chick attack, Escape and the Options button pause, and the vertical
 * axis either walks the menu or sets the chick's move delta. OnDisable removes the layer again.
 */
using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;

namespace Pooyan
{
    public class PooyanGameCtrl : MonoBehaviour
    {

        KeystrokeLayer layer;
        private void OnEnable()
        {
            // Cached at enable time, so PooyanGameController.instance must already exist when this
            // component is enabled.
            List<PooyanBtn> pooyanBtnList = PooyanGameController.instance.pooyanBtnList;

            layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name, false);

            // Space is accepted here as well as both Enter keys.
            layer.RegisterKeys(new List<KeyCode>() { KeyCode.KeypadEnter, KeyCode.Return, KeyCode.Space },
            () =>
            {
                if (PooyanGameController.instance.pooyanMenuObj.activeInHierarchy)
                {
                    if (PooyanGameController.selectPooyanBtn != null)
                        PooyanGameController.selectPooyanBtn.ClickSelf();
                }
                else
                    // 小白菜攻击
                    PooyanGameController.instance.chickObj.ChickAttack();
            });
            layer.RegisterKey(KeyCode.Escape, () =>
            {
                PooyanGameController.instance.PauseGame();
            });

            layer.RegisterHandle(InControl.InputControlType.Action1, null, (InControl.InputControl inputControl) =>
            {
                if (PooyanGameController.instance.pooyanMenuObj.activeInHierarchy)
                {
                    if (PooyanGameController.selectPooyanBtn != null)
                        PooyanGameController.selectPooyanBtn.ClickSelf();
                }
                else
                    // 小白菜攻击
                    PooyanGameController.instance.chickObj.ChickAttack();
            });
            layer.RegisterHandle(InControl.InputControlType.Options, null, (InControl.InputControl inputControl) =>
            {
                PooyanGameController.instance.PauseGame();
            });


            // The first callback steps backward through the buttons or moves the chick with delta
            // 1; the second steps forward or uses delta -1.
            layer.RegisterAxis("Vertical", () =>
            {
                if (PooyanGameController.instance.pooyanMenuObj.activeInHierarchy)
                {
                    if (PooyanGameController.selectPooyanBtn == null)
                    {
                        for (int i = 0; i < pooyanBtnList.Count; i++)
                        {
                            if (!pooyanBtnList[i].gameObject.activeInHierarchy || !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                            PooyanGameController.selectPooyanBtn = pooyanBtnList[i];
                            return;
                        }
                    }
                    else
                    {
                        // Same wraparound search as PooyanGameController.Show: it keeps stepping
                        // back until an active button is found.
                        for (int i = (pooyanBtnList.IndexOf(PooyanGameController.selectPooyanBtn) - 1 + pooyanBtnList.Count) % pooyanBtnList.Count; i >= 0; i = (i - 1 + pooyanBtnList.Count) % pooyanBtnList.Count)
                        {
                            if (!pooyanBtnList[i].gameObject.activeInHierarchy || !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                            PooyanGameController.selectPooyanBtn = pooyanBtnList[i];
                            break;
                        }
                    }
                }
                else
                {
                    // 小白菜移动
                    PooyanGameController.instance.chickObj.UpdateMoveDelta(1);
                }
            }, () =>
            {
                if (PooyanGameController.instance.pooyanMenuObj.activeInHierarchy)
                {
                    if (PooyanGameController.selectPooyanBtn == null)
                    {
                        for (int i = 0; i < pooyanBtnList.Count; i++)
                        {
                            if (!pooyanBtnList[i].gameObject.activeInHierarchy || !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                            PooyanGameController.selectPooyanBtn = pooyanBtnList[i];
                            return;
                        }
                    }
                    else
                    {
                        // Scans forward only to the end of the list, wrapping to 0 only from the
                        // last entry.
                        for (int i = (pooyanBtnList.IndexOf(PooyanGameController.selectPooyanBtn) + 1) % pooyanBtnList.Count; i < pooyanBtnList.Count; i++)
                        {
                            if (!pooyanBtnList[i].gameObject.activeInHierarchy || !pooyanBtnList[i].gameObject.activeInHierarchy) continue;
                            PooyanGameController.selectPooyanBtn = pooyanBtnList[i];
                            break;
                        }
                    }
                }
                else
                {
                    // 小白菜移动
                    PooyanGameController.instance.chickObj.UpdateMoveDelta(-1);
                }
            }, () =>
            {
                // 小白菜移动
                if (!PooyanGameController.instance.pooyanMenuObj.activeInHierarchy)
                    PooyanGameController.instance.chickObj.UpdateMoveDelta(0);

            });

        }
        private void OnDisable()
        {
            // Removes the layer pushed in OnEnable, so each enable starts from a single fresh
            // layer.
            QA.keystrokeMan.RemoveLayer(layer);
        }
    }
}
