/*
 * Runs a four-button order lock for a box. Each button switches to its off sprite when pressed,
 * and once all four distinct buttons are pressed the order is checked against 3,1,2,0. A correct
 * order records task 300381 and cross-fades the closed box into the open one. A wrong order resets
 * the buttons, with a hint after every third miss. OnEnable uses the same task id to show the box
 * already open.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ZJJBox : MonoBehaviour
{
    public Button[] buttonArr = new Button[4];
    public Sprite[] buttonOnSpriteArr = new Sprite[4];
    public Sprite[] buttonOffSpriteArr = new Sprite[4];
    public GameObject boxClose;
    public GameObject boxOpen;
    public TipUI tipUI;
    public HandleSelectGroup handleSelectGroup;
    public List<Image> outlineImageList;

    private List<int> curArr = new List<int>();
    /// <summary>
    /// Button indexes in the required press order.
    /// </summary>
    private int[] correctArr = new int[]{3,1,2,0};
    private void Start()
    {
        // SetNativeSize resizes the button to match its new sprite.
        buttonArr[0].onClick.AddListener(() =>
        {
            buttonArr[0].GetComponent<Image>().sprite = buttonOffSpriteArr[0];
            buttonArr[0].GetComponent<Image>().SetNativeSize();
            PressButton(0);
        });
        buttonArr[1].onClick.AddListener(() =>
        {
            buttonArr[1].GetComponent<Image>().sprite = buttonOffSpriteArr[1];
            buttonArr[1].GetComponent<Image>().SetNativeSize();
            PressButton(1);
        });
        buttonArr[2].onClick.AddListener(() =>
        {
            buttonArr[2].GetComponent<Image>().sprite = buttonOffSpriteArr[2];
            buttonArr[2].GetComponent<Image>().SetNativeSize();
            PressButton(2);
        });
        buttonArr[3].onClick.AddListener(() =>
        {
            buttonArr[3].GetComponent<Image>().sprite = buttonOffSpriteArr[3];
            buttonArr[3].GetComponent<Image>().SetNativeSize();
            PressButton(3);
        });
    }

    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId(300381))
        {
            boxClose.SetActiveFast(false);
            boxClose.GetComponent<CanvasGroup>().alpha = 0;
            boxOpen.SetActiveFast(true);
            boxOpen.GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            boxClose.SetActiveFast(true);
            boxClose.GetComponent<CanvasGroup>().alpha = 1;
            boxOpen.SetActiveFast(false);
            boxOpen.GetComponent<CanvasGroup>().alpha = 0;
            
            // The box is closed, so any partial input from before is cleared.
            ResetButton();
        }
    }

    private void Update()
    {
        tipUI.gameObject.SetActiveFast(QA.taskMan.HasTaskId(300381));
    }

    void PressButton(int index)
    {
        // Repeat presses are ignored, so curArr never holds a duplicate. This also ignores every
        // press during the 0.5 s before the check, since all four indexes are present then.
        if (curArr.Contains(index))
        {
            return;
        }
        SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Key feedback");
        curArr.Add(index);
        if (curArr.Count == correctArr.Length)
        {
            // Pressing 3,1,2,0 fills curArr as [3,1,2,0], which matches. Pressing 1,3,2,0 fails on
            // the first entry.
            Util.DelayExecuteWithSecond(0.5f, () => { CheckCorrect(); });
        }
    }
    /// <summary>
    /// Counts wrong attempts since the last hint. It is not saved, so a new instance starts from 0.
    /// </summary>
    private int wrongNum;
    void CheckCorrect()
    {
        bool correct = true;
        for (int i = 0; i < curArr.Count; i++)
        {
            if (curArr[i] != correctArr[i])
            {
                correct = false;
                break;;
            }
        }

        if (correct)
        {
            SoundManager.instance.PlayEffect("Music/2 ChapterTwo/Section 1/Box Open");
            QA.taskMan.AddTaskId(300381);
            foreach (var item in outlineImageList)
            {
                item.color = Util.GetColorFromString("#FFFFFF", 0);
            }

            handleSelectGroup.gameObject.SetActiveFast(false);
            
            // Exit stays blocked until the open box has fully faded in. The closed box is
            // deactivated after its own fade.
            boxClose.GetComponent<CanvasGroup>().DOFade(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                boxClose.SetActiveFast(false);
            });
            QA.interfaceUIMan.SetExitState(false);
            boxOpen.SetActiveFast(true);
            boxOpen.GetComponent<CanvasGroup>().DOFade(1, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                QA.interfaceUIMan.SetExitState(true);
            });
        }
        else
        {
            wrongNum++;
            ResetButton();
            // After the third wrong order the hint shows and the count restarts, so it appears on
            // the 3rd, 6th, and later misses.
            if (wrongNum >= 3)
            {
                QA.dialogUI.ShowTip("100003_common_68");
                wrongNum = 0;
            }
        }
    }

    /// <summary>
    /// Clears the entered order and puts every button back on its on sprite.
    /// </summary>
    void ResetButton()
    {
        curArr.Clear();
        for (int i = 0; i < buttonArr.Length; i++)
        {
            buttonArr[i].GetComponent<Image>().sprite = buttonOnSpriteArr[i];
            buttonArr[i].GetComponent<Image>().SetNativeSize();
        }
    }
}
