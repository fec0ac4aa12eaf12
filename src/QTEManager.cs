/*
 * Holds QTE settings loaded from JSON files, together with a speed multiplier, retry count and
 * random seed that carry over between attempts.
 */
using System.Collections.Generic;
using UnityEngine;

public class QTEManager
{
    public Dictionary<string, QTEInfo> qteInfoDict = new Dictionary<string, QTEInfo>();
    public float speedMultiValue = 1f;
    public int retryCount;
    public int randomSeed;

    public void Reset()
    {
        // After a retry, Reset keeps the previous speedMultiValue, retryCount and randomSeed;
        // clearing the flag means the following Reset starts fresh.
        if (GameController.manager.fromGameRetry)
        {
            GameController.manager.fromGameRetry = false;
            return;
        }
        speedMultiValue = 1f;
        retryCount = 0;
        // The integer form of Range excludes its maximum, so the seed lies between 1 and 9999.
        randomSeed = Random.Range(1, 10000);
    }

    public void CheckRetryCount(int count, float multiValue)
    {
        // This only sets the multiplier once retryCount reaches count; only Reset puts it back to
        // 1.
        if (retryCount >= count)
        {
            speedMultiValue = multiValue;
        }
    }

    public void Init()
    {
        TextAsset[] all = Resources.LoadAll<TextAsset>("QTE/Data");
        foreach (var item in all)
        {
            var jsonObj = LitJson.JsonMapper.ToObject(item.text);
            QTEInfo info = new QTEInfo();
            for (int i = 0; i < jsonObj["content"].Count; i++)
            {
                QTEPercentInfo percentInfo = new QTEPercentInfo();
                percentInfo.percent = (float)jsonObj["content"][i]["percent"];
                percentInfo.addValue = (float)jsonObj["content"][i]["addValue"];
                info.percentInfoList.Add(percentInfo);
            }
            info.minusTime = (float)jsonObj["minusTime"];
            info.minusPercent = (float)jsonObj["minusPercent"];
            // Each file is stored under its own "name" field, so if two files share a name, only
            // the one read later stays.
            qteInfoDict[(string)jsonObj["name"]] = info;
        }
    }
}
