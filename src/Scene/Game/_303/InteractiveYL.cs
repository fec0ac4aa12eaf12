/*
 * Makes the YL object clickable. 1.5 s after enabling, it finds J8's first child and subscribes to
 * dialog closing. Closing 500458 opens the ChapterThreePhoto page; closing 500455 shows the player
 * at that child's position and fades the child out. Clicking hides the player, fades the child in
 * and shows dialog 500455 when tool 1200079 is held; otherwise it falls back to the base click.
 * Tool 1200082 is removed either way.
 */
using UnityEngine;
using UnityEngine.Events;

namespace Scene.Game._303
{
    public class InteractiveYL : ClickableObject
    {
        UnityAction<int> callback;

        GameObject zcyBack;

        private void OnEnable()
        {
            Util.DelayExecuteWithSecond(1.5f, () =>
            {
                zcyBack = GameObject.Find("J8").transform.GetChild(0).gameObject;
                callback = (id) =>
                {
                    if (id == 500458)
                    {
                        QA.interfaceUIMan.ShowPage("ChapterThreePhoto");
                    }
                    if (id == 500455)
                    {
                        PlayerControl.instance.Show(zcyBack.transform.position, 1f, 0, null);
                        Util.FadeOutSkeleton(zcyBack, "", 0f, null);
                    }
                };
                QA.dialogUI.closeSpeakcallback += callback;
            });

        }

        /// <summary>
        /// zcyBack is assigned only after the 1.5 s delay in OnEnable, so a click relies on that
        /// delay having passed.
        /// </summary>
        public override void PointerClickDetailOperation()
        {
            PlayerControl.instance.Hide(0.5f);
            Util.FadeInSkeleton(zcyBack, "idle", 0f, null);
            if (DataUtil.HasTool(1200079))
            {
                QA.dialogUI.ShowDialog(500455);
            }
            else
            {
                base.PointerClickDetailOperation();
            }
            DataUtil.RemoveTool(1200082);
        }

        private void OnDisable()
        {
            QA.dialogUI.closeSpeakcallback -= callback;
        }
    }
}
