/*
 * Loads the Notebook_Character JSON array from resources into a dictionary of character entries
 * keyed by id.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class TestJSONManager
{
    public void Init()
    {
        // Each element's fields are cast directly to int or string. A later element with the same
        // id replaces the earlier entry.
        JsonData data = JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>("Notebook/Data/Notebook_Character").text);
    
        for (int i = 0; i < data.Count; i++)
        {
            TestToJSON test = new TestToJSON();
            test.id = (int)data[i]["id"];
            test.character = (string)data[i]["character"];
            test.content = (string)data[i]["content"];
            test.startTaskId = (int)data[i]["startTaskId"];
            testToJSONDict[test.id] = test;
        }
    }
    
    public Dictionary<int, TestToJSON> testToJSONDict = new Dictionary<int, TestToJSON>();
}

public class TestToJSON
{
    public int id;
    public string character;
    public string content;
    public int startTaskId;
}
