/*
 * Loads scene-keyed save data from the SpecialSave text asset into specialSaveInfoDict. The asset
 * holds a JSON array whose entries each give scene, birthPlace and an integer removeTaskList.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class SpecialSaveInfo
{
    public string scene;
    public string birthPlace;
    public List<int> removeTaskList = new List<int>();
}

public class SpecialSaveManager
{
    public void Init()
    {
        JsonData specialSaveJson = JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>("SpecialSave/SpecialSave").text);
        for (int i = 0; i < specialSaveJson.Count; i++)
        {
            SpecialSaveInfo tempItem = new SpecialSaveInfo();
            // LitJson's explicit casts throw when a field has another type.
            tempItem.scene = (string)specialSaveJson[i]["scene"];
            tempItem.birthPlace = (string)specialSaveJson[i]["birthPlace"];
            for (int j = 0; j < specialSaveJson[i]["removeTaskList"].Count; j++)
            {
                tempItem.removeTaskList.Add((int)specialSaveJson[i]["removeTaskList"][j]);
            }
            // Dictionary.Add throws on a repeated scene, so duplicates in the asset or a second
            // Init call fail.
            specialSaveInfoDict.Add(tempItem.scene, tempItem);
        }
    }

    public Dictionary<string, SpecialSaveInfo> specialSaveInfoDict = new Dictionary<string, SpecialSaveInfo>();
}
