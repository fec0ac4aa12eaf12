/*
 * Stores the player's graphics, volume, language and control settings and applies them to the
 * engine. Each public Save method writes its values into the shared
 * GameController.manager.settingInfo and stores that whole object as one string under key
 * "settingInfo" in Setting.es3. It then calls UpdateSetting, which pushes quality level, vsync,
 * resolution and language. Volumes are only stored here; UpdateSetting does not apply them. Init
 * applies quality, vsync, frame rate and language from settingInfo as it stands and leaves the
 * resolution alone.
 */
using UnityEngine;

public class SettingManager
{
    public void SaveQualitySetting(int graphicsLevel, bool vsyncState, string resolution, bool fullScreen)
    {
        Debug.LogError("SaveQualitySetting");
        // Fields are set before saving because SaveInfo serializes the whole settingInfo, not only
        // the changed values.
        GameController.manager.settingInfo.graphicsLevel = graphicsLevel;
        GameController.manager.settingInfo.vsyncState = vsyncState;
        GameController.manager.settingInfo.resolution = resolution;
        GameController.manager.settingInfo.fullScreen = fullScreen;
        // Every Save method writes this same entry, so each save persists all settings at once.
        QA.dataStorageMan.SaveInfo("Setting.es3", "settingInfo", GameController.manager.settingInfo.ToString());
        UpdateSetting();
        // GPU optimization runs only in game scenes. Post-processing is reconfigured only when an
        // AddPostProcessVolume exists in the scene.
        if (GameController.manager.curSceneType == SceneType.Game)
        {
            GameController.manager.GPUOptimizations.Optimize();
            AddPostProcessVolume tempArtEffect = Object.FindObjectOfType<AddPostProcessVolume>();
            if (tempArtEffect != null)
            {
                GameController.manager.GPUOptimizations.ConfigPostProcess(tempArtEffect.antiAliasingType);
            }
        }
    }

    public void SaveVoiceSetting(float musicVolume, float effectVolume, float dubVolume)
    {
        GameController.manager.settingInfo.musicVolume = musicVolume;
        GameController.manager.settingInfo.effectVolume = effectVolume;
        GameController.manager.settingInfo.dubVolume = dubVolume;
        QA.dataStorageMan.SaveInfo("Setting.es3", "settingInfo", GameController.manager.settingInfo.ToString());
        UpdateSetting();
    }

    public void SaveLanguageSetting(string languageName)
    {
        GameController.manager.settingInfo.languageName = languageName;
        QA.dataStorageMan.SaveInfo("Setting.es3", "settingInfo", GameController.manager.settingInfo.ToString());
        UpdateSetting();
    }

    public void SaveHandleSetting(int operationMode)
    {
        GameController.manager.settingInfo.operationMode = operationMode;
        QA.dataStorageMan.SaveInfo("Setting.es3", "settingInfo", GameController.manager.settingInfo.ToString());
        UpdateSetting();
    }

    private void OptimalConfiguration(int graphicsLevel)
    {

    }

    private void UpdateSetting()
    {
        // The clamp affects only this local copy, which feeds the quality level. The resolution
        // scaling below reads the stored value. For example, stored level 0 gives quality level 2
        // but a 0.6 resolution scale.
        int graphicsLevel = GameController.manager.settingInfo.graphicsLevel;
        if (graphicsLevel < 2)
        {
            Debug.LogError("AAAAAAAAAAAAAAAA");
            graphicsLevel = 2;
        }
        QualitySettings.SetQualityLevel(graphicsLevel);
        QualitySettings.vSyncCount = GameController.manager.settingInfo.vsyncState ? 1 : 0;
        // The resolution is reapplied only when the stored "WxH" string differs from the current
        // screen size, or the fullscreen flag differs.
        if (GameController.manager.settingInfo.resolution != (Screen.width + "x" + Screen.height) || GameController.manager.settingInfo.fullScreen != Screen.fullScreen)
        {
            // The stored resolution must have the form "WIDTHxHEIGHT". int.Parse throws if either
            // part is not a number.
            string[] newResolution = GameController.manager.settingInfo.resolution.Split('x');
            if (GameController.manager.settingInfo.graphicsLevel == 0)
            {
                // Level 0 renders at 60 percent size; for example, "1920x1080" gives 1152x648.
                Screen.SetResolution((int)(int.Parse(newResolution[0]) * 0.6f), (int)(int.Parse(newResolution[1]) * 0.6f), GameController.manager.settingInfo.fullScreen);
            }
            else if (GameController.manager.settingInfo.graphicsLevel == 1)
            {
                // Level 1 renders at 80 percent size; for example, "1920x1080" gives 1536x864.
                Screen.SetResolution((int)(int.Parse(newResolution[0]) * 0.8f), (int)(int.Parse(newResolution[1]) * 0.8f), GameController.manager.settingInfo.fullScreen);
            }
            else
            {
                Screen.SetResolution(int.Parse(newResolution[0]), int.Parse(newResolution[1]), GameController.manager.settingInfo.fullScreen);
            }
        }
        // The language is reapplied on every save, including saves that did not change it.
        I18NManager.instance.ChangeLang(GameController.manager.settingInfo.languageName);
    }

    //初始化设置
    public void Init()
    {

        // Unlike UpdateSetting, the stored level is used without clamping, and the resolution is
        // not set.
        QualitySettings.SetQualityLevel(GameController.manager.settingInfo.graphicsLevel);
        QualitySettings.vSyncCount = GameController.manager.settingInfo.vsyncState ? 1 : 0;
        Application.targetFrameRate = 120;
        I18NManager.instance.ChangeLang(GameController.manager.settingInfo.languageName);
    }

    private void ResolutionSetting(float y)
    {
        // Keeps the current aspect ratio and sets the height to y in fullscreen. For example, at
        // 1920x1080 with y = 720 this gives 1280x720.
        Screen.SetResolution((int)((Screen.width / (float)Screen.height) * y), (int)y, true);
    }
}
