/*
 * Holds the third puzzle's saved progress and rebuilds it from a JSON string.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/*第三个关卡中间数据的保存*/
public class ThirdDooldeMidMsg : ToObjectInfo
{
	public bool isSucceed = false;// 是否解密成功
	public bool hasAcquireAwl = false;// 是否获得吉坤架子
	
	public Dictionary<int, int> thirdDooldeItemInfoDict = new Dictionary<int, int>();
	
	public override void ParseData(string str)
	{
		JsonData jsonData = JsonMapper.ToObject(str);
		isSucceed = (bool)jsonData["isSucceed"];
		hasAcquireAwl = (bool)jsonData["hasAcquireAwl"];
		foreach (System.Collections.DictionaryEntry o in ((System.Collections.IDictionary)jsonData["thirdDooldeItemInfoDict"]))
		{
			// JSON keys are strings, so keys and values are parsed to int and added to the
			// existing dictionary.
			thirdDooldeItemInfoDict[int.Parse(o.Key.ToString())] = int.Parse(o.Value.ToString());
		}
	}
}
