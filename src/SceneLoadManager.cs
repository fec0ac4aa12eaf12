/*
 * Starts a scene change by going through an intermediate scene named LoadingScene, and picks the
 * door sound for moving between two rooms. LoadScene records the origin room, target scene and
 * door id on GameController.manager and then loads LoadingScene; the target scene itself is not
 * loaded here. Door sounds come from two tables, one for opening and one for closing, keyed "A-B"
 * by room or scene names. When neither order of a pair is listed, a per-chapter default is used.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoadManager
{
    /// <summary>
    /// Each key joins two names with "-"; an empty value means that pair plays no sound.
    /// </summary>
    private Dictionary<string, string> specialDoorOpenVoiceDict;
    private Dictionary<string, string> specialDoorCloseVoiceDict;

    public bool isWhiteLoading = false;

    public SceneLoadManager()
    {
        Dictionary<string, string> _specialDoorOpenVoiceDict = new Dictionary<string, string>();
        _specialDoorOpenVoiceDict.Add("002-005", "");
        _specialDoorOpenVoiceDict.Add("102-105", "Music/1 ChapterOne/Section 1/Sliding Door Open 0303");
        _specialDoorOpenVoiceDict.Add("208-201", "Music/2 ChapterTwo/Section 1/Induction gate");
        _specialDoorOpenVoiceDict.Add("201-202", "Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
        _specialDoorOpenVoiceDict.Add("202-203", "Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
        _specialDoorOpenVoiceDict.Add("203-206", "Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
        _specialDoorOpenVoiceDict.Add("203-204", "Music/2 ChapterTwo/Section 1/Sound effect of going up stairs");
        _specialDoorOpenVoiceDict.Add("206-207", "Music/2 ChapterTwo/Section 1/gltimkai");
        _specialDoorOpenVoiceDict.Add("309-310", "Music/3 ChapterThree/Section 5/SFXWoodDoorOpen");
        _specialDoorOpenVoiceDict.Add("310-309", "Music/3 ChapterThree/Section 5/SFXWoodDoorOpen");
        specialDoorOpenVoiceDict = _specialDoorOpenVoiceDict;

        Dictionary<string, string> _specialDoorCloseVoiceDict = new Dictionary<string, string>();
        _specialDoorCloseVoiceDict.Add("201-202", "");
        _specialDoorCloseVoiceDict.Add("002-005", "");
        _specialDoorCloseVoiceDict.Add("105-102", "Music/1 ChapterOne/Section 1/Sliding Door Open 002");
        _specialDoorCloseVoiceDict.Add("201-208", "Music/2 ChapterTwo/Section 1/Induction gate");
        _specialDoorCloseVoiceDict.Add("202-201", "");
        _specialDoorCloseVoiceDict.Add("203-202", "");
        _specialDoorCloseVoiceDict.Add("206-203", "");
        _specialDoorCloseVoiceDict.Add("207-206", "Music/2 ChapterTwo/Section 1/gltimguan");
        specialDoorCloseVoiceDict = _specialDoorCloseVoiceDict;
    }

    /// <summary>
    /// isWhite overwrites isWhiteLoading on every call, so the flag reflects only the most recent
    /// request.
    /// </summary>
    public void LoadScene(string fromRoomIdStr, string toSceneName, int doorArticleId = -1, bool isWhite = false)
    {
        GameController.manager.fromRoomIdStr = fromRoomIdStr;
        GameController.manager.targetSceneName = toSceneName;
        GameController.manager.doorArticleId = doorArticleId;
        isWhiteLoading = isWhite;
        SceneManager.LoadSceneAsync("LoadingScene");
    }

    public async UniTask WaitForLoadScene(string fromRoomIdStr, string toSceneName, int doorArticleId = -1, bool isWhite=false)
    {
        LoadScene(fromRoomIdStr, toSceneName, doorArticleId, isWhite);
        // Completes once the active scene's name equals toSceneName; there is no timeout, so a
        // target that never becomes active leaves the await pending.
        await UniTask.WaitUntil(() => SceneManager.GetActiveScene().name == toSceneName);
    }

    public void PlayChangeSceneEffect(string fromRoomIdStr, string toSceneName, bool isOpen = true)
    {
        // Both orders of the pair are tried, key1 first. For example, moving from "203" to "202"
        // while opening: "203-202" is not in the open table but "202-203" is, so the stairs sound
        // plays. While closing, "203-202" is found with an empty value, so nothing plays.
        string key1 = fromRoomIdStr + "-" + toSceneName;
        string key2 = toSceneName + "-" + fromRoomIdStr;
        Dictionary<string, string> tempDict = isOpen ? specialDoorOpenVoiceDict : specialDoorCloseVoiceDict;
        if (tempDict.ContainsKey(key1))
        {
            if (tempDict[key1] == "")
            {
                return;
            }
            SoundManager.instance.PlayEffect(tempDict[key1]);
        }
        else if (tempDict.ContainsKey(key2))
        {
            if (tempDict[key2] == "")
            {
                return;
            }
            SoundManager.instance.PlayEffect(tempDict[key2]);
        }
        else
        {
            // Pairs listed in neither order fall back to the current chapter's default door sound.
            SoundManager.instance.PlayEffect(GetDoorEffect(isOpen));
        }
    }

    private string GetDoorEffect(bool isOpen)
    {
        // Chapter 100004 has no default sound path, and any chapter not listed uses the same
        // sounds as 100001.
        switch (GameController.manager.envInfo.curChapter)
        {
            case 100001:
                return isOpen ? "Music/0 Prologue/opeen the door" : "Music/0 Prologue/knock the Door";
            case 100002:
                return isOpen ? "Music/1 ChapterOne/Section 1/opeen door020" : "Music/1 ChapterOne/Section 1/colse door 020";
            case 100003:
                return isOpen ? "Music/2 ChapterTwo/Section 1/shaoniangong open door" : "Music/2 ChapterTwo/Section 1/shaoniangong colse door";
            case 100004:
                return "";
            default:
                return isOpen ? "Music/0 Prologue/opeen the door" : "Music/0 Prologue/knock the Door";
        }
    }
}
