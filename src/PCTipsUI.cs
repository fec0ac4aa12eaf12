/*
 * Drives the on-screen key and mouse hints every frame. Update walks a fixed priority list of open
 * UIs: dialog, detail page, save/read page, game detail settings, notebook, tool UI or any
 * interface page, and selection confirm. The first active one decides which hint groups are
 * visible and what their texts say, and all hints are hidden when none is active. Separately,
 * pressing Escape during gameplay flashes escImage when the top keystroke layer lists Escape as
 * disabled, and isShowingEscImage stops flashes from overlapping.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PCTipsUI : MonoBehaviour
{
    public GameObject resetGo;
    public GameObject leftClickGo;
    public GameObject rightClickGo;
    public GameObject spaceGo;
    public GameObject backspceGp;
    public GameObject flipGo;

    public Text leftClickText;
    public Text rightClickText;
    public Text returnText;
    public Image escImage;

    /// <summary>
    /// Set when a flash starts and cleared only in the fade-out's completion callback, so Escape
    /// presses during a running flash are ignored.
    /// </summary>
    private bool isShowingEscImage;

    /// <summary>
    /// The branches are an else-if chain, so only the highest-priority active UI counts. For
    /// example, with the dialog and the notebook both open, every hint stays hidden. Texts are
    /// reassigned every frame, so they always reflect GetText's current result.
    /// </summary>
    private void Update()
    {
        if (QA.dialogUI.gameObject.activeInHierarchy)
        {
            resetGo.SetActiveFast(false);
            leftClickGo.SetActiveFast(false);
            rightClickGo.SetActiveFast(false);
            spaceGo.SetActiveFast(false);
            backspceGp.SetActiveFast(false);
            flipGo.SetActiveFast(false);
        }
        // 详情讨论界面
        else if (GameController.manager.detailPageUI.gameObject.activeInHierarchy)
        {
            // The detail page shows the right-click, space and flip hints only.
            resetGo.SetActiveFast(false);
            leftClickGo.SetActiveFast(false);
            rightClickGo.SetActiveFast(true);
            spaceGo.SetActiveFast(true);
            backspceGp.SetActiveFast(false);
            flipGo.SetActiveFast(true);

            rightClickText.text = I18NManager.instance.GetText("100002_common_465");
        }
        else if (QA.normalUIMan.GetPage(NormalUIType.SaveAndReadUI) != null && QA.normalUIMan.GetPage(NormalUIType.SaveAndReadUI).gameObject.activeInHierarchy)
        {
            resetGo.SetActiveFast(false);
            leftClickGo.SetActiveFast(false);
            rightClickGo.SetActiveFast(true);
            spaceGo.SetActiveFast(false);
            backspceGp.SetActiveFast(true);
            flipGo.SetActiveFast(false);

            // Fetched again here because the condition above only tested that the page exists and
            // is active.
            var ui = QA.normalUIMan.GetPage(NormalUIType.SaveAndReadUI);
            // The page's dict picks the return label: a "type" of "Read" selects one text and any
            // other value selects the other. A missing dict or key falls back to the default
            // return text.
            if (ui.dict != null && ui.dict.ContainsKey("type"))
            {
                returnText.text = ui.dict["type"] == "Read" ? I18NManager.instance.GetText("100002_program_17") : I18NManager.instance.GetText("100002_program_8");
            }
            else
            {
                returnText.text = I18NManager.instance.GetText("100002_common_463");
            }

            rightClickText.text = I18NManager.instance.GetText("100002_common_465");
        }
        else if (QA.normalUIMan.GetPage(NormalUIType.GameDetailSettingUI) != null && QA.normalUIMan.GetPage(NormalUIType.GameDetailSettingUI).gameObject.activeInHierarchy)
        {
            // The settings page is the only state that shows the reset hint.
            resetGo.SetActiveFast(true);
            leftClickGo.SetActiveFast(false);
            rightClickGo.SetActiveFast(true);
            spaceGo.SetActiveFast(false);
            backspceGp.SetActiveFast(false);
            flipGo.SetActiveFast(false);

            rightClickText.text = I18NManager.instance.GetText("100002_common_465");
            returnText.text = I18NManager.instance.GetText("100002_common_463");
        }
        else if (QA.normalUIMan.GetPage(NormalUIType.NotebookUI) != null && QA.normalUIMan.GetPage(NormalUIType.NotebookUI).gameObject.activeInHierarchy)
        {
            resetGo.SetActiveFast(false);
            leftClickGo.SetActiveFast(false);
            rightClickGo.SetActiveFast(true);
            spaceGo.SetActiveFast(false);
            backspceGp.SetActiveFast(false);
            flipGo.SetActiveFast(true);
            rightClickText.text = I18NManager.instance.GetText("100002_common_465");
        }
        else if ((GameUI.instance != null && GameUI.instance.toolUI.gameObject.activeInHierarchy) || QA.interfaceUIMan.activePageStack.Count > 0)
        {
            // Either the tool UI or any page on the interface stack selects this state, even when
            // the other is closed.
            resetGo.SetActiveFast(false);
            leftClickGo.SetActiveFast(true);
            rightClickGo.SetActiveFast(true);
            spaceGo.SetActiveFast(false);
            backspceGp.SetActiveFast(false);
            flipGo.SetActiveFast(false);
            // While a drag is in progress, both mouse hints switch to drag-specific texts;
            // otherwise they show the normal click texts.
            leftClickText.text = QA.dragMan.isDragging ? I18NManager.instance.GetText("100002_common_435") : I18NManager.instance.GetText("100002_common_464");
            rightClickText.text = QA.dragMan.isDragging ? I18NManager.instance.GetText("100002_other_3") : I18NManager.instance.GetText("100002_common_465");
        }
        else if (GameController.manager.selectionConfirmUI.gameObject.activeInHierarchy)
        {
            resetGo.SetActiveFast(false);
            leftClickGo.SetActiveFast(true);
            rightClickGo.SetActiveFast(false);
            spaceGo.SetActiveFast(false);
            backspceGp.SetActiveFast(false);
            flipGo.SetActiveFast(false);
            leftClickText.text = I18NManager.instance.GetText("100002_common_463");
        }
        else
        {
            // No known UI is active, so every hint is hidden.
            resetGo.SetActiveFast(false);
            leftClickGo.SetActiveFast(false);
            rightClickGo.SetActiveFast(false);
            spaceGo.SetActiveFast(false);
            backspceGp.SetActiveFast(false);
            flipGo.SetActiveFast(false);
        }

        if (GameController.manager.curSceneType == SceneType.Game && Input.GetKeyDown(KeyCode.Escape) &&
            QA.keystrokeMan.keystorkeLayerStack.Peek().keyDisableHashSet.Contains(KeyCode.Escape) && !isShowingEscImage)
        {
            isShowingEscImage = true;
            escImage.gameObject.SetActiveFast(true);
            // Fades in over 0.38 s. The fade-out is requested 1.38 s later through
            // Util.DelayExecuteWithSecond and also lasts 0.38 s.
            escImage.DOFade(1f, 0.38f);
            Util.DelayExecuteWithSecond(1.38f, () =>
            {
                escImage.DOFade(0f, 0.38f).OnComplete(() =>
                {
                    // The image is deactivated and the flag cleared only after the fade-out
                    // completes, so the next Escape can flash again.
                    escImage.gameObject.SetActiveFast(false);
                    isShowingEscImage = false;
                });
            });
        }
    }
}
