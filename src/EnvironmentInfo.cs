/*
 * Holds the saved environment state and rebuilds it from JSON field by field. That state covers
 * progress, player position, task and dialog ids, audio and camera settings, icons, model flags,
 * time-backtrace records, room objects, skeletons and attached scripts. ParseData reads the core
 * fields first and then each later section mostly inside its own try block, so a bad section
 * leaves that part at its prior or default value while the others still load. The Register helpers
 * replace any entry with the same name. HandleUsed lazily creates room-object entries from the
 * article table before it records a used id.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Music3DInfo
{
    public JsonVector pos;
    public double minDis;
    public double maxDis;
}

[Serializable]
public class EnvironmentMusicInfo
{
    public double backgroundBaseVolume;
    public double backgroundFadeTime;
    public double backgroundFadeVolume;
    public string backgroundMusic = "";
    /// <summary>
    /// Starts non-null because ParseData adds effects straight into the list right after it creates
    /// a new EnvironmentMusicInfo.
    /// </summary>
    public List<EnvironmentEffectInfo> effectInfoList = new List<EnvironmentEffectInfo>();
}

[Serializable]
public class EnvironmentEffectInfo
{
    public bool loop;
    public double baseVolume;
    public double second;
    public int times;
    public double fadeTime;
    public double fadeVolume;
    public bool is3D;
    public string name = "";
    public string coroutineKey = "";
    /// <summary>
    /// Starts non-null because ParseData writes pos and the distances directly into this object
    /// without creating one.
    /// </summary>
    public Music3DInfo music3DInfo = new Music3DInfo();
}

[Serializable]
public class EnvironmentCameraInfo
{
    /// <summary>
    /// ParseData sets this to true only when the cameraInfo key is found; a default-constructed
    /// object keeps false.
    /// </summary>
    public bool hasInfo;
    public JsonVector pos;
    public double fieldOfView;
}

[Serializable]
public class EnvironmentSkeletonInfo
{
    public string name;
    public JsonVector pos;
    public string animKey;
    public bool animLoop;
    public int animScale;

    /// <summary>
    /// Used by ParseData, which then assigns every field itself.
    /// </summary>
    public EnvironmentSkeletonInfo()
    {
    }

    /// <summary>
    /// pos is wrapped in a JsonVector so it can be serialized; animScale defaults to 1 when
    /// omitted.
    /// </summary>
    public EnvironmentSkeletonInfo(string name, Vector3 pos, string animKey, bool animLoop, int animSacle = 1)
    {
        this.name = name;
        this.pos = new JsonVector(pos);
        this.animKey = animKey;
        this.animLoop = animLoop;
        this.animScale = animSacle;
    }
}

public class EnvironmentScriptsInfo
{
    public string modelName;
    public string scriptName;

    public EnvironmentScriptsInfo()
    {
    }

    public EnvironmentScriptsInfo(string modelName, string scriptName)
    {
        this.modelName = modelName;
        this.scriptName = scriptName;
    }
}

//储存信息（可序列化）
[Serializable]
public class EnvironmentInfo : ToObjectInfo
{
    /// <summary>
    /// Keyed by room object id; ParseData turns the JSON object's string keys back into ints.
    /// </summary>
    public Dictionary<int, RoomObjectInfo> roomObjectInfoDict = new Dictionary<int, RoomObjectInfo>();

    /// <summary>
    /// These defaults remain on an instance until ParseData overwrites them from saved data.
    /// </summary>
    public bool hasInfo = false;
    public int curChapter = 100001;

    public int curSection = 200003;
    public int recordTime = 0;
    public int playTime = 0;
    public string curSceneName = "001";
    public string curSceneTime = "";
    public double playerScaleX = 1;
    public JsonVector playerPos = new JsonVector(0, 0, 0);
    public List<int> curTaskIdList = new List<int>();
    public List<int> finishedDialogIdList = new List<int>();
    public bool isInRainyDay = false;

    public EnvironmentMusicInfo musicInfo = new EnvironmentMusicInfo();
    public EnvironmentCameraInfo cameraInfo = new EnvironmentCameraInfo();
    public List<ShowIconInfo> showIconInfoList = new List<ShowIconInfo>();
    /// <summary>
    /// Keys are model names; each value is the active flag stored for that model.
    /// </summary>
    public Dictionary<string, bool> modelStateDict = new Dictionary<string, bool>();
    public TimeBacktrace timeBacktrace = new TimeBacktrace();
    public List<EnvironmentSkeletonInfo> environmentSkeletonInfoList = new List<EnvironmentSkeletonInfo>();
    public List<EnvironmentScriptsInfo> environmentScriptsInfoList = new List<EnvironmentScriptsInfo>();

    /// <summary>
    /// Walks backwards so RemoveAt does not shift elements not yet visited. Every entry with the
    /// same model name is removed before the new one is appended, so that model ends with one
    /// entry, placed last. Example: [A:x, B:y, A:z] after RegisterScript("A", "w") becomes [B:y,
    /// A:w].
    /// </summary>
    public void RegisterScript(string modelName, string scriptName)
    {
        for (int i = environmentScriptsInfoList.Count - 1; i >= 0; i--)
        {
            if (environmentScriptsInfoList[i].modelName == modelName)
            {
                environmentScriptsInfoList.RemoveAt(i);
            }
        }

        environmentScriptsInfoList.Add(new EnvironmentScriptsInfo(modelName, scriptName));
    }

    /// <summary>
    /// Removes every entry for the model; a name with no entries leaves the list unchanged.
    /// </summary>
    public void UnRegisterScript(string modelName)
    {
        for (int i = environmentScriptsInfoList.Count - 1; i >= 0; i--)
        {
            if (environmentScriptsInfoList[i].modelName == modelName)
            {
                environmentScriptsInfoList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Same replace-then-append pattern as RegisterScript, keyed by skeleton name; scale is stored
    /// as animScale.
    /// </summary>
    public void RegisterSkeleton(string name, Vector3 pos, string animKey = "", bool animLoop = false, int scale = 1)
    {
        for (int i = environmentSkeletonInfoList.Count - 1; i >= 0; i--)
        {
            if (environmentSkeletonInfoList[i].name == name)
            {
                environmentSkeletonInfoList.RemoveAt(i);
            }
        }
        
        environmentSkeletonInfoList.Add(new EnvironmentSkeletonInfo(name, pos, animKey, animLoop, scale));
    }

    public void UnRegisterSkeleton(string name)
    {
        for (int i = environmentSkeletonInfoList.Count - 1; i >= 0; i--)
        {
            if (environmentSkeletonInfoList[i].name == name)
            {
                environmentSkeletonInfoList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Indexer assignment adds or overwrites, so repeated calls keep only the latest flag.
    /// </summary>
    public void RegisterModelState(string name, bool active)
    {
        modelStateDict[name] = active;
    }

    public void UnRegisterModelState(string name)
    {
        // Unknown names are ignored.
        if (modelStateDict.ContainsKey(name))
        {
            modelStateDict.Remove(name);
        }
    }

    /// <summary>
    /// Fills this instance from JSON in stages. The core fields through playerPos have no inner
    /// guard, so a missing or mistyped one jumps to the outer catch and every later section stays
    /// unread. List and dictionary sections append to or merge into the existing collections rather
    /// than replacing them, so parsing into an instance that already holds entries keeps those
    /// entries. musicInfo and timeBacktrace are replaced outright.
    /// </summary>
    public override void ParseData(string str)
    {
        try
        {
            JsonData dataJD = JsonMapper.ToObject(str);

            this.hasInfo = (bool)dataJD["hasInfo"];
            this.curChapter = (int)dataJD["curChapter"];
            this.curSection = (int)dataJD["curSection"];
            this.recordTime = (int)dataJD["recordTime"];
            this.playTime = (int)dataJD["playTime"];
            this.curSceneName = (string)dataJD["curSceneName"];
            this.playerScaleX = (double)dataJD["playerScaleX"];

            this.playerPos = new JsonVector((double)dataJD["playerPos"]["x"], (double)dataJD["playerPos"]["y"], (double)dataJD["playerPos"]["z"]);

            // A missing or non-bool isInRainyDay falls back to false instead of stopping the load.
            try 
            {
                this.isInRainyDay = (bool)dataJD["isInRainyDay"];
            } 
            catch (Exception e) 
            {
                this.isInRainyDay = false;
            }

            try
            {
                JsonData taskIdListJD = dataJD["curTaskIdList"];
                for (int i = 0; i < taskIdListJD.Count; i++)
                {
                    this.curTaskIdList.Add((int)taskIdListJD[i]);
                }
            }
            catch (Exception e)
            {
                // On failure the list is replaced with an empty one, which discards earlier
                // entries and any ids appended before the error.
                this.curTaskIdList = new List<int>();
            }

            try
            {
                JsonData idListJD = dataJD["finishedDialogIdList"];
                for (int i = 0; i < idListJD.Count; i++)
                {
                    this.finishedDialogIdList.Add((int)idListJD[i]);
                }
            }
            catch (Exception e)
            {
                this.finishedDialogIdList = new List<int>();
            }
            
            /// Music Part.
            this.musicInfo = new EnvironmentMusicInfo();
            // musicInfo was just replaced, so a failure partway keeps the background fields and
            // effects read before the error, leaves the rest at defaults, and is swallowed
            // silently.
            try
            {
                JsonData musicInfoJD = dataJD["musicInfo"];
                this.musicInfo.backgroundMusic = (string)musicInfoJD["backgroundMusic"];
                this.musicInfo.backgroundBaseVolume = (double)musicInfoJD["backgroundBaseVolume"];
                this.musicInfo.backgroundFadeTime = (double)musicInfoJD["backgroundFadeTime"];
                this.musicInfo.backgroundFadeVolume = (double)musicInfoJD["backgroundFadeVolume"];
                JsonData effectListJD = musicInfoJD["effectInfoList"];
                for(int i = 0; i< effectListJD.Count; i++)
                {
                    EnvironmentEffectInfo effectInfoTemp = new EnvironmentEffectInfo();
                    effectInfoTemp.name = (string)effectListJD[i]["name"];
                    effectInfoTemp.loop = (bool)effectListJD[i]["loop"];
                    effectInfoTemp.coroutineKey =(string)effectListJD[i]["coroutineKey"];
                    effectInfoTemp.baseVolume = (double)effectListJD[i]["baseVolume"];
                    effectInfoTemp.second = (double)effectListJD[i]["second"];
                    effectInfoTemp.times = (int)effectListJD[i]["times"];
                    effectInfoTemp.fadeTime = (double)effectListJD[i]["fadeTime"];
                    effectInfoTemp.fadeVolume = (double)effectListJD[i]["fadeVolume"];
                    effectInfoTemp.is3D = (bool)effectListJD[i]["is3D"];
                    JsonData music3DInfoJD = effectListJD[i]["music3DInfo"];
                    // Every effect field is required, including the nested music3DInfo position
                    // and distances; a missing one stops all remaining effects.
                    effectInfoTemp.music3DInfo.pos = new JsonVector((double)music3DInfoJD["pos"]["x"], (double)music3DInfoJD["pos"]["y"], (double)music3DInfoJD["pos"]["z"]);
                    effectInfoTemp.music3DInfo.minDis = (double)(music3DInfoJD["minDis"]);
                    effectInfoTemp.music3DInfo.maxDis = (double)music3DInfoJD["maxDis"];
                    this.musicInfo.effectInfoList.Add(effectInfoTemp);
                }
            }
            catch (Exception e)
            {

            }
            

            /// Camera Part.
            try
            {
                // If the cameraInfo key is absent, the lookup throws before a new object is
                // created, so cameraInfo keeps its previous value and the error is logged.
                JsonData cameraInfoJD = dataJD["cameraInfo"];
                this.cameraInfo = new EnvironmentCameraInfo();
                this.cameraInfo.hasInfo = true;
                this.cameraInfo.pos = new JsonVector((double)cameraInfoJD["pos"]["x"], (double)cameraInfoJD["pos"]["y"], (double)cameraInfoJD["pos"]["z"]);
                this.cameraInfo.fieldOfView = (double)cameraInfoJD["fieldOfView"];
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }

            try
            {
                JsonData showIconInfoListJD = dataJD["showIconInfoList"];
                
                for (int i = 0; i < showIconInfoListJD.Count; i++)
                {
                    ShowIconInfo showIconInfo = new ShowIconInfo();

                    // Each icon needs both prefabName and targetName; a failure keeps the icons
                    // already added and is swallowed.
                    showIconInfo.prefabName = (string)showIconInfoListJD[i]["prefabName"];
                    showIconInfo.targetName = (string)showIconInfoListJD[i]["targetName"];

                    showIconInfoList.Add(showIconInfo);
                }
            }
            catch (Exception e)
            {

            }
            
            /// ModelStateDict Part.
            try
            {
                // Values are compared as lowercase text, so a JSON true, or the string "true" in
                // any case, becomes true and anything else becomes false. Existing keys not in the
                // JSON are kept.
                foreach (DictionaryEntry item in (IDictionary)dataJD["modelStateDict"])
                {
                    modelStateDict[item.Key.ToString()] = item.Value.ToString().ToLower() == "true" ? true : false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }

            /// TimeBacktrace Part.
            try
            {
                // Replaced before reading, and replaced again with an empty one in the catch, so a
                // partly read backtrace is never kept.
                this.timeBacktrace = new TimeBacktrace();
                JsonData timeBacktraceJD = dataJD["timeBacktrace"];
                this.timeBacktrace.isInRecord = (bool)timeBacktraceJD["isInRecord"];
                this.timeBacktrace.isInBacktrace = (bool)timeBacktraceJD["isInBacktrace"];
                JsonData timeBacktraceInfoListJD = timeBacktraceJD["timeBacktraceInfoList"];
                for (int i = 0; i < timeBacktraceInfoListJD.Count; i++)
                {
                    TimeBacktraceInfo timeBacktraceInfo = new TimeBacktraceInfo();
                    timeBacktraceInfo.sceneName = (string)timeBacktraceInfoListJD[i]["sceneName"];
                    JsonData positionsJD = timeBacktraceInfoListJD[i]["positionList"];
                    
                    for (int j = 0; j < positionsJD.Count; j++)
                    {
                        timeBacktraceInfo.positionList.Add(new JsonVector((double)positionsJD[j]["x"],
                                                            (double)positionsJD[j]["y"], (double)positionsJD[j]["z"]));
                    }
                    this.timeBacktrace.timeBacktraceInfoList.Add(timeBacktraceInfo);
                }
            }
            catch 
            {
                this.timeBacktrace = new TimeBacktrace();
            }

            /// RoomObjectInfoDict Part.
            JsonData roomObjectInfoDictJD = dataJD["roomObjectInfoDict"];
            // This section has no try block of its own. A missing roomObjectInfoDict, a
            // non-integer key or a malformed entry goes to the outer catch and skips the skeleton
            // and script sections that follow.
            foreach (DictionaryEntry keyTemp in (IDictionary)roomObjectInfoDictJD)
            {
                // JSON object keys are strings: a key "12" becomes 12 for the dictionary, while
                // the original string is kept to index the JSON entry.
                int roomObjectInfoDictKey = int.Parse(keyTemp.Key.ToString());

                string key = keyTemp.Key.ToString();
                RoomObjectInfo roomObjectInfo = new RoomObjectInfo();
                roomObjectInfo.id = (int)roomObjectInfoDictJD[key]["id"];
                roomObjectInfo.name = (string)roomObjectInfoDictJD[key]["name"];
                JsonData usedInfoList = roomObjectInfoDictJD[key]["usedInfoList"];
                for (int i = 0; i < usedInfoList.Count; i++)
                {
                    roomObjectInfo.usedInfoList.Add((int)usedInfoList[i]);
                }

                this.roomObjectInfoDict[roomObjectInfoDictKey] = roomObjectInfo;
            }

            /// SkeletonDict Part.
            try
            {
                JsonData skeletonInfoListJD = dataJD["environmentSkeletonInfoList"];

                // A bad entry stops the loop but keeps the skeletons already appended; the
                // exception is swallowed.
                for (int i = 0; i < skeletonInfoListJD.Count; i++)
                {
                    EnvironmentSkeletonInfo info = new EnvironmentSkeletonInfo();
                    info.name = (string)skeletonInfoListJD[i]["name"];
                    info.pos = new JsonVector((double)skeletonInfoListJD[i]["pos"]["x"], (double)skeletonInfoListJD[i]["pos"]["y"], (double)skeletonInfoListJD[i]["pos"]["z"]);
                    info.animKey = (string)skeletonInfoListJD[i]["animKey"];
                    info.animLoop = (bool)skeletonInfoListJD[i]["animLoop"];
                    info.animScale = (int)skeletonInfoListJD[i]["animScale"];

                    this.environmentSkeletonInfoList.Add(info);
                }
            }
            catch
            {

            }

            /// Scripts Pard.
            try
            {
                JsonData scriptsInfoListJD = dataJD["environmentScriptsInfoList"];

                // Same as the skeleton section: entries read before a failure stay, and the error
                // is swallowed.
                for (int i = 0; i < scriptsInfoListJD.Count; i++)
                {
                    EnvironmentScriptsInfo info = new EnvironmentScriptsInfo();

                    info.modelName = (string)scriptsInfoListJD[i]["modelName"];
                    info.scriptName = (string)scriptsInfoListJD[i]["scriptName"];

                    this.environmentScriptsInfoList.Add(info);
                }
            }
            catch
            {

            }
        }
        catch (Exception e) 
        {
            // Logs the raw JSON and then the exception; fields assigned before the failure keep
            // their new values.
            Debug.LogError(str);
            Util.ShowDangerousLog(e.ToString());
        }
    }

    /// <summary>
    /// 物体状态处理，usedId为添加到handleId上的状态，add表示是添加还是取消。
    /// </summary>
    public void HandleUsed(int handleId, int usedId, bool add = true)
    {
        // Creates the entry on first use from the article table, so handleId must exist there. The
        // add or remove itself is delegated to RoomObjectInfo.HandleUsed.
        if (!roomObjectInfoDict.ContainsKey(handleId))
        {
            InitInfo(handleId);
        }

        roomObjectInfoDict[handleId].HandleUsed(usedId, add);
    }

    /// <summary>
    /// Names the entry with the article's localized title and takes the model name from its
    /// resource name. An existing entry under the id would be overwritten, though HandleUsed calls
    /// this only for missing ids.
    /// </summary>
    private void InitInfo(int currentId)
    {
        RoomObjectInfo roomObjectInfo = new RoomObjectInfo();
        roomObjectInfo.id = currentId;
        ArticleBaseInfo articleBaseInfo = QA.articleMan.articleBaseInfoDict[currentId];
        roomObjectInfo.name = I18NManager.instance.GetText(articleBaseInfo.title);
        roomObjectInfo.modelName = articleBaseInfo.resourceName;

        roomObjectInfoDict[currentId] = roomObjectInfo;
    }

    /// <summary>
    /// Seeds two fixed room objects and overwrites any entries with those ids. The second records
    /// the first's id in curPosId, and the first lists the second in usedInfoList, which links them
    /// both ways.
    /// </summary>
    public void InitBaseInfo()
    {
        RoomObjectInfo info2 = new RoomObjectInfo();
        info2.id = 800111;
        info2.name = "遥控器电池盒";
        info2.modelName = "";
        this.roomObjectInfoDict[info2.id] = info2;

        RoomObjectInfo battery2Info = new RoomObjectInfo();
        battery2Info.id = 800113;
        battery2Info.name = "二号电池";
        battery2Info.modelName = "";
        battery2Info.curPosId = info2.id;
        this.roomObjectInfoDict[battery2Info.id] = battery2Info;

        info2.usedInfoList.Add(battery2Info.id);
    }
}
