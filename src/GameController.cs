/*
 * Acts as the persistent hub of the game: one MonoBehaviour, kept across scene loads, that owns
 * the plain-object managers, holds references to scene UI components, and saves, reads and deletes
 * numbered save slots. Awake keeps a single instance. Start reads settings and applies resolution
 * and volume. Init starts the managers once binary data and resources report loaded, and raises
 * initDataFinish at the end. SaveGame folds elapsed play time into envInfo, captures the player,
 * the camera and a screenshot, then writes userInfo and envInfo under one slot key that ReadGame
 * parses back. Each frame, Update drives cursor state and a few hotkeys.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RalnoVik;
using PelmeVio.Container;
using PelmeVio.DataClass;
using Steamworks;
using TempScript;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Static singleton reference set by the first instance's Awake; GameInit reaches the normal UI
    /// manager through it.
    /// </summary>
    public static GameController manager;

    /// <summary>
    /// Managers are created with the controller and live as long as it does; the ones listed in
    /// Init are initialised there, most of them only after data has loaded.
    /// </summary>
    public TaskManager taskManager = new TaskManager();
    public ArchivePointManager archivePointManager = new ArchivePointManager();
    public ArticleManager articleManager = new ArticleManager();
    public ToolManager toolManager = new ToolManager();
    public TinyMessenger.TinyMessengerHub messageHub = new TinyMessenger.TinyMessengerHub();
    public DialogManager dialogManager = new DialogManager();
    public EventTriggerController eventTriggerController = new EventTriggerController();
    public SceneLoadManager sceneLoadMan = new SceneLoadManager();
    public DataStorageManager dataStorageManager = new DataStorageManager();
    public QTEManager qteManager = new QTEManager();
    public NoteBook.NotebookManager notebookManager = new NoteBook.NotebookManager();
    public CoroutineManager coroutineManager = new CoroutineManager();
    public GPUOptimizations GPUOptimizations = new GPUOptimizations();
    public KeystrokeManager keystrokeManager = new KeystrokeManager();
    public SettingManager settingManager = new SettingManager();
    public NPCManager npcManager = new NPCManager();

    public PlotBranchManager plotBranchMan = new PlotBranchManager();

    public int doorArticleId = -1;

    public SpecialSaveManager specialSaveMan = new SpecialSaveManager();
    public SceneEnvironmentEffectManager sceneEnvironmentEffectManger = new SceneEnvironmentEffectManager();
    public bool uiMatchWidth = true;

    public string fromRoomIdStr = "";

    public string targetSceneName = "";
    public string versionString = "v1.0.7";

    public Dictionary<string, ToObjectInfo> midMsgInfoDict = new Dictionary<string, ToObjectInfo>();
    public int lightningErrorCount = 0;
    public int chaseErrorCount = 0;
    public int eyeErrorCount = 0;

    public UserInfo userInfo = null; //玩家信息存档
    public EnvironmentInfo envInfo = null; //游戏环境数据

    public SettingInfo settingInfo = null; //游戏设置信息

    /// <summary>
    /// Init sets this back to Standalone; Update hides and locks the cursor only when it is
    /// Console.
    /// </summary>
    public OperatingMode operatingMode = OperatingMode.Standalone;

    public SceneType curSceneType; //当前场景类型

    /// <summary>
    /// SaveGame adds the seconds elapsed since this moment to envInfo.playTime and then resets it
    /// to the save time.
    /// </summary>
    public DateTime startTime; //游戏开始时间

    public bool fromGameSave; //是否通过游戏读档切换场景

    public bool fromGameRetry;

    public bool initDataFinish; //初始化数据是否完毕

    public bool disablePlayerMove; //禁用玩家移动

    public bool needHideMouse;

    public bool isRunning; //是否执行中

    public SteamAchi steamAchi;

    public CommonDataManager commonDataManager;
    public InterfaceUIManager interfaceUIManager;
    public NormalUIManager normalUIManager;
    public BaseSetting baseSetting;
    public SceneLoadingUI sceneLoadingUI;
    public DragManager dragManager;
    public DialogUI dialogUI;
    public StoryUI storyUI;
    public EventHelpUI eventHelpUI;
    public QTEUI qteUI;
    public InfoAlertUI infoAlertUI;

    public TitleUI titleUI;

    public DetailPageUI detailPageUI;
    public CameraEffect cameraEffect;
    public ShowIconManager showIconManager;
    public Canvas uiCanvas;
    public VirtualMouseUI virtualMouseUI;
    public SelectionConfirmUI selectionConfirmUI;

    public OperatingTipsUI operatingTipsUI;

    public GameEndUI gameEndUI;

    public SceneDateUI sceneDateUI;

    public LieTipUI lieTipUI;

    public PosterChangeSceneUI posterChangeSceneUI;
    private void Awake()
    {  
        // The first instance becomes the singleton and survives scene loads; any later copy, such
        // as one placed in another scene, destroys its own GameObject so only one controller owns
        // the managers.
        if (manager == null)
        {
            manager = this;
            DontDestroyOnLoad(this.gameObject); //场景切换不销毁
        }
        else if (manager != this)
        {
            Destroy(this.gameObject);
        }
       // System info is logged on each Awake; the graphics check below upper-cases both sides, so
       // it matches any device name containing graphics in any letter case.
       GetUnityInfo();
       
       //判断是否CoreGraphics
       if (SystemInfo.graphicsDeviceName.ToUpper().Contains("Graphics".ToUpper()))
       {
           isCoreGraphics = true;
       }
    }

    public bool isCoreGraphics = false;
    /// <summary>
    /// 设置UI
    /// 设置成Overlay覆盖在摄像机上
    /// 关闭时设置回Camera
    /// </summary>
    /// <param name="isOverlay"></param>
    public void ChangeRenderMode(bool isOverlay)
    {
        // Overlay draws the canvas without a camera; otherwise the canvas is bound to the object
        // named UICamera at plane distance 1, so that object must exist in the scene for this
        // branch to work.
        if (isOverlay)
        {
            uiCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
        }
        else
        {
            Camera cam = GameObject.Find("UICamera").GetComponent<Camera>();
           
            uiCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            uiCanvas.planeDistance = 1;
            uiCanvas.worldCamera = cam;
        }

        uiCanvas.transform.position = Vector3.zero;
    }

    public void SaveGame(string suffixStr)
    {
        // Whole seconds since startTime: for example, startTime 10:00:00 and now 10:05:30 gives
        // 330, which is added to playTime; resetting startTime below makes the next save count
        // only the time after this one.
        int time = (int)(DateTime.Now - startTime).TotalSeconds;

        envInfo.playTime += time;

        envInfo.recordTime = (int)Util.GetTimeStampFromDateTime(DateTime.Now);
        startTime = DateTime.Now;
        
        // Both hasInfo flags mark the slot as filled; the scene name, the facing scale and a
        // position raised one unit on y are stored for restoring the player.
        userInfo.hasInfo = true;
        envInfo.hasInfo = true;
        envInfo.curSceneName = SceneManager.GetActiveScene().name;
        envInfo.playerScaleX = PlayerControl.instance.directionScale;
        envInfo.playerPos = new JsonVector(PlayerControl.instance.transform.position + new Vector3(0, 1, 0));
        
        // Camera state is read from the object named Main Camera, while the screenshot uses
        // Camera.main, so both must resolve for a save to complete.
        Camera cam = GameObject.Find("Main Camera").GetComponent<Camera>();
        envInfo.cameraInfo.hasInfo = true;
        envInfo.cameraInfo.pos = new JsonVector(cam.transform.position);
        envInfo.cameraInfo.fieldOfView = cam.fieldOfView;
        

        // The captured texture is encoded to JPG and destroyed at once, because a runtime
        // Texture2D is not freed by garbage collection; the bytes are then copied into a fresh
        // array held by userInfo.
        Texture2D screenShot = Camera.main.CaptureCamera();
        byte[] imageData = screenShot.EncodeToJPG();
        Destroy(screenShot);
        userInfo.screenShotData = new byte[imageData.Length];
        Array.Copy(imageData, userInfo.screenShotData, imageData.Length);

        // Called before userInfo.ToString, so anything it changes on userInfo is included in the
        // saved text.
        userInfo.ParseMidMsg();

        // Both records share the slot key SaveAndRead/Position_ plus the suffix; suffix 3, for
        // example, gives SaveAndRead/Position_3, with the entries userInfo and environmentInfo
        // that ReadGame reads back.
        dataStorageManager.SaveInfo("SaveAndRead/Position_"+suffixStr,"userInfo", userInfo.ToString());
        dataStorageManager.SaveInfo("SaveAndRead/Position_"+suffixStr,"environmentInfo", envInfo.ToString());
        Debug.LogError("自动存档！");
    }

    public void ReadGame(string suffixStr, out UserInfo tempUserInfo, out EnvironmentInfo tempEnvInfo)
    {
        // Interface UI prefabs are cleared before parsing; the parsed data is only handed back
        // through the out parameters, and applying it is up to the caller.
        Util.ClearInterfaceUIPrefabs();
        tempUserInfo = dataStorageManager.ParseInfo<UserInfo>("SaveAndRead/Position_"+suffixStr, "userInfo");
        tempEnvInfo = dataStorageManager.ParseInfo<EnvironmentInfo>("SaveAndRead/Position_"+suffixStr, "environmentInfo");
    }

    public void DeleteSave(string suffixStr)
    {
        // Removes three things tied to the slot: the FirstIn preference plus suffix, the
        // suffix.jpg file and the slot's save file. Suffix 1 removes FirstIn1, the same key Start
        // uses to detect a first launch.
        PlayerPrefs.DeleteKey("FirstIn"+suffixStr);
        ES3.DeleteFile(suffixStr + ".jpg");
        dataStorageManager.DeleteFile("SaveAndRead/Position_"+suffixStr);
    }
    private void Start()
    {
        // Settings load first because the resolution, fullscreen flag and music volume below all
        // come from them.
        settingInfo = dataStorageManager.ParseInfo<SettingInfo>("Setting.es3", "settingInfo");
        
        // FirstIn1 reads -1 only when it was never set; on that first run a graphics level is
        // chosen from the hardware, written back to Setting.es3, and the flag is set so later
        // launches keep the stored level.
        int graphicsLevel = PlayerPrefs.GetInt("FirstIn1", -1);
        if (graphicsLevel == -1)
        {
            settingInfo.graphicsLevel = GetGraphicsLevel();
            QA.dataStorageMan.SaveInfo("Setting.es3", "settingInfo", settingInfo.ToString());
            PlayerPrefs.SetInt("FirstIn1", 1);
        }
        // 设置游戏窗口分辨率
        string[] array = settingInfo.resolution.Split('x');
        // Resolution is stored as width x height, so 1920x1080 splits into 1920 and 1080;
        // int.Parse throws if either part is not a number.
        Screen.SetResolution(int.Parse(array[0]), int.Parse(array[1]), settingInfo.fullScreen);
        SoundManager.instance.SetMusicVolume(settingInfo.musicVolume);

        settingManager.Init();
        
        // The virtual mouse starts hidden; the watermark shows versionString only when the
        // HelpUI/WaterMark object and its Text both exist.
        QA.virtualMouseUI.SetShowState(false);
        var textObj = GameObject.Find("HelpUI/WaterMark");
        if (textObj != null)
        {
            Text text;
            textObj.TryGetComponent(out text);
            if (text != null)
            {
                text.text = versionString;
            }
        }
    }

    private int GetGraphicsLevel()
    {
        // Any one low-end sign gives level 2: at most 2000 MB of video memory, at most 4000 MB of
        // system memory, the listed vendor ID, or fewer than 2 cores. Otherwise the level is 4;
        // for example, 4096 MB VRAM, 8192 MB RAM, 8 cores and another vendor gives 4.
        if (SystemInfo.graphicsMemorySize <= 2000 || SystemInfo.systemMemorySize <= 4000 || SystemInfo.graphicsDeviceVendorID == 32902 || SystemInfo.processorCount < 2)
        {
            Debug.LogError("老年机");
            return 2;
        }
        return 4;
    }
    public void GetUnityInfo()
    {
        // Logs device, GPU and capability values for diagnostics; it only reads SystemInfo and
        // changes no state.
        Debug.Log("\tTitle:当前系统基础信息：\n" +
                    "设备模型：" + SystemInfo.deviceModel +
                    "\n设备名称：" + SystemInfo.deviceName +
                    "\n设备类型：" + SystemInfo.deviceType +
                    "\n设备唯一标识符：" + SystemInfo.deviceUniqueIdentifier +
            //包括GPU的供应商信息如显存大小。
                    "\n显卡标识符：" + SystemInfo.graphicsDeviceID +
                    "\n显卡设备名称：" + SystemInfo.graphicsDeviceName +
                    "\n显卡厂商：" + SystemInfo.graphicsDeviceVendor +
                    "\n显卡厂商ID:" + SystemInfo.graphicsDeviceVendorID +
                    "\n显卡支持版本:" + SystemInfo.graphicsDeviceVersion +
                    "\n显存（M）：" + SystemInfo.graphicsMemorySize +
                    "\n显卡像素填充率(百万像素/秒)，-1未知填充率：" + SystemInfo.graphicsPixelFillrate +
                    "\n显卡支持Shader层级：" + SystemInfo.graphicsShaderLevel +
                    "\n支持最大图片尺寸：" + SystemInfo.maxTextureSize +
                    "\nnpotSupport：" + SystemInfo.npotSupport +
                    "\n操作系统：" + SystemInfo.operatingSystem +
                    "\nCPU处理核数：" + SystemInfo.processorCount +
                    "\nCPU类型：" + SystemInfo.processorType +
                    "\nsupportedRenderTargetCount：" + SystemInfo.supportedRenderTargetCount +
                    "\nsupports3DTextures：" + SystemInfo.supports3DTextures +
                    "\nsupportsAccelerometer：" + SystemInfo.supportsAccelerometer +
                    "\nsupportsComputeShaders：" + SystemInfo.supportsComputeShaders +
                    "\nsupportsGyroscope：" + SystemInfo.supportsGyroscope +
                    "\nsupportsImageEffects：" + SystemInfo.supportsImageEffects +
                    "\nsupportsInstancing：" + SystemInfo.supportsInstancing +
                    "\nsupportsLocationService：" + SystemInfo.supportsLocationService +
                    "\nsupportsRenderTextures：" + SystemInfo.supportsRenderTextures +
                    "\nsupportsRenderToCubemap：" + SystemInfo.supportsRenderToCubemap +
                    "\nsupportsShadows：" + SystemInfo.supportsShadows +
                    "\nsupportsSparseTextures：" + SystemInfo.supportsSparseTextures +
                    "\nsupportsStencil：" + SystemInfo.supportsStencil +
                    "\nsupportsVertexPrograms：" + SystemInfo.supportsVertexPrograms +
                    "\nsupportsVibration：" + SystemInfo.supportsVibration +
                    "\n内存大小：" + SystemInfo.systemMemorySize);
    }

    /// <summary>
    /// 初始化游戏逻辑
    /// </summary>
    public void Init()
    {
        // Binary data loading begins here, and the QTE and NPC managers initialise at once; the
        // other managers wait for the condition below.
        BinaryDataManager.Instance.InitData();
        qteManager.Init();
        //第一次初始化聊天数据
        npcManager.Init();
        // The first delegate goes to Util.DelayExecute with the second as its condition, which
        // holds once binary data is loaded and ResourceManager has finished. These inits read
        // tables and resources, so they must not run earlier. initDataFinish is set last, so code
        // polling it finds every manager in the block already initialised.
        Util.DelayExecute(() =>
            {
                articleManager.Init();
                dialogManager.Init();
                eventTriggerController.Init();
                I18NManager.instance.Init();
                toolManager.Init();
                notebookManager.Init();
                //初始化根据档期存档
                archivePointManager.Init();
                taskManager.Init();
                specialSaveMan.Init();
                sceneEnvironmentEffectManger.Init();
                Instantiate(QA.resourceMan.GetResource<Fox>("Prefab/Common/StupidFox"));
                initDataFinish = true;

            },
            () => BinaryDataManager.Instance.isDataLoaded && ResourceManager.instance.initFinish);
        // Cursor setup runs right away rather than in the delayed block, so commonDataManager must
        // already be assigned for its cursor sprite.
        operatingMode = OperatingMode.Standalone;
        Cursor.visible = (operatingMode == OperatingMode.Standalone);
        Cursor.SetCursor(commonDataManager.normalMouseCursorSprite, Vector2.zero, CursorMode.Auto);
    }

    /// <summary>
    /// 游戏初始化
    /// </summary>
    public void GameInit()
    {
        // Resets per-scene game state: the QTE state, the common images on the game canvas, the
        // game page and the help UI.
        qteManager.Reset();
        commonDataManager.Init(); //【游戏管理对象】在场景游戏UI画布上的图组初始化（背景图/玩家图/书页）
        manager.normalUIManager.ShowPage(NormalUIType.GameUI); //显示/游戏页面【提示/背包】
        eventHelpUI.Reset();
    }

    private void Update()
    {
        // Dragging or needHideMouse always hides the cursor; otherwise it is visible except in
        // Console mode, where it is also locked every frame.
        if (dragManager.isDragging || needHideMouse)
            Cursor.visible = false;
        else
        {
            Cursor.visible = (operatingMode == OperatingMode.Console) ? false : true;
        }

        Cursor.lockState = (operatingMode == OperatingMode.Console) ? CursorLockMode.Locked : CursorLockMode.None;
        
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) &&
            Input.GetKeyDown(KeyCode.Alpha0))
        {
            // Ctrl+Alt+0 appends Low to the local application data path, which gives the LocalLow
            // folder, and opens that folder in the system file browser if it exists.
            string persistentDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"Low\DALNOFEN\The Bad Kids";
            if (Directory.Exists(persistentDataPath))
            {
                Application.OpenURL("file://"+persistentDataPath);
            }
        }

        // Ctrl+Alt+9 opens the cheat console; Esc hides it (CheatUI.Update).
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftAlt) &&
            Input.GetKeyDown(KeyCode.Alpha9))
        {
            normalUIManager.ShowPage(NormalUIType.CheatUI);
        }
        
        // Keystroke handling runs once per frame, after the hotkey checks.
        QA.keystrokeMan.CheckInput();
    }

    private void OnDestroy()
    {
        // Only the singleton unloads resources, so a duplicate destroyed in Awake leaves loaded
        // assets alone.
        if (manager == this)
            ResourceManager.instance.UnloadAll();
    }

    private void OnApplicationFocus(bool focus)
    {
        // If the window regains focus while an item is still being dragged, a left-button pointer
        // event at the current mouse position is passed to OnEndDrag, so the drag ends instead of
        // staying active.
        if (focus && QA.dragMan.curDragItem != null)
        {
            var fakeEventData = new PointerEventData(EventSystem.current);
            fakeEventData.button = PointerEventData.InputButton.Left;
            fakeEventData.position = Util.GetMousePosition();
            QA.dragMan.curDragItem.OnEndDrag(fakeEventData);
        }
        
    }

    public SkipCanvas FindSkipCanvasAndHideButton(SkipCanvas.SkipType type)
    {
        // Looks up the instantiated skip canvas by its clone name; when it is found, the skip type
        // is recorded and its button hidden. Returns null when either the object or the component
        // is absent.
        GameObject go = GameObject.Find("SkipCanvas(Clone)");
        SkipCanvas skipCanvas = null;
        if (go != null)
        {
            skipCanvas = go.GetComponent<SkipCanvas>();
            if (skipCanvas != null)
            {
                skipCanvas.skipType = type;
                skipCanvas.HideButton();
            }
        }

        return skipCanvas;
    }

    public string GetSkipTitleString()
    {
        // Chinese is the default; en and tw get their own text, and any other language name falls
        // back to Chinese.
        string title = "是否跳过该环节，进入下一段剧情？";
        string curLan = I18NManager.instance.curLanguage.Name;
        if (curLan == "en")
        {
            title = "Do you want to skip this part to continue the story?";
        }
        else if (curLan == "tw")
        {
            title = " 是否跳過該環節，進入下一段劇情？";
        }

        return title;
    }
}
