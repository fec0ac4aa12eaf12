/*
 * Cheat console that blocks player movement while it is open. Each command entered with Enter is
 * run through regular-expression patterns that grant a tool, set the time scale, toggle the
 * post-processing volume or set plot-branch flags. Each non-blank entry joins a scrolling history,
 * colored by whether a command applied, and the last entry can be recalled with the up arrow.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Text.RegularExpressions;
using UnityEngine.Rendering.PostProcessing;

public class CheatItem : MonoBehaviour
{
    public Text showText;

    public void SetContent(string text, bool enable)
    {
        showText.text = text;
        showText.color = enable ? Util.GetColorFromString("#2DFF00FF") : Util.GetColorFromString("#808080");
    }
}
public class CheatUI : BaseNormalUI
{
    /// <summary>
    /// The patterns are case-sensitive and anchored, so "Get tool 5" does not match; the input is
    /// trimmed before matching.
    /// </summary>
    Regex getToolRegex = new Regex("^get tool [0-9]*$");
    Regex setGameSpeedRegex = new Regex("^set speed [1-9]$");
    Regex resetSceneRegex = new Regex("^Reset Scene$");
    Regex setPlotBranch = new Regex("^set plot branch.*$");
    public InputField input;
    public Transform content;
    public ScrollRect scrollRect;
    public CheatItem itemPrefab;
    public string lastStr = "";
    public Text resultText;

    public GameObject dogZDSPrefab;

    private bool lastDisableInput;
    private void OnEnable()
    {
        // Saves the existing movement lock so that OnDisable restores it rather than always
        // unlocking.
        lastDisableInput = GameController.manager.disablePlayerMove;
        GameController.manager.disablePlayerMove = true;
    }

    private void OnDisable()
    {
        GameController.manager.disablePlayerMove = lastDisableInput;
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            if (input.text.Trim().Length > 0)
            {
                CheatItem item = Instantiate(itemPrefab);
                // IsMatchCheatCode both applies the command and reports success, so a command runs
                // when its line is added to the history.
                item.SetContent(input.text.Trim(), IsMatchCheatCode(input.text.Trim()));
                item.transform.SetParent(content, false);
                lastStr = input.text;
                // Waits two frames so the new item is laid out before the list snaps to its
                // bottom.
                Util.DelayExecuteWithFrame(2, () =>
                {
                    scrollRect.verticalNormalizedPosition = 0;
                });
                input.text = "";
            }
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            if(lastStr.Length>0)
                input.text = lastStr;
        }

        if (Input.GetKeyDown(KeyCode.F2))
        {
            input.ActivateInputField();
        }
        
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GameController.manager.normalUIManager.HidePage(NormalUIType.CheatUI, null);
        }
    }

    void ShowResult(string text)
    {
        resultText.text = text;
        resultText.color = Util.GetColorFromString("#FFFFFF",0);
        // Fades to green over 0.5 s, holds for 2 s, then fades back; SetUpdate(true) runs the
        // sequence on unscaled time, so "set speed" does not change its timing.
        var a = DOTween.To(()=>resultText.color, x=> resultText.color = x, Util.GetColorFromString("#00FF09"), 0.5f);
        var b = DOTween.To(() => resultText.color, x => resultText.color = x, Util.GetColorFromString("#FFFFFF",0), 0.5f).SetDelay(2);
        Sequence sequencePlot = DOTween.Sequence();
        sequencePlot.Append(a);
        sequencePlot.Append(b);
        sequencePlot.SetUpdate(true);
    }
    /// <summary>
    /// 判断输入的字符串是否和作弊码匹配
    /// </summary>
    bool IsMatchCheatCode(string text)
    {
        // Each pattern is tested in turn, and result becomes true if any command applied; failures
        // are swallowed by their catch. "get tool 12" adds tool 12 only if 12 is a key of the tool
        // table, and "get tool " with no digits matches but fails in int.Parse.
        bool result = false;
        if (getToolRegex.IsMatch(text))
        {
            try
            {
                int id = int.Parse(text.Replace("get tool ", ""));
                if (QA.toolMan.toolInfoDict.ContainsKey(id))
                {
                    DataUtil.AddTool(id);
                    result = true;
                }
            }
            catch
            {

            }
        }

        if (setGameSpeedRegex.IsMatch(text))
        {
            try
            {
                int s = int.Parse(text.Replace("set speed ", ""));
                if (s >= 1 && s <= 9)
                {
                    Time.timeScale = s;
                    result = true;
                }
            }
            catch
            {

            }
        }

        if (resetSceneRegex.IsMatch(text))
        {
            try
            {
                // Only the first volume found is switched off, then switched back on five frames
                // later.
                PostProcessVolume volume = FindObjectOfType<PostProcessVolume>();
                if (volume != null)
                {
                    volume.enabled = false;
                    Util.DelayExecuteWithFrame(5, () =>
                    {
                        volume.enabled = true;
                    });
                }
            }
            catch
            {

            }
        }

        if (setPlotBranch.IsMatch(text))
        {
            try
            {
                // Only the first flag name found, checked in this order, is set: true if "true"
                // appears anywhere in the text, else false. "set plot branch isConfess true" sets
                // isConfess to true; without "true" it becomes false.
                if (text.ToLower().IndexOf("isrealdrug") != -1)
                {
                    QA.plotBranchMan.info.isRealDrug = text.ToLower().IndexOf("true") == -1 ? false : true;
                }
                else if (text.ToLower().IndexOf("iscopycard") != -1)
                {
                    QA.plotBranchMan.info.isCopyCard = text.ToLower().IndexOf("true") == -1 ? false : true;
                }
                else if (text.ToLower().IndexOf("isconfess") != -1)
                {
                    QA.plotBranchMan.info.isConfess = text.ToLower().IndexOf("true") == -1 ? false : true;
                }
                Debug.Log("" + "IsRealDrug：" + QA.plotBranchMan.info.isRealDrug + " ---- " + "IsCopyCard：" + QA.plotBranchMan.info.isCopyCard + " ---- " + "IsConfess：" + QA.plotBranchMan.info.isConfess);
                // Counts as a match even when no flag name was recognised.
                result = true;
            }
            catch
            {

            }
        }
        return result;
    }
}
