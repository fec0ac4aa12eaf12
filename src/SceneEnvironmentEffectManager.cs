/*
 * Loads a JSON resource describing environment effects per scene and indexes the parsed entries by
 * scene name. Each scene entry takes one of two shapes: a "condition" array of task-id ranges,
 * each holding a list of effect contents, or a plain "default" list of strings. The useDecondition
 * flag records which shape was parsed. Init must run before the dictionary is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneEnvironmentEffectManager
{
	public void Init()
	{
        LitJson.JsonData jsonData = LitJson.JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>("SceneEnvironmentEffect/SceneEnvironmentEffect").text);
        for (int i = 0; i < jsonData.Count; i++)
		{
			SceneEnvironmentEffectInfo sceneEnvironmentEffectInfo = new SceneEnvironmentEffectInfo();
			sceneEnvironmentEffectInfo.scene = (string)jsonData[i]["scene"];
			System.Collections.IDictionary sceneEntry = jsonData[i];
			// This flag is true only when the "condition" key exists, and it picks the branch
			// below; without it the entry's "default" array is read instead.
			sceneEnvironmentEffectInfo.useDecondition = sceneEntry.Contains("condition");
			if (sceneEntry.Contains("condition"))
			{
				for (int j = 0; j < jsonData[i]["condition"].Count; j++)
				{
                    EnvironmentEffectCondition environmentEffectCondition = new EnvironmentEffectCondition();
					environmentEffectCondition.startTaskId = (int)jsonData[i]["condition"][j]["startTaskId"];
					environmentEffectCondition.endTaskId = (int)jsonData[i]["condition"][j]["endTaskId"];
					LitJson.JsonData jsonData2 = jsonData[i]["condition"][j]["content"];
					for (int k = 0; k < jsonData2.Count; k++)
					{
                        EnvironmentEffectContent environmentEffectContent = new EnvironmentEffectContent();
						environmentEffectContent.name = (string)jsonData2[k]["name"];
						environmentEffectContent.type = (int)jsonData2[k]["type"];
						// Only type 3 contents read a position and a distance range, so other
						// types keep their default values for those fields.
						if (environmentEffectContent.type == 3)
						{
							environmentEffectContent.position = (string)jsonData2[k]["position"];
							environmentEffectContent.minDistance = (float)jsonData2[k]["minDistance"];
							environmentEffectContent.maxDistance = (float)jsonData2[k]["maxDistance"];
						}
						environmentEffectCondition.effectContentList.Add(environmentEffectContent);
					}
					sceneEnvironmentEffectInfo.conditionList.Add(environmentEffectCondition);
				}
			}
			else
			{
				for (int l = 0; l < jsonData[i]["default"].Count; l++)
				{
					sceneEnvironmentEffectInfo.defaultList.Add((string)jsonData[i]["default"][l]);
				}
			}
			// Assigning by key means a later entry naming the same scene replaces the earlier one,
			// whereas Add would throw on the duplicate.
			this.sceneEnvironmentEffectInfoDict[sceneEnvironmentEffectInfo.scene] = sceneEnvironmentEffectInfo;
		}
	}

	public Dictionary<string, SceneEnvironmentEffectInfo> sceneEnvironmentEffectInfoDict = new Dictionary<string, SceneEnvironmentEffectInfo>();
}
