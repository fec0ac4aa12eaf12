/*
 * Shows the controller button hints (X, Y, A, B, flip, select) and their labels for whichever
 * screen currently has focus, and re-evaluates them every frame in Update. The if/else chain is a
 * priority order. An open dialog hides every hint. After that the detail page, save/load page,
 * detail settings page, notebook, tool panel, interface page stack and selection confirm box are
 * tested in turn, and the first match wins. If none matches, all hints are hidden. Label strings
 * come from I18NManager by key. Separately, a back image fades in and out when the right stick is
 * used while the top input layer disables it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using InControl;

public class HandleTipsUI : MonoBehaviour
{
    public GameObject XGo;
    public GameObject YGo;
    public GameObject AGo;
    public GameObject BGo;
    public GameObject flipGo;
    public GameObject selectGo;
    public Text AText;
    public Text BText;
    public Text XText;
    public Image backImage;

    /// <summary>
    /// Guards the back-image animation, so a new fade sequence cannot start until the previous
    /// one's OnComplete clears this flag.
    /// </summary>
    private bool isShowingEscImage;

    private void Update()
    {
        // Tested first because an open dialog must suppress every hint, whatever page lies
        // underneath it.
        if (QA.dialogUI.gameObject.activeInHierarchy)
        {
            XGo.SetActiveFast(false);
            YGo.SetActiveFast(false);
            AGo.SetActiveFast(false);
            BGo.SetActiveFast(false);
            flipGo.SetActiveFast(false);
            selectGo.SetActiveFast(false);
        }
        else if (GameController.manager.detailPageUI.gameObject.activeInHierarchy)
        {
            XGo.SetActiveFast(false);
            YGo.SetActiveFast(false);
            AGo.SetActiveFast(true);
            BGo.SetActiveFast(true);
            flipGo.SetActiveFast(true);
            selectGo.SetActiveFast(false);
            AText.text = I18NManager.instance.GetText("100002_common_468");
            BText.text = I18NManager.instance.GetText("100002_common_465");
        }
        else if (QA.normalUIMan.GetPage(NormalUIType.SaveAndReadUI) != null && QA.normalUIMan.GetPage(NormalUIType.SaveAndReadUI).gameObject.activeInHierarchy)
        {
            XGo.SetActiveFast(true);
            YGo.SetActiveFast(false);
            AGo.SetActiveFast(true);
            BGo.SetActiveFast(true);
            flipGo.SetActiveFast(false);
            selectGo.SetActiveFast(false);
            var ui = QA.normalUIMan.GetPage(NormalUIType.SaveAndReadUI);
            // The page's dict may be null or may lack "type". Only the exact value "Read" selects
            // the first key and any other value selects the second, while a missing entry falls
            // back to the generic A label.
            if (ui.dict != null && ui.dict.ContainsKey("type"))
            {
                AText.text = ui.dict["type"] == "Read" ? I18NManager.instance.GetText("100002_program_17") : I18NManager.instance.GetText("100002_program_8");
            }
            else
            {
                AText.text = I18NManager.instance.GetText("100002_common_463");
            }
            BText.text = I18NManager.instance.GetText("100002_common_465");
            XText.text = I18NManager.instance.GetText("100002_common_430");
        }
        else if (QA.normalUIMan.GetPage(NormalUIType.GameDetailSettingUI) != null && QA.normalUIMan.GetPage(NormalUIType.GameDetailSettingUI).gameObject.activeInHierarchy)
        {
            XGo.SetActiveFast(true);
            YGo.SetActiveFast(false);
            AGo.SetActiveFast(true);
            BGo.SetActiveFast(true);
            flipGo.SetActiveFast(false);
            selectGo.SetActiveFast(true);
            AText.text = I18NManager.instance.GetText("100002_common_463");
            BText.text = I18NManager.instance.GetText("100002_common_465");
            XText.text = I18NManager.instance.GetText("100002_common_459");
        }
        else if (QA.normalUIMan.GetPage(NormalUIType.NotebookUI) != null && QA.normalUIMan.GetPage(NormalUIType.NotebookUI).gameObject.activeInHierarchy)
        {
            XGo.SetActiveFast(false);
            YGo.SetActiveFast(false);
            AGo.SetActiveFast(false);
            BGo.SetActiveFast(true);
            flipGo.SetActiveFast(true);
            selectGo.SetActiveFast(false);
            BText.text = I18NManager.instance.GetText("100002_common_465");
        }
        else if (GameUI.instance != null && GameUI.instance.toolUI.gameObject.activeInHierarchy)
        {
            // YGo is not set in this branch or the next one, so it keeps whatever state an earlier
            // frame gave it.
            XGo.SetActiveFast(false);
            AGo.SetActiveFast(true);
            BGo.SetActiveFast(true);
            flipGo.SetActiveFast(false);
            selectGo.SetActiveFast(false);
            // While a drag is in progress, A and B get drag-specific labels instead of the
            // defaults. Both ternaries read the same isDragging flag, so the pair always switches
            // together.
            AText.text = QA.dragMan.isDragging ? I18NManager.instance.GetText("100002_common_435") : I18NManager.instance.GetText("100002_common_464");
            BText.text = QA.dragMan.isDragging ? I18NManager.instance.GetText("100002_other_3") : I18NManager.instance.GetText("100002_common_465");
        }
        else if (QA.interfaceUIMan.activePageStack.Count > 0)
        {
            XGo.SetActiveFast(false);
            AGo.SetActiveFast(true);
            BGo.SetActiveFast(true);
            // Whether the flip hint shows depends on the page at the top of the stack, whose Key
            // is passed to ShouldShowFlipTip. Peek cannot hit an empty stack here because the
            // branch requires Count > 0.
            flipGo.SetActiveFast(QA.interfaceUIMan.ShouldShowFlipTip(QA.interfaceUIMan.activePageStack.Peek().Key));
            selectGo.SetActiveFast(false);
            AText.text = QA.dragMan.isDragging ? I18NManager.instance.GetText("100002_common_435") : I18NManager.instance.GetText("100002_common_464");
            BText.text = QA.dragMan.isDragging ? I18NManager.instance.GetText("100002_other_3") : I18NManager.instance.GetText("100002_common_465");
        }
        else if (GameController.manager.selectionConfirmUI.gameObject.activeInHierarchy)
        {
            XGo.SetActiveFast(false);
            YGo.SetActiveFast(false);
            AGo.SetActiveFast(true);
            BGo.SetActiveFast(false);
            flipGo.SetActiveFast(false);
            selectGo.SetActiveFast(false);
            AText.text = I18NManager.instance.GetText("100002_common_463");
        }
        else
        {
            XGo.SetActiveFast(false);
            YGo.SetActiveFast(false);
            AGo.SetActiveFast(false);
            BGo.SetActiveFast(false);
            flipGo.SetActiveFast(false);
            selectGo.SetActiveFast(false);
        }

        // All four conditions must hold: the game scene, a right stick Y click, the top keystroke
        // layer listing RightStickY as disabled, and no animation already running. Peek assumes
        // the layer stack is non-empty.
        if (GameController.manager.curSceneType == SceneType.Game &&
            QA.keystrokeMan.IsHandleClick(InputControlType.RightStickY) &&
            QA.keystrokeMan.keystorkeLayerStack.Peek().handleDisableHashSet.Contains(InputControlType.RightStickY) &&
            !isShowingEscImage)
        {
            isShowingEscImage = true;
            backImage.gameObject.SetActiveFast(true);
            // Timeline: the image fades in over 0.38 s, the delayed callback fires 1.38 s after
            // the trigger, and the fade-out takes another 0.38 s, so the image is gone about 1.76
            // s after the trigger.
            backImage.DOFade(1, 0.38f);
            Util.DelayExecuteWithSecond(1.38f, () =>
            {
                backImage.DOFade(0, 0.38f).OnComplete(() =>
                {
                    // The image is hidden and the flag cleared only after the fade-out completes,
                    // which is what allows the next trigger.
                    backImage.gameObject.SetActiveFast(false);
                    isShowingEscImage = false;
                });
            });
        }
    }
}
