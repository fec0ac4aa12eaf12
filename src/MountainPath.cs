/*
 * Runs a sequence of path stages. Each round picks a stage at random and doesn't repeat one until
 * every stage has been drawn; it then hides all stages and initialises the chosen one. ResetStage
 * starts a run and NextStage advances it. The third NextStage call loads scene "303" behind the
 * loading UI instead of picking another stage. Player choices reach the current stage through
 * ChooseDirection, which acts only while the choice UI is active and then hides it.
 */
using System.Collections.Generic;
using UnityEngine;
using Cysharp.Threading.Tasks;

public class MountainPath : MonoBehaviour
{
    public MountainPathStage[] stageArr;
    public GameObject chooseUI;

    /// <summary>
    /// Number of NextStage calls since ResetStage; it reaching 3 ends the run.
    /// </summary>
    private int curIndex = 0;
    /// <summary>
    /// Index in stageArr of the stage currently shown, set by GetRandomPath.
    /// </summary>
    private int randomIndex = 0;
    /// <summary>
    /// Stages already drawn. It is replaced with an empty list once it holds as many entries as
    /// stageArr, so draws repeat only after a full cycle.
    /// </summary>
    private List<MountainPathStage> randomArr = new List<MountainPathStage>();

    private void OnEnable()
    {
        QA.interfaceUIMan.SetExitState(false, null);
        QA.operatingTipsUI.SetShowState(false);
        // The effect starts looping here and is stopped in OnDisable by the same path, so both
        // strings must stay identical.
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Owl leaves", true, 1f, 0, null);
    }
    
    private void OnDisable()
    {
        QA.operatingTipsUI.SetShowState(true);
        SoundManager.instance.StopEffect("Music/3 ChapterThree/Section 1/Owl leaves");
    }

    // 根据完成的情况选择随机路径
    private void GetRandomPath()
    {
        if (randomArr.Count >= stageArr.Length)
        {
            randomArr = new List<MountainPathStage>();
        }

        // Redraws by recursion until an unused stage comes up. For example, with 4 stages and 3
        // used, each draw hits the free one with chance 1/4. The reset above leaves at least one
        // free stage whenever stageArr is non-empty.
        int randomInt = Random.Range(0, stageArr.Length);
        if (randomArr.Contains(stageArr[randomInt]))
        {
            GetRandomPath();
        }
        else
        {
            randomIndex = randomInt;
            randomArr.Add(stageArr[randomInt]);
        }
    }

    #region 路径法
    public void ResetStage()
    {
        curIndex = 0;
        GetRandomPath();
        // Every stage is hidden before the chosen one's Init is called.
        for (int i = 0; i < stageArr.Length; i++)
        {
            stageArr[i].gameObject.SetActiveFast(false);
        }
        stageArr[randomIndex].Init();
    }

    public async void NextStage()
    {
        curIndex += 1;
        // curIndex goes 1, 2, 3 across calls, so only the third call takes this branch.
        if (curIndex >= 3)
        {
            await GameController.manager.sceneLoadingUI.AsyncShow();
            await QA.sceneLoadMan.WaitForLoadScene("", "303");//黑盒
            QA.interfaceUIMan.HideAllPage();
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5f));
            await GameController.manager.sceneLoadingUI.AsyncHide();
        }
        else
        {
            GetRandomPath();
            for (int i = 0; i < stageArr.Length; i++)
            {
                stageArr[i].gameObject.SetActiveFast(false);
            }
            stageArr[randomIndex].Init();
        }
    }
    #endregion

    #region action
    public void ShowChooseUI()
    {
        chooseUI.SetActiveFast(true);
    }

    public void HideChooseUI()
    {
        chooseUI.SetActiveFast(false);
    }

    public void ChooseDirection(int value)
    {
        // Input that arrives while the choice UI is inactive is dropped, so a second press after a
        // choice does nothing until ShowChooseUI runs again.
        if (!chooseUI.activeInHierarchy) return;

        stageArr[randomIndex].ChooseDirection(value);
        HideChooseUI();
    }
    #endregion
}
