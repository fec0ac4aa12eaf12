/*
 * A clickable object that offers a two-way choice about the drug, built like RetroactiveIsCard. A
 * click opens the selection confirm UI with two localized options. The first sets isRealDrug to
 * false and shows red. The second sets it to true and shows blue. Both options hide the drug
 * object, write the flag to QA.plotBranchMan.info and to the PlotBranchInfoMidMsgInfo under
 * "plotBranch" in midMsgInfoDict, and set isClick for RetroactiveIsDoor.
 */
using System.Collections.Generic;
using UnityEngine;

//给假药
public class RetroactiveIsRealDrug : ClickableObject
{
    /// <summary>
    /// Set by either option and never cleared here, so after the first pick the door treats this
    /// choice as made, even if the choice is later reopened.
    /// </summary>
    public bool isClick;

    public GameObject red;
    public GameObject blue;
    public GameObject drug;

    private PlotBranchInfoMidMsgInfo branchInfoMidMsgInfo;

    /// <summary>
    /// The list order sets the on-screen order of the options: the false option (key 343) comes
    /// first and the true option (key 344) second.
    /// </summary>
    public override void PointerClickDetailOperation()
    {
        var selectionConfirmUI = GameController.manager.selectionConfirmUI;
        var questionList = new List<SelectionOptionInfo>();
        questionList.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100005_dialog_343"), () =>
                                                                         {
                                                                             SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                                                                             // Only one of red or blue stays active, matching the
                                                                             // stored flag. The drug object is hidden in both
                                                                             // branches.
                                                                             red.SetActiveFast(true);
                                                                             blue.SetActiveFast(false);
                                                                             drug.SetActiveFast(false);
                                                                             QA.plotBranchMan.info.isRealDrug = false;
                                                                             Debug.LogError("给假药");
                                                                             // The cast throws InvalidCastException if the entry
                                                                             // is another type. Because the plotBranchMan flag is
                                                                             // already written by then, the two stores would
                                                                             // disagree and isClick would stay unset.
                                                                             branchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
                                                                             branchInfoMidMsgInfo.plotBranchInfo.isRealDrug = false;
                                                                             isClick = true;
                                                                         }));
        questionList.Add(new SelectionOptionInfo(I18NManager.instance.GetText("100005_dialog_344"), () =>
                                                                         {
                                                                             SoundManager.instance.AsyncPlayEffect("Music/4 ChapterFinal/interactive1");
                                                                             red.SetActiveFast(false);
                                                                             blue.SetActiveFast(true);
                                                                             drug.SetActiveFast(false);
                                                                             Debug.LogError("给真药");
                                                                             QA.plotBranchMan.info.isRealDrug = true;
                                                                             // The same dictionary write as the first option,
                                                                             // with true, so both stores end with the same value.
                                                                             branchInfoMidMsgInfo = (PlotBranchInfoMidMsgInfo)GameController.manager.midMsgInfoDict["plotBranch"];
                                                                             branchInfoMidMsgInfo.plotBranchInfo.isRealDrug = true;
                                                                             isClick = true;
                                                                         }));
        selectionConfirmUI.Show(questionList);
    }
}
