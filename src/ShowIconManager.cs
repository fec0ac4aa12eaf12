/*
 * Spawns icon prefabs as children of this object for given target objects and keeps them in
 * iconList. Unless told not to, it also records each icon's prefab key and target name in
 * GameController.manager.envInfo.showIconInfoList. Removal matches list items by target reference
 * and saved records by target name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A saved record links an icon to its target by name only.
/// </summary>
[Serializable]
public class ShowIconInfo
{
    public string prefabName;
    public string targetName;
}

public class ShowIconManager : MonoBehaviour
{
    public List<ShowIconItem> iconList;

    public ShowIconItem AddIconItem(string prefabKey, GameObject target, bool saveToFile = true)
    {
        ShowIconItem newItem = Instantiate(QA.resourceMan.GetResource<ShowIconItem>("ShowIconItem/" + prefabKey));
        newItem.transform.SetParent(transform, false);
        newItem.targetObj = target;
        newItem.prefabKey = prefabKey;
        if (!iconList.Contains(newItem))
        {
            iconList.Add(newItem);
        }

        ShowIconInfo showIconInfo = new ShowIconInfo();
        showIconInfo.prefabName = prefabKey;
        // Records are name-based, so targets that share a name cannot be told apart when records
        // are removed.
        showIconInfo.targetName = target.transform.name;
        // Passing false spawns the icon without adding a record.
        if (saveToFile)
        {
            GameController.manager.envInfo.showIconInfoList.Add(showIconInfo);
        }
        return newItem;
    }

    public void RemoveShowIconItem(GameObject target)
    {
        // Matches by object reference. Only the list entries are dropped here.
        iconList.RemoveAll(temp => { return temp.targetObj == target; });
        // A null or destroyed target makes target.transform throw; the exception is caught and
        // logged.
        try
        {
            // The loop runs backwards so RemoveAt does not shift unvisited entries; every record
            // with the name is removed.
            for (int i = GameController.manager.envInfo.showIconInfoList.Count - 1; i >= 0; i--)
            {
                Debug.LogWarning(" target.transform.name:" + target.transform.name + "---i:" + i);
                if (GameController.manager.envInfo.showIconInfoList[i].targetName == target.transform.name)
                {
                    GameController.manager.envInfo.showIconInfoList.RemoveAt(i);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }
}
