/*
 * Gives static shortcuts to the game's shared managers and UI objects. Every property except
 * resourceMan reads the matching member of GameController.manager on each access and stores
 * nothing, so each call reflects whatever that object holds at that moment. resourceMan instead
 * returns ResourceManager.instance and does not touch GameController.manager.
 */
using TinyMessenger;

public static class QA
{
    public static NPCManager npcMan
    {
        // Nothing is cached here, so if GameController.manager or its npcManager is replaced,
        // later calls see the new object while references callers already took keep the old one.
        get
        {
            return GameController.manager.npcManager;
        }
    }
    
    public static InfoAlertUI infoAlert
    {
        get
        {
            return GameController.manager.infoAlertUI;
        }
    }
    
    public static DragManager dragMan
    {
        get
        {
            return GameController.manager.dragManager;
        }
    }

    public static ResourceManager resourceMan
    {
        get
        {
            // The only accessor that bypasses GameController.manager; it depends on
            // ResourceManager's own static instance being set.
            return ResourceManager.instance;
        }
    }

    public static ToolManager toolMan
    {
        get
        {
            return GameController.manager.toolManager;
        }
    }

    public static NormalUIManager normalUIMan
    {
        get
        {
            return GameController.manager.normalUIManager;
        }
    }
    
    public static InterfaceUIManager interfaceUIMan
    {
        get
        {
            return GameController.manager.interfaceUIManager;
        }
    }

    public static CommonDataManager commonDataMan
    {
        get
        {
            return GameController.manager.commonDataManager;
        }
    }
    
    public static BaseSetting baseSetting
    {
        get
        {
            return GameController.manager.baseSetting;
        }
    }
    
    public static TinyMessengerHub msgHub
    {
        // Returns the TinyMessenger hub held by the manager; publishers and subscribers meet only
        // through the same hub instance, so code holding an earlier hub reference does not see
        // messages sent through a replaced one.
        get
        {
            return GameController.manager.messageHub;
        }
    }
    
    public static DataStorageManager dataStorageMan
    {
        get
        {
            return GameController.manager.dataStorageManager;
        }
    }
    
    public static DialogUI dialogUI
    {
        get
        {
            return GameController.manager.dialogUI;
        }
    }
    
    public static ArticleManager articleMan
    {
        get
        {
            return GameController.manager.articleManager;
        }
    }
    
    public static TaskManager taskMan
    {
        get
        {
            return GameController.manager.taskManager;
        }
    }
    
    public static DialogManager dialogMan
    {
        get
        {
            return GameController.manager.dialogManager;
        }
    }
    
    public static EventTriggerController eventTriggerCtrl
    {
        get
        {
            return GameController.manager.eventTriggerController;
        }
    }

    public static SceneLoadManager sceneLoadMan
    {
        get
        {
            // The manager's member is named sceneLoadMan, unlike the other manager members read
            // here, which end in Manager; a search for sceneLoadManager will not find it.
            return GameController.manager.sceneLoadMan;
        }
    }
    
    public static QTEManager qteMan
    {
        get
        {
            return GameController.manager.qteManager;
        }
    }
    
    public static QTEUI qteUI
    {
        get
        {
            return GameController.manager.qteUI;
        }
    }

    public static CoroutineManager coroutineMan
    {
        get
        {
            return GameController.manager.coroutineManager;
        }
    }
    
    public static ShowIconManager showIconMan
    {
        get
        {
            return GameController.manager.showIconManager;
        }
    }
    
    public static KeystrokeManager keystrokeMan {
        get
        {
            return GameController.manager.keystrokeManager;
        }
    }
    
    public static VirtualMouseUI virtualMouseUI {
        get
        {
            return GameController.manager.virtualMouseUI;
        }
    }
    
    public static SettingManager settingMan {
        get
        {
            return GameController.manager.settingManager;
        }
    }
    
    public static OperatingTipsUI operatingTipsUI {
        get
        {
            return GameController.manager.operatingTipsUI;
        }
    }
    
    public static PlotBranchManager plotBranchMan {
        get
        {
            // Same case as sceneLoadMan: the manager's member is plotBranchMan, matching this
            // property's name.
            return GameController.manager.plotBranchMan;
        }
    }
}
