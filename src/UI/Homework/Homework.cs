/*
 * Drives a two-page homework sheet. Start fills every label with localized text, hides all pages,
 * and shows the first one. It also sets each question's answer key and gives every DetailHomework
 * the same completion callback. When question 0 is completed, the sheet cross-fades to page 1.
 * Completing any other index records a task id and, after a tip, closes the "ChapterOneHomework"
 * page. Both lists need at least two entries, because indices 0 and 1 are used directly.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Homework
{
    public class Homework : MonoBehaviour
    {
        public List<GameObject> homeworkList = new List<GameObject>();
        public List<DetailHomework> detailHomeworkList = new List<DetailHomework>();
        public ScrollRect scrollRect;

        public Text primaryTitleText1;
        public Text secondaryTitleText1;
        public Text dateText1;
        public Text bottomText1;
        public Text firstQuestionText1;
        public Text secondQuestionText2;
        public Text dateText2;
        public Text bottomText2;
        public Text puzzleOneText1;
        public Text puzzleOneText2;
        public Text puzzleOneText3;
        public Text puzzleTwoText1;
        public Text puzzleTwoText2;
        public Text puzzleTwoText3;
        public Text puzzleTwoText4;

        private void Start()
        {
            primaryTitleText1.text = I18NManager.instance.GetText("100002_game_1");
            dateText1.text = I18NManager.instance.GetText("100002_game_15");
            bottomText1.text = I18NManager.instance.GetText("100002_game_2");
            firstQuestionText1.text = I18NManager.instance.GetText("100002_game_6");
            secondQuestionText2.text = I18NManager.instance.GetText("100002_game_10");
            dateText2.text = I18NManager.instance.GetText("100002_game_15");
            bottomText2.text = I18NManager.instance.GetText("100002_game_2");

            puzzleOneText1.text = I18NManager.instance.GetText("100002_program_60");
            puzzleOneText2.text = I18NManager.instance.GetText("100002_program_12");
            puzzleOneText3.text = I18NManager.instance.GetText("100002_program_36");
            puzzleTwoText1.text = I18NManager.instance.GetText("100002_game_11");
            puzzleTwoText2.text = I18NManager.instance.GetText("100002_game_12");
            puzzleTwoText3.text = I18NManager.instance.GetText("100002_game_13");
            puzzleTwoText4.text = I18NManager.instance.GetText("100002_game_14");

            // Every page is deactivated before page 0 is shown, so only one page starts visible.
            ResetHomeworkState();

            homeworkList[0].SetActiveFast(true);
            // A key is the sibling indices of the chosen toggles, concatenated in group order. For
            // example, "021" means the first group chose index 0, the second index 2 and the third
            // index 1.
            detailHomeworkList[0].correctAnswer = "021";
            detailHomeworkList[1].correctAnswer = "20";



            for (int i=0;i<detailHomeworkList.Count;i++)
            {
                // The callback receives the DetailHomework's own index field, not the loop
                // variable i. Which branch runs therefore depends on that field as set on each
                // question.
                detailHomeworkList[i].SetContent((int m) =>
                {
                    // A normalizedPosition of (0, 1) scrolls the view back to its top.
                    scrollRect.normalizedPosition = new Vector2(0, 1);
                    if(m == 0)
                    {
                        CanvasGroup homework1_canvasGroup = homeworkList[m].GetComponent<CanvasGroup>();
                        DOTween.To(() => homework1_canvasGroup.alpha, x => homework1_canvasGroup.alpha = x, 0, 1).SetEase(Ease.Linear);
                        homeworkList[m].SetActiveFast(false);


                        CanvasGroup homework2_canvasGroup = homeworkList[m + 1].GetComponent<CanvasGroup>();
                        // A zero-duration tween snaps the next page's alpha to 0. The following
                        // one-second linear tween then fades it in.
                        DOTween.To(() => homework2_canvasGroup.alpha, x => homework2_canvasGroup.alpha = x, 0, 0);
                        DOTween.To(() => homework2_canvasGroup.alpha, x => homework2_canvasGroup.alpha = x, 1, 1).SetEase(Ease.Linear);
                        homeworkList[m + 1].SetActiveFast(true);
                    }
                    else
                    {
                        // Any index other than 0 is treated as the last question.
                        QA.taskMan.AddTaskId(300160);
                        QA.dialogUI.ShowTip("100002_common_367", ()=> {
                            QA.interfaceUIMan.SetExitState(true);
                            QA.virtualMouseUI.SetFadeState(0, 0);
                            QA.interfaceUIMan.HidePage("ChapterOneHomework");
                        });
                    }
                });
            }
        }

        private void ResetHomeworkState()
        {
            for(int i=0;i<homeworkList.Count;i++)
            {
                homeworkList[i].SetActiveFast(false);
            }
        }
    }
}
