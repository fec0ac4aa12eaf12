/*
 * A clickable object that offers a two-way choice and records whether the card is copied. A click
 * opens the selection confirm UI with two localized options. Each option plays a sound, swaps
 * which card object is visible and writes isCopyCard into two stores: QA.plotBranchMan.info and
 * the PlotBranchInfoMidMsgInfo kept under the "plotBranch" key of midMsgInfoDict. Either option
 * also sets isClick, which RetroactiveIsDoor reads before it lets the player leave.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;

//复制卡
public class RetroactiveIsCard : ClickableObject
{
    /// <summary>
    /// Becomes true after either option is picked and is never reset here. Clicking again reopens
    /// the choice, and the last pick overwrites both stored flags.
    /// </summary>
    public bool isClick;

    public GameObject newCard;

    public GameObject oldCard;
    
    private PlotBranchInfoMidMsgInfo plotBranchInfoMidMsgInfo;
    
    /// <summary>
    /// Builds a fresh option list on every click. The option callbacks run later, when the player
    /// picks in the selection UI, not during this method.
    /// </summary>
    public override void PointerClickDetailOperation()
    {
        var selectionConfirmUI = GameController.manager.selectionConfirmUI;
        var questionList = new System.Collections.Generic.List<SelectionOptionInfo>();
        questionList.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100005_dialog_345"), () =>
                                                                             {
                                                                                 Debug.LogError("复制卡");
                                                                                 SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                                                                                 // The choice goes into both stores so they agree.
                                                                                 // Updating only one would leave the two copies of
                                                                                 // the branch state different.
                                                                                 QA.plotBranchMan.info.isCopyCard = true;
                                                                                 // This cast throws InvalidCastException if the
                                                                                 // "plotBranch" entry holds a different type, and
                                                                                 // then isClick is not set.
                                                                                 plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
                                                                                 plotBranchInfoMidMsgInfo.plotBranchInfo.isCopyCard = true;
                                                                                 newCard.SetActiveFast(false);
                                                                                 oldCard.SetActiveFast(true);
                                                                                 isClick = true;
                                                                             }));
        questionList.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100005_dialog_346"), () =>
                                                                             {
                                                                                 SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                                                                                 SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                                                                                 // The reverse of the first option: newCard is shown,
                                                                                 // oldCard is hidden, and both stores get false.
                                                                                 newCard.SetActiveFast(true);
                                                                                 oldCard.SetActiveFast(false);
                                                                                 Debug.LogError("不复制卡");
                                                                                 QA.plotBranchMan.info.isCopyCard = false;
                                                                                 plotBranchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
                                                                                 plotBranchInfoMidMsgInfo.plotBranchInfo.isCopyCard = false;
                                                                                 isClick = true;
                                                                             }));
        selectionConfirmUI.Show(questionList);
    }
}
