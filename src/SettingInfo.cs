using LitJson;
using System;

/// <summary>
/// Persisted settings ("Setting.es3", key "settingInfo"). The initial values are the ones the
/// settings pages reset to; GameController replaces graphicsLevel on the first launch.
/// </summary>
[Serializable]
public class SettingInfo : ToObjectInfo
{
    public float musicVolume = 1;
    public float effectVolume = 1;
    public float dubVolume = 1;
    public string resolution = "1920x1080";
    public bool fullScreen = true;
    public bool vsyncState = true;
    public int graphicsLevel = 3;
    // A first launch keeps the language PreStart picked from the system language.
    public string languageName = I18NManager.instance != null ? I18NManager.instance.curLanguage.Name : "cn";
    public int operationMode = 0;
    public bool isFinishGame = false;

    public override void ParseData(string str)
    {
        JsonData dataJD = JsonMapper.ToObject(str);

        this.musicVolume = ParseFloat(dataJD["musicVolume"]);
        this.effectVolume = ParseFloat(dataJD["effectVolume"]);
        this.dubVolume = ParseFloat(dataJD["dubVolume"]);
        this.resolution = (string)dataJD["resolution"];
        this.fullScreen = (bool)dataJD["fullScreen"];
        this.vsyncState = (bool)dataJD["vsyncState"];
        this.graphicsLevel = (int)dataJD["graphicsLevel"];
        this.languageName = (string)dataJD["languageName"];
        this.operationMode = (int)dataJD["operationMode"];
        this.isFinishGame = (bool)dataJD["isFinishGame"];
    }

    /// <summary>
    /// LitJson writes a whole-number float such as 1 without a decimal point, so it reads back as an
    /// int.
    /// </summary>
    private static float ParseFloat(JsonData jsonData)
    {
        return jsonData.IsDouble ? (float)(double)jsonData : (int)jsonData;
    }
}
