/*
 * When enabled, fills each tip Text with localized text, choosing console or standalone keys by
 * the game's operating mode.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CakeTeaching : MonoBehaviour
{
    public List<Text> tipTextList;
    private List<string> consoleTextKey = new List<string> {"100003_common_121", "100005_common_40", "100005_common_41"};
    private List<string> standaloneTextKey = new List<string> {"100005_common_42", "100005_common_43", "100005_common_41"};

    private void OnEnable()
    {
        for (int i = 0; i < tipTextList.Count; ++i)
        {
            // Keys pair with texts by index, so the list may hold at most three texts. Every mode
            // other than Console uses the standalone keys.
            tipTextList[i].text = I18NManager.instance.GetText(
                GameController.manager.operatingMode != OperatingMode.Console ? standaloneTextKey[i] : tipTextList[i].text = consoleTextKey[i]);
        }
    }
}
