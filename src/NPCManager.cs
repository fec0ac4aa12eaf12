/*
 * Loads per-NPC visibility rules from a JSON resource and answers whether a named NPC should
 * appear for the current chapter, section and task state. It also spawns two event-character
 * prefabs next to the player. Init must run before ShouldShow, because ShouldShow reads only
 * npcInfoDict and returns false for any name that Init did not load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCManager
{
    /// <summary>
    /// Keyed by NPC name; each value holds every state window read for that name.
    /// </summary>
    public Dictionary<string, NPCInfo> npcInfoDict = new Dictionary<string, NPCInfo>();

    public void Init()
    {
        TextAsset json = QA.resourceMan.GetResource<TextAsset>("NPC/NPC");
        var jsonObj = LitJson.JsonMapper.ToObject(json.text);
        // The JSON root is an object whose keys are NPC names and whose values are arrays of
        // entries with integer chapter, section, startTaskId and endTaskId fields.
        foreach (DictionaryEntry item in (IDictionary)jsonObj)
        {
            NPCInfo info = new NPCInfo();
            info.name = item.Key.ToString();
            var value = jsonObj[info.name];
            for (int i = 0; i < value.Count; i++)
            {
                NPCStateInfo stateInfo = new NPCStateInfo();
                stateInfo.chapter = (int)value[i]["chapter"];
                stateInfo.section = (int)value[i]["section"];
                stateInfo.startTaskId = (int)value[i]["startTaskId"];
                stateInfo.endTaskId = (int)value[i]["endTaskId"];
                info.stateInfoList.Add(stateInfo);
            }
            npcInfoDict[info.name] = info;
        }
    }

    public bool ShouldShow(string characterName)
    {
        if (!npcInfoDict.ContainsKey(characterName))
        {
            return false;
        }

        NPCInfo info = npcInfoDict[characterName];
        // An entry matches when its chapter and section equal the current ones, its start task is
        // -1 or present in curTaskIdList, and its end task is -1 or absent; the first match
        // returns true. For example, start 10 and end 20 show the NPC once task 10 is in the list
        // and hide it again once 20 is there too.
        for (int i = 0; i < info.stateInfoList.Count; i++)
        {
            EnvironmentInfo envInfo = GameController.manager.envInfo;
            if (envInfo.curChapter == info.stateInfoList[i].chapter && envInfo.curSection == info.stateInfoList[i].section)
            {
                if (info.stateInfoList[i].startTaskId == -1 || envInfo.curTaskIdList.Contains(info.stateInfoList[i].startTaskId))
                {
                    if (info.stateInfoList[i].endTaskId == -1 || !envInfo.curTaskIdList.Contains(info.stateInfoList[i].endTaskId))
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void ShowMom(Vector3 momPos, float scale = 1)
    {
        MomController momController = GameObject.Instantiate(QA.resourceMan.GetResource<MomController>("Prefab/Event/MomPlayerControl"));
        momController.Show(momPos, PlayerControl.instance.transform, scale);
    }

    public WangyaoController200013 ShowWangyao(Vector3 wangyaoPos, float scale = 1)
    {
        try
        {
            // Any exception here, such as from instantiating a prefab that failed to load, is
            // logged and the method returns null, so callers must check the result.
            WangyaoController200013 wangyaoController = GameObject.Instantiate(QA.resourceMan.GetResource<WangyaoController200013>("Prefab/Event/WangyaoPlayerControl"));
            wangyaoController.Show(wangyaoPos, PlayerControl.instance.transform, scale);
            return wangyaoController;
        }
        catch (Exception e)
        {
            Debug.LogError("ShowWangyaoError:" + e);
        }
        return null;
    }
}
