/*
 * Animates a tip for one article: on a matching ShowTipLabelMessage, a line fills and the
 * localized title types out on one side, and a hide message clears both sides. OnEnable resets the
 * display and caches the title. It turns the object off when the current section is in sectionList
 * or the task manager already has the article's current feedback task, and a FinishTaskMessage for
 * that task does the same.
 */
using DG.Tweening;
using System.Collections.Generic;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;

namespace RalnoVik
{
    public class TipLabel : MonoBehaviour
    {
        public bool isLeft;
        public List<Image> lineList;
        public List<Text> textList;
        public int articleId;
        private string mText;
        public List<int> sectionList = new List<int>();
        private TinyMessageSubscriptionToken mToken, token;
        private DG.Tweening.Sequence mSequence;
        void OnEnable()
        {
            Hide();
            if (!QA.articleMan.articleBaseInfoDict.ContainsKey(articleId))
            {
                Debug.LogError("TipLabel无数据");
                return;
            }
            var article = QA.articleMan.articleBaseInfoDict[articleId];
            // If the article lookup above fails, this is skipped and mText keeps its earlier
            // value.
            mText =I18NManager.instance.GetText(article.title);
            //没有任务的物品不执行隐藏
            if(QA.articleMan.GetCurFeedback(articleId) !=null)
            {
                if (sectionList.Contains(GameController.manager.envInfo.curSection) || QA.taskMan.HasTaskId(QA.articleMan.GetCurFeedback(articleId).taskId))
                {
                    gameObject.SetActiveFast(false);
                }
            }

        }
        void Hide()
        {
            // Clears both sides, so lineList and textList each need at least two entries.
            for (int i = 0; i < 2; i++)
            {
                lineList[i].DOFillAmount(0, 0);
                textList[i].text = "";
            }
        }
        private void Awake()
        {
            mToken = QA.msgHub.Subscribe<ShowTipLabelMessage>((m) =>
            {
                // An articleId of 0 never reacts to show messages.
                if (m.articleBaseId == articleId && articleId != 0)
                {
                    Show(m.isShow);
                }
            });
            token = QA.msgHub.Subscribe<FinishTaskMessage>((m) =>
             {
                 var feedback = QA.articleMan.GetCurFeedback(articleId);
                 if (feedback != null && m.id == feedback.taskId)
                 {
                     gameObject.SetActiveFast(false);
                 }
             });
        }
        void Show(bool objIsShow)
        {

            if (objIsShow)
            {
                mSequence = DOTween.Sequence();
                // Index 0 is the left side and 1 the right; the fill takes 0.05 s, then the text
                // types over 0.1 s.
                mSequence.Append(lineList[isLeft ? 0 : 1].DOFillAmount(1f, 0.05f));
                mSequence.Append(textList[isLeft ? 0 : 1].DOText(mText, 0.1f).SetEase(Ease.Linear));
                mSequence.Play();
            }
            else
            {
                // Kill(false) stops the tween without jumping to its end, so Hide can reset both
                // sides.
                if (mSequence != null)
                    mSequence.Kill(false);
                Hide();
            }

        }
        private void OnDestroy()
        {
            QA.msgHub.Unsubscribe(mToken);
            QA.msgHub.Unsubscribe(token);
        }
    }
}
