/*
 * Handles one homework question. Whenever any HomeworkMessage is published, it rebuilds curAnswer
 * by joining each toggle group's chosen index in list order. The confirm button first checks that
 * every group has a choice, then compares the joined string with correctAnswer. A wrong answer
 * half-fills the button and empties it again once the tip closes. A right answer locks the button,
 * fills it completely, and then passes index to the callback given through SetContent.
 */
using System.Collections.Generic;
using TinyMessenger;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace UI.Homework
{
    public class DetailHomework : MonoBehaviour
    {
        public List<HomeworkToggleGroup> toggleGroupsList = new List<HomeworkToggleGroup>();
        public Button affirmBtn;
        public ScrollRect scrollRect;

        public string correctAnswer;

        public int index;
        private string curAnswer;

        private TinyMessageSubscriptionToken token;
        private Util.IntParamFunction callback;

        private void Start()
        {
            token = QA.msgHub.Subscribe<HomeworkMessage>(m =>
            {
                curAnswer = "";
                // The answer is rebuilt from scratch on every message. For example, groups holding
                // "0", "2" and "1" give "021".
                for(int i=0;i<toggleGroupsList.Count;i++)
                {
                    curAnswer += toggleGroupsList[i].curAnswer;
                }
            });

            affirmBtn.onClick.AddListener(()=> 
            {
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/squibble01short0", false, 1f, 0f, null);

                // If any group is unanswered, a tip is shown and the wrong-answer branch is
                // skipped, so an incomplete answer gets only this tip.
                bool canSubmit = true;
                for(int i=0;i< toggleGroupsList.Count;i++)
                {
                    if(toggleGroupsList[i].curAnswer == "")
                    {
                        canSubmit = false;
                        QA.dialogUI.ShowTip("100001_common_31");
                        break;
                    }
                }

                if(curAnswer != correctAnswer && canSubmit)
                {
                    FadeImage(0.45f);
                    QA.dialogUI.ShowTip("100001_common_32",()=> {
                        FadeImage(0);
                    });
                }
                else if (curAnswer == correctAnswer)
                {
                    // Disabled before the fade so the answer can't be submitted again while the
                    // fill animates.
                    affirmBtn.interactable = false;
                    FadeImage(1, () =>
                    {
                        callback?.Invoke(index);
                    });
                }


            });
        }

        public void SetContent(Util.IntParamFunction callback = null)
        {
            this.callback = callback;
        }

        private void OnDestroy()
        {
            // Drops the hub subscription so later messages don't reach a destroyed object.
            QA.msgHub.Unsubscribe(token);
        }

        private void FadeImage(float target,Util.NoneParamFunction callback = null)
        {
            // Tweens the button image's fillAmount from its current value to target over 0.8 s,
            // then runs the optional callback.
            DOTween.To(() => affirmBtn.image.fillAmount, x => affirmBtn.image.fillAmount = x, target, 0.8f).OnComplete(() =>
            {
                callback?.Invoke();
            });
        }
    }
}
