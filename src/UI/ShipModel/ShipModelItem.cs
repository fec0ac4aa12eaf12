/*
 * One piece of a ship model that is put together by using tools on it. The glue tool 1200013 is
 * removed from the inventory and broadcast as an AddGlueMessage, which every subscribed item
 * handles through UseGlue. Any other tool is recorded and slides the model piece to its target,
 * raising the shared ShipModel.index and running the SetContent callback when the count reaches 3.
 * The saved ShipModelItemMidMsgInfo entry under this item's id restores either state in OnEnable,
 * and exit is blocked while the animations run.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.ShipModel
{
    public class ShipModelItem : ClickableUI
    {
        public Image shadow;

        public Image guleImage;

        public Image guleIcon;
        
        public GameObject shipModelGo;
        
        public Transform target;
        
        public Transform endtransform;
        
        public CanvasGroup canvasGroup;

        public TipUI tipUI;

        /// <summary>
        /// Set when the glue animation finishes; after that, further glue messages are ignored.
        /// </summary>
        private bool isUsedGule;

        /// <summary>
        /// True while the glue animation plays, and Update hides tipUI during that time.
        /// </summary>
        private bool isUsingGule;

        private Util.NoneParamFunction callback;

        /// <summary>
        /// 中途信息存储
        /// </summary>
        ShipModelItemMidMsgInfo shipModelItemMidMsgInfo;

        private TinyMessenger.TinyMessageSubscriptionToken token;

        /// <summary>
        /// Set only on the item that received the glue tool, and it picks the UseGlue branch with
        /// the icon fade-in and sound; other items take the delayed branch.
        /// </summary>
        private bool showGlue;
        /// <summary>
        /// 当前所属界面层
        /// </summary>
        KeystrokeLayer layer;
        protected override void Start()
        {
            base.Start();
            // Subscribed here and removed in OnDestroy.
            token = QA.msgHub.Subscribe<AddGlueMessage>(m =>
            {
                UseGlue(m.toolInfo);
            });
        }

        private void OnDestroy()
        {
            QA.msgHub.Unsubscribe(token);
        }

        private void OnEnable()
        {
            shipModelItemMidMsgInfo = DataUtil.GetMidMsgInfo<ShipModelItemMidMsgInfo>("shipModel");
            Debug.LogError(shipModelItemMidMsgInfo.ToString());
            // A saved 1200013 means glue was applied, so the glue image is restored at full alpha
            // at once; any other saved tool means the piece was installed, so the shadow is hidden
            // and the model is snapped into place.
            if (shipModelItemMidMsgInfo.shipModelItemInfoDict.ContainsKey(id))
            {
                if (shipModelItemMidMsgInfo.shipModelItemInfoDict[id] == 1200013)
                {
                    isUsedGule = true;
                    isUsingGule = false;
                    guleImage.gameObject.SetActiveFast(true);
                    guleImage.DOFade(1f, 0f);
                }
                else
                {
                    shadow.gameObject.SetActiveFast(false);
                    shipModelGo.transform.localPosition = target.localPosition;
                    canvasGroup.alpha = 1f;
                }
            }
            // SetExitState calls pass this layer, and it stays null until a base UI layer can be
            // found.
            Util.DelayExecute(()=>
            {
                layer = KeystrokeManager.FindBaseUILayer(transform);
            }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
        }

        public override bool SpecialJudge(ToolInfo toolInfo)
        {
            // The base check decides once glue is on this item or when the tool is the glue
            // itself; otherwise tip 100002_common_214 is shown and true is returned.
            if (isUsedGule || toolInfo.id == 1200013)
            {
                return base.SpecialJudge(toolInfo);
            }

            if (isUsedGule && toolInfo.id != 1200013)
            {
                return true;
            }

            QA.articleMan.articleBaseInfoDict[id].interactionProps.Contains(toolInfo.id);
            QA.dialogUI.ShowTip("100002_common_214");

            return true;
        }

        public override void ToolUpOperation(ToolInfo toolInfo)
        {
            base.ToolUpOperation(toolInfo);
            if (toolInfo.id == 1200013)
            {
                // The glue card is removed before broadcasting, so it can be used only once.
                showGlue = true;
                // 只要使用了，这张卡就应该被清除掉
                DataUtil.RemoveTool(1200013);
                QA.msgHub.Publish<AddGlueMessage>(new AddGlueMessage(toolInfo));
            }
            else
            {
                // The tool id is saved under this item's id so OnEnable can restore the installed
                // state.
                shipModelItemMidMsgInfo.shipModelItemInfoDict[id] = toolInfo.id;
                Debug.LogError($"id: {id}===toolId: {toolInfo.id}");
                shadow.gameObject.SetActiveFast(false);
                QA.interfaceUIMan.SetExitState(false, layer);
                // The canvas fades in over 0.8 s, then the model slides to its target in 0.6 s,
                // after which a sound plays and the glue image fades out over 1 s.
                canvasGroup.DOFade(1f, 0.8f).OnComplete(() =>
                {
                    DOTween.To(() => shipModelGo.transform.localPosition, x => shipModelGo.transform.localPosition = x,
                        target.localPosition, 0.6f).OnComplete(() =>
                    {
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 4/install");
                        guleImage.DOFade(0f, 1f);
                        // This counter is static and shared by all items; the third install takes
                        // it from 2 to 3 and runs the callback instead of allowing exit again.
                        ShipModel.index++;
                        if (ShipModel.index >= 3)
                        {
                            callback?.Invoke();
                        }
                        else
                        {
                            QA.interfaceUIMan.SetExitState(true, layer);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// 使用涂抹器
        /// </summary>
        /// <param name="toolInfo"></param>
        private void UseGlue(ToolInfo toolInfo)
        {
            // Repeated messages are ignored while the animation plays or after it is done.
            if (isUsingGule || isUsedGule)
            {
                return;
            }

            QA.interfaceUIMan.SetExitState(false, layer);

            shipModelItemMidMsgInfo.shipModelItemInfoDict[id] = toolInfo.id;
            
            Debug.LogError($"id: {id}===toolId: {toolInfo.id}");
            
            // HandleUsed is called at the start and again when either branch finishes.
            GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);
            
            isUsingGule = true;
            guleIcon.gameObject.SetActiveFast(true);
            
            // The icon is made transparent at once before either branch animates it.
            guleIcon.DOFade(0f, 0);
            if (showGlue)
            {
                // The icon fades in over 1 s, then the glue image fades from 0 to 1 while it moves
                // to endtransform; after a final 1 s fade-out the flags are set and exit is
                // allowed again.
                guleIcon.DOFade(1f, 1f).OnComplete(() =>
                {
                    guleImage.gameObject.SetActiveFast(true);
                    guleImage.DOFade(0, 0);
                    guleImage.DOFade(1, 1f);

                    SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 4/ZombieEat01");
                    
                    DOTween.To(()=>guleIcon.transform.localPosition, x=>guleIcon.transform.localPosition = x, endtransform.localPosition, 1).OnComplete(() =>
                    {
                        guleIcon.DOFade(0f, 1f).OnComplete(() =>
                        {
                            isUsedGule = true;
                            isUsingGule = false;
                        
                            GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);
                            QA.interfaceUIMan.SetExitState(true, layer);
                        });
                    });
                });
            }
            else
            {
                // 由于video有1s的停顿, 这里图片到达指定位置后声音时间需要考虑进来
                Util.DelayExecuteWithSecond(1f, () =>
                {
                    guleImage.gameObject.SetActiveFast(true);
                    guleImage.DOFade(0, 0);
                    guleImage.DOFade(1, 1f);
                    
                    DOTween.To(()=>guleIcon.transform.localPosition, x=>guleIcon.transform.localPosition = x, endtransform.localPosition, 1).OnComplete(() =>
                    {
                        Util.DelayExecuteWithSecond(1f, () =>
                        {
                            isUsedGule = true;
                            isUsingGule = false;
                    
                            GameController.manager.envInfo.HandleUsed(id, QA.toolMan.toolInfoDict[toolInfo.id].articleBaseId, true);
                        });
                    });
                });
            }
        }

        public void SetContent(Util.NoneParamFunction callback)
        {
            this.callback = callback;
        }

        private void Update()
        {
            // The tip is hidden only while glue is being applied.
            tipUI.gameObject.SetActiveFast(!isUsingGule);
        }
    }
}
