/*
 * Gives small data records a JSON round trip through LitJson, and offers static helpers for the
 * player's tool list and for a per-key cache of parsed message records. Records turn themselves
 * into JSON and rebuild from JSON through an overridable ParseData. GetMidMsgInfo parses a stored
 * string once per key and keeps the resulting object in a shared dictionary. The tool helpers
 * change the list before they publish a refresh message.
 */
using LitJson;
using System;

[Serializable]
public class ToObjectInfo
{
    public override string ToString()
    {
        return JsonMapper.ToJson(this);
    }

    /// <summary>
    /// The base does nothing, so a subclass that does not override it comes back from Copy or
    /// GetMidMsgInfo holding only its constructor defaults.
    /// </summary>
    public virtual void ParseData(string str)
    {
    }

    /// <summary>
    /// Deep-copies by serializing this object and feeding the JSON to a fresh T's ParseData. Any
    /// exception yields a default-constructed T instead, so the result is never null.
    /// </summary>
    public T Copy<T>() where T : ToObjectInfo, new()
    {
        string json = JsonMapper.ToJson(this);
        T copy = default(T);
        try
        {
            copy = new T();
            copy.ParseData(json);
        }
        catch
        {
            copy = new T();
        }
        return copy;
    }
}

public class CommonMidMsgInfo<T> : ToObjectInfo
{
    public T key;

    public override void ParseData(string str)
    {
        JsonData dataJD = JsonMapper.ToObject(str);

        // Only int, string and bool are read; for any other T, key keeps its default value.
        if (typeof(T) == typeof(int))
        {
            key = (T)(object)(int)dataJD["key"];
            return;
        }

        if (typeof(T) == typeof(string))
        {
            key = (T)(object)(string)dataJD["key"];
            return;
        }

        if (typeof(T) == typeof(bool))
        {
            key = (T)(object)(bool)dataJD["key"];
        }
    }
}

public class ClickNumMidMsgInfo : ToObjectInfo
{
    public int clickNum;

    public override void ParseData(string str)
    {
        JsonData dataJD = JsonMapper.ToObject(str);
        clickNum = (int)dataJD["clickNum"];
    }
}

public static class DataUtil
{
    /// <summary>
    /// Section ids compared with envInfo.curSection (see SectionIdCollection).
    /// </summary>
    public enum SectionID
    {
        かすれ死 = 200018
    }

    public static void AddTool(int toolId)
    {
        // An id already in the list is ignored. The list changes before the message is published,
        // so listeners read the new contents, and the new-tool UI then shows the tool's entry from
        // toolInfoDict.
        if (!HasTool(toolId))
        {
            GameController.manager.userInfo.toolIdList.Add(toolId);
            QA.msgHub.Publish<RefreshToolMessage>(new RefreshToolMessage());
            GameUI.instance.newToolUI.SetContent(QA.toolMan.toolInfoDict[toolId]);
        }
    }

    public static void RemoveTool(int toolId)
    {
        if (HasTool(toolId))
        {
            GameController.manager.userInfo.toolIdList.Remove(toolId);
            QA.msgHub.Publish<RefreshToolMessage>(new RefreshToolMessage());
        }
    }

    public static void ClearTool()
    {
        GameController.manager.userInfo.toolIdList.Clear();
        QA.msgHub.Publish<RefreshToolMessage>(new RefreshToolMessage());
    }

    public static bool HasTool(int toolId)
    {
        return GameController.manager.userInfo.toolIdList.Contains(toolId);
    }

    public static T GetMidMsgInfo<T>(string key) where T : ToObjectInfo, new()
    {
        // A cached object takes priority over the stored string; the as cast yields null if the
        // object cached under this key is not a T.
        if (GameController.manager.midMsgInfoDict.ContainsKey(key))
        {
            return GameController.manager.midMsgInfoDict[key] as T;
        }

        // A missing key or an unparsable string falls back to a default T. That T is cached as
        // well, so later calls return the same instance.
        T info = default(T);
        try
        {
            string str = GameController.manager.userInfo.midMsgDict[key];
            info = new T();
            info.ParseData(str);
        }
        catch
        {
            info = new T();
        }

        GameController.manager.midMsgInfoDict[key] = info;
        return info;
    }
}
