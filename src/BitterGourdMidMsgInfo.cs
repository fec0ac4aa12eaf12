/*
 * Parses a JSON string into two integer counts, eaten and dumped, and overwrites both fields each
 * time ParseData runs.
 */
using System;
using LitJson;
using UnityEngine;

//苦瓜mid
[Serializable]
public class BitterGourdMidMsgInfo : ToObjectInfo {
    //吃掉的苦瓜数量
    public int eatCount;
    //倒掉的苦瓜数量
    public int dumpCount;
    public override void ParseData(string str){
        JsonData jsonData = JsonMapper.ToObject(str);
        eatCount = (int)jsonData["eatCount"];
        dumpCount = (int)jsonData["dumpCount"];
        
    }
}
