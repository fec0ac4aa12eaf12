// The engine's part for the start: the scenes and prefabs on the boot path, built in code with the objects their scripts look up.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using RalnoVik;
using Spine.Unity;
using UB.Simple2dWeatherEffects.Standard;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Builds the boot path's scenes and prefabs from code. Register hands each factory to EngineLoop
/// under a scene name or a resource path. Scene factories run through Scene, which activates the
/// roots only after the whole scene is built. Prefab factories build one root object and fill its
/// script fields, by hand or through Parts.
/// </summary>
public static class GameScenes
{
    /// <summary>The first scene, the one that holds PreStart (its name is not in the code).</summary>
    public const string FirstScene = "PreStart";

    /// <summary>
    /// Holds the roots that Root makes for the scene being built. Scene clears it first, so it only
    /// ever holds the current build's roots, and they are activated in the order they were added.
    /// </summary>
    private static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>Registers the scenes and prefabs the boot path loads.</summary>
    public static void Register()
    {
        // Each scene is registered as a lambda, so nothing is built until EngineLoop invokes it,
        // and the builder's work then runs inside Scene.
        EngineLoop.RegisterScene(FirstScene, () => Scene(BuildPreStart));
        // StartScene is the bare room with isStartScene set; the Camera that BuildRoom returns is
        // not needed here and is dropped.
        EngineLoop.RegisterScene("StartScene", () => Scene(() => BuildRoom(true)));
        // The loading scene holds a single root, whose SceneLoadingCtrl wakes when Scene activates
        // it.
        EngineLoop.RegisterScene("LoadingScene", () => Scene(() => Root("SceneLoadingCtrl").AddComponent<SceneLoadingCtrl>()));
        EngineLoop.RegisterScene("001", () => Scene(Build001));
        // Go adds the components in the listed order, so the AudioSource is already on the object
        // when MusicEffect is added.
        EngineLoop.RegisterAsset("ObjectPool/MusicEffect", () => Go("MusicEffect", null, typeof(AudioSource), typeof(MusicEffect)));
        // Parts gives the ToolIconMoving its object fields and two blank entries in each empty
        // sprite or colour list.
        EngineLoop.RegisterAsset("ObjectPool/MoveImage", () => Parts(Ui<ToolIconMoving>("MoveImage", null)).gameObject);
        EngineLoop.RegisterAsset("Prefab/Local/GameController", GameControllerPrefab);
        EngineLoop.RegisterAsset("Prefab/Pages/NormalUI/StartGameUI", StartGameUIPrefab);
        EngineLoop.RegisterAsset("Prefab/Pages/NormalUI/GameUI", GameUIPrefab);
        EngineLoop.RegisterAsset("Prefab/Common/StupidFox", FoxPrefab);
        EngineLoop.RegisterAsset("Prefab/Local/PlayerControl", PlayerPrefab);
        EngineLoop.RegisterAsset("Prefab/Event/Event001_100001_200003", EventPrefab);
        EngineLoop.RegisterAsset("Prefab/Pages/NormalUI/TeachingUI", TeachingUIPrefab);
        EngineLoop.RegisterAsset("Prefab/Pages/NormalUI/NotebookUI", NotebookUIPrefab);
        EngineLoop.RegisterAsset("ShowIconItem/Ringing", RingingIconPrefab);
        // Combo items ask Parts for four blank art entries instead of the default two.
        EngineLoop.RegisterAsset("QTE/Prefab/ComboClickQTEItem", () => Parts(Ui<ComboClickQTEItem>("ComboClickQTEItem", null), 4).gameObject);
    }

    /// <summary>Loads the first scene; it is built at the start of the next frame.</summary>
    public static void LoadFirstScene() => SceneManager.LoadScene(FirstScene);

    /// <summary>The title page once it is shown and its New Game button can be pressed, else null.</summary>
    public static StartGameUI TitlePage()
    {
        // Unity's null rule: a destroyed manager equals null, which ?. would not see.
        var page = GameController.manager != null ? GameController.manager.normalUIManager.GetPage(NormalUIType.StartGameUI) as StartGameUI : null;
        // The page counts as ready only when it is active in the hierarchy, its button group has
        // faded fully in and the New Game button accepts input. StartGameUIPrefab sets that
        // group's alpha to 0, so this waits for it to reach 1. Because && stops at the first false
        // test, a null page is never dereferenced.
        return page != null && page.gameObject.activeInHierarchy && page.buttonGruopCanvas.alpha >= 1f && NewGameButton(page).button.IsInteractable() ? page : null;
    }

    /// <summary>
    /// Find returns the first button whose type is NEWGAME, or null when the list has none.
    /// </summary>
    public static StartGameButton NewGameButton(StartGameUI page) => page.startGameBtnList.Find(b => b.type == StartGameButtonType.NEWGAME);

    // A scene's objects are all made before any of them wakes, as when Unity loads a scene.
    private static void Scene(Action build)
    {
        // Clearing first drops the roots of any earlier scene build, so they are not activated a
        // second time.
        roots.Clear();
        // The builder calls Root for each top-level object, and each one is added to roots while
        // still inactive.
        build();
        // Iterating a copy keeps the loop valid even if the list changes while objects wake.
        // Activation follows creation order, so in PreStart the managers wake before the Canvas
        // root.
        foreach (GameObject go in roots.ToArray())
            go.SetActive(true);
    }

    /// <summary>
    /// Scene roots start inactive, so components added to them or to their children get no Awake or
    /// OnEnable until Scene activates the root.
    /// </summary>
    private static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local position, rotation and
    /// scale as they are; with a null parent the object is a root. A new GameObject is active
    /// itself, so it is active in the hierarchy only when its whole parent chain is.
    /// </summary>
    private static GameObject Go(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// The position is local to parent; with a null parent it equals the world position.
    /// </summary>
    private static Transform At(string name, Transform parent, float x, float y, float z)
    {
        Transform t = Go(name, parent).transform;
        t.localPosition = new Vector3(x, y, z);
        return t;
    }

    // A uGUI object; a Text gets the font a Text made in the editor has.
    private static T Ui<T>(string name, Transform parent, bool active = true) where T : Component => (T)Add(Go(name, parent, typeof(RectTransform)), typeof(T), active);

    /// <summary>
    /// The active state is set before the component is added, so with active false the new
    /// component does not wake yet.
    /// </summary>
    private static Component Add(GameObject go, Type type, bool active = true)
    {
        go.SetActive(active);
        // Reusing a component already on the object means Ui<RectTransform> returns the
        // RectTransform that Go added.
        Component c = go.GetComponent(type) ?? go.AddComponent(type);
        // Every Text made through Add gets the one shared Font.
        if (c is Text text)
            text.font = Font;
        return c;
    }

    // What a saved prefab holds for a script's unset fields: a part for each object field (a child, or for a prefab
    // field an asset of its own) with its own parts, and blank art in each empty list of sprites or colours, two
    // entries (normal and selected, or keyboard and gamepad) unless the script reads more.
    private static T Parts<T>(T c, int art = 2) where T : Component
    {
        // Only public instance fields are visited; non-public fields are left alone.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // A GameObject field is built as a Transform part and is then stored as that part's
            // GameObject below.
            Type t = f.FieldType == typeof(GameObject) ? typeof(Transform) : f.FieldType;
            object v = f.GetValue(c);
            // e is the element type of an array, or the first type argument of a generic type
            // (List<Sprite> gives Sprite); for any other type it is null.
            Type e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
            // Fields declared outside GameController's assembly are skipped, and so are fields
            // that already hold a live object. Unity's != treats a destroyed object as null, so a
            // field holding one is filled again.
            if (f.DeclaringType.Assembly != typeof(GameController).Assembly || v is UnityEngine.Object o && o != null)
                continue;
            // Any component type, including the Transform taken for a GameObject field, gets a new
            // object of its own.
            if (typeof(Component).IsAssignableFrom(t))
            {
                // A field whose name ends in "Prefab" gets a separate root object rather than a
                // child of c, as ToolUI's toolItemPrefab does.
                Transform parent = f.Name.EndsWith("Prefab") ? null : c.transform;
                // The part gets a RectTransform when it is a root or when its parent is a
                // RectTransform, so children of uGUI objects stay uGUI. Children of plain objects
                // get a plain Transform.
                Component part = Add(parent == null || parent is RectTransform ? Go(f.Name, parent, typeof(RectTransform)) : Go(f.Name, parent), t);
                // t differs from the field type only for GameObject fields, which receive the
                // part's GameObject instead of the component.
                f.SetValue(c, t == f.FieldType ? part : part.gameObject);
                // Parts recurses only into the game's own types; Unity types such as Button or
                // Image stay as added. Fields set before Parts runs are skipped and never
                // descended into, which is why GameUIPrefab also runs Parts on its hand-made
                // toolUI.
                if (t.Assembly == typeof(GameController).Assembly)
                    Parts(part);
            }
            else if (v is null or IList { Count: 0 } && (e == typeof(Sprite) || e == typeof(Texture2D) || e == typeof(Color)))
            {
                // A null or empty array or list of Sprite, Texture2D or Color gets art new
                // entries. Other element types, and lists that already have entries, are left
                // unchanged.
                Array blank = Array.CreateInstance(e, art);
                // Colours get grey (0.5, 0.5, 0.5) first and then white. Images get a blank named
                // by field and index, so a field "icons" with art 2 gets "icons0" and "icons1".
                for (int i = 0; i < art; i++)
                    blank.SetValue(e == typeof(Color) ? (i == 0 ? new Color(0.5f, 0.5f, 0.5f, 1f) : Color.white) : Blank(e, f.Name + i), i);
                // An array field takes the array itself. A list field is built by passing the
                // array to the list's constructor, which List<T> accepts as an IEnumerable<T>.
                f.SetValue(c, t.IsArray ? blank : Activator.CreateInstance(t, blank));
            }
        }
        // c is returned so that calls can be chained or nested, as in GameUIPrefab.
        return c;
    }

    /// <summary>
    /// Each call makes a new 64x64 texture. A Sprite covers the whole texture, with its pivot at
    /// the bottom-left corner (Vector2.zero).
    /// </summary>
    private static object Blank(Type type, string name)
    {
        var texture = new Texture2D(64, 64) { name = name };
        return type == typeof(Texture2D) ? texture : Sprite.Create(texture, new Rect(0f, 0f, 64f, 64f), Vector2.zero);
    }

    /// <summary>
    /// One Font named Arial, made once and shared by every Text built here.
    /// </summary>
    private static readonly Font Font = new Font { name = "Arial" };

    /// <summary>
    /// The label starts inactive, so it stays hidden after the Canvas root wakes until something
    /// activates it. I18NText holds the key of its string.
    /// </summary>
    private static Text Label(string name, Transform parent, string key)
    {
        Text text = Ui<Text>(name, parent, false);
        text.gameObject.AddComponent<I18NText>().key = key;
        return text;
    }

    private static void BuildPreStart()
    {
        // These four manager roots are created first, so they wake before the Canvas root that
        // carries PreStart.
        Root("ResourceManager").AddComponent<ResourceManager>();
        Root("I18NManager").AddComponent<I18NManager>();
        Root("ObjectPool").AddComponent<ObjectPool>();
        GameObject sound = Root("SoundManager");
        // SoundManager's musicAudio gets an AudioSource on the same object before the root wakes.
        sound.AddComponent<SoundManager>().musicAudio = sound.AddComponent<AudioSource>();

        GameObject canvas = Root("Canvas");
        canvas.AddComponent<Canvas>();
        // PreStart shares the Canvas root, so every field set below is in place before Scene
        // activates that root.
        PreStart pre = canvas.AddComponent<PreStart>();
        pre.text1 = Label("Text1", canvas.transform, "prestart_text1");
        pre.text2 = Label("Text2", canvas.transform, "prestart_text2");
        pre.text3 = Label("Text3", canvas.transform, "prestart_text3");
        // The video player sits on an inactive uGUI child and renders into its own 1920x1080
        // RenderTexture, which has no depth buffer.
        pre.videoPlayer = Ui<VideoPlayer>("LogoVideo", canvas.transform, false);
        pre.videoPlayer.targetTexture = new RenderTexture(1920, 1080, 0);
        pre.videoPlayer.clip = new VideoClip { name = "Logo", length = 5d };
        pre.audioSource = canvas.AddComponent<AudioSource>();
        // The title's CanvasGroup starts both inactive and fully transparent.
        pre.cg = Ui<CanvasGroup>("Title", canvas.transform, false);
        pre.cg.alpha = 0f;
    }

    // StartScene and the rooms: the configer, the cameras the scripts find by name and the event system for uGUI input.
    private static Camera BuildRoom(bool isStartScene)
    {
        // The room's roots wake in this order: Main Camera, UICamera, EventSystem, then
        // GameBaseConfiger.
        GameObject mainCamera = Root("Main Camera");
        // The MainCamera tag is what Camera.main looks for.
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<AudioListener>();
        Root("UICamera").AddComponent<Camera>();
        Root("EventSystem").AddComponent<EventSystem>();
        Root("GameBaseConfiger").AddComponent<GameBaseConfiger>().isStartScene = isStartScene;
        // The main Camera is added after the other roots exist, while everything is still
        // inactive. It is returned so Build001 can add its effects and hand it to the
        // CameraManager.
        return mainCamera.AddComponent<Camera>();
    }

    private static void Build001()
    {
        // The room camera carries the fog effects the fox's scenes change.
        Camera mainCamera = BuildRoom(false);
        mainCamera.gameObject.AddComponent<VolumetricFog>();
        mainCamera.gameObject.AddComponent<D2FogsNoiseTexPE>();
        CameraManager cameras = Root("CameraManager").AddComponent<CameraManager>();
        cameras.mainCamera = mainCamera;
        // The blur camera is a child of the CameraManager root and is switched off on the next
        // line.
        cameras.blurCamera = Go("BlurCamera", cameras.transform, typeof(Camera)).GetComponent<Camera>();
        cameras.blurCamera.gameObject.SetActive(false);
        SceneSetting setting = Root("SceneSetting").AddComponent<SceneSetting>();
        // CameraSetting lives on the SceneSetting object and is stored in its cameraSetting field
        // in the same expression.
        CameraSetting cam = setting.cameraSetting = setting.gameObject.AddComponent<CameraSetting>();
        // The four bounds lie 10 units from the centre: left and right along x, top and bottom
        // along z.
        cam.leftTrans = At("Left", setting.transform, -10f, 0f, 0f);
        cam.rightTrans = At("Right", setting.transform, 10f, 0f, 0f);
        cam.topTrans = At("Top", setting.transform, 0f, 0f, 10f);
        cam.bottomTrans = At("Bottom", setting.transform, 0f, 0f, -10f);
        (cam.minFov, cam.maxFov, cam.fovChangeSpeed, cam.distanceToPlayer) = (30f, 40f, 1f, 10f);
        (cam.cameraFollowSpeed, cam.cameraChangeDistanceSpeed, cam.rotateSpeed) = (5f, 5f, 5f);
        BirthPlace birth = Root("BirthPlace").AddComponent<BirthPlace>();
        birth.birthPlaceGo = At("Pos", birth.transform, 0f, 0.5f, 0f).gameObject;
        // The camera marker sits 3 up and 10 behind the birth place's origin.
        birth.cameraPosGo = At("CameraPos", birth.transform, 0f, 3f, -10f).gameObject;
        GameObject floor = Root("Floor");
        floor.layer = 15;
        // The box is centred on the origin and 0.2 thick, so its top is at y 0.1, and it spans -20
        // to 20 on both x and z.
        floor.AddComponent<BoxCollider>().size = new Vector3(40f, 0.2f, 40f);
        // Day 4's E1 event finds this object by the name RingingClock.
        Root("RingingClock").transform.position = new Vector3(-2f, 1f, 2f);
        Root("ChopVegetablesPos").transform.position = new Vector3(8f, 1f, 2f);
        GameObject interaction = Root("InteractionParent");
        Go("Interaction", interaction.transform).SetActive(false);
    }

    private static GameObject GameControllerPrefab()
    {
        // SteamAchi and CameraEffect are on the object before GameController is added, and the
        // next line stores them in its fields.
        GameController gc = Go("GameController", null, typeof(SteamAchi), typeof(CameraEffect)).AddComponent<GameController>();
        Transform t = gc.transform;
        (gc.steamAchi, gc.cameraEffect) = (gc.GetComponent<SteamAchi>(), gc.GetComponent<CameraEffect>());
        // The speeds below make running twice walking on each axis: walking is 3, 2 and 3, and
        // running is 6, 4 and 6.
        gc.baseSetting = gc.gameObject.AddComponent<BaseSetting>();
        (gc.baseSetting.playerWalkSpeedH, gc.baseSetting.playerWalkSpeedV, gc.baseSetting.playerWalkSpeedHV) = (3f, 2f, 3f);
        (gc.baseSetting.playerRunSpeedH, gc.baseSetting.playerRunSpeedV, gc.baseSetting.playerRunSpeedHV) = (6f, 4f, 6f);
        // Parts fills CommonDataManager's unset fields and puts two blank entries in each of its
        // empty sprite lists.
        gc.commonDataManager = Parts(Go("CommonDataManager", t).AddComponent<CommonDataManager>());
        gc.dragManager = Go("DragManager", t).AddComponent<DragManager>();
        gc.showIconManager = Go("ShowIconManager", t).AddComponent<ShowIconManager>();
        // The UI canvas is a uGUI child of the controller; the GraphicRaycaster added below lets
        // uGUI clicks reach its graphics.
        gc.uiCanvas = Ui<Canvas>("UICanvas", t);
        gc.uiCanvas.gameObject.AddComponent<GraphicRaycaster>();
        Transform ui = gc.uiCanvas.transform;
        // Both UI managers are direct children of the canvas, and every page below also sits under
        // the canvas transform ui.
        gc.normalUIManager = Ui<NormalUIManager>("NormalUI", ui);
        gc.interfaceUIManager = Ui<InterfaceUIManager>("InterfaceUI", ui);
        gc.interfaceUIManager.activePageParent = Ui<RectTransform>("ActivePages", gc.interfaceUIManager.transform);
        gc.interfaceUIManager.unactivePageParent = Ui<RectTransform>("UnactivePages", gc.interfaceUIManager.transform);
        gc.interfaceUIManager.mask = Mask("Mask", gc.interfaceUIManager.transform);
        gc.cameraEffect.maskImage = Mask("CameraEffectMask", ui);
        // Pages built with active false start hidden, while the managers, QTEUI, EventHelpUI,
        // VirtualMouseUI and SceneLoadingUI stay active.
        gc.dragManager.dragImage = Ui<Image>("DragImage", ui, false);
        gc.dialogUI = Ui<DialogUI>("DialogUI", ui, false);
        gc.storyUI = Parts(Ui<StoryUI>("StoryUI", ui, false));
        gc.titleUI = Ui<TitleUI>("TitleUI", ui, false);
        gc.titleUI.cg = gc.titleUI.gameObject.AddComponent<CanvasGroup>();
        // One title image per TitleType value, in enum order and named after the value, is added
        // to titleImageList, which must already exist.
        foreach (TitleType type in Enum.GetValues<TitleType>())
            gc.titleUI.titleImageList.Add(Ui<Image>(type.ToString(), gc.titleUI.transform, false));
        DialogUI dialog = gc.dialogUI;
        dialog.topMarginImage = Ui<Image>("TopMargin", dialog.transform);
        dialog.bottomMarginImage = Ui<Image>("BottomMargin", dialog.transform);
        // The Next button is a Button on a uGUI child, with its Image added to the same object.
        dialog.nextBtn = Ui<Button>("Next", dialog.transform);
        dialog.nextBtnImage = dialog.nextBtn.gameObject.AddComponent<Image>();
        dialog.dialogText = Ui<Text>("DialogText", dialog.transform);
        dialog.leftAvatarUI = Avatar("LeftAvatar", dialog.transform);
        dialog.rightAvatarUI = Avatar("RightAvatar", dialog.transform);
        gc.detailPageUI = Parts(Ui<DetailPageUI>("DetailPageUI", ui, false));
        // The close button is an extra child that is not stored in any field.
        Ui<Button>("MobileCloseBtn", gc.detailPageUI.transform);
        gc.selectionConfirmUI = Ui<SelectionConfirmUI>("SelectionConfirmUI", ui, false);
        // The option prefab is a separate root with a null parent, not a child of the canvas, and
        // is stored on the confirm page.
        SelectionOptionItem option = gc.selectionConfirmUI.selectionOptionItemPrefab = Ui<SelectionOptionItem>("SelectionOptionItem", null);
        (option.selfBtn, option.optionText) = (option.gameObject.AddComponent<Button>(), Ui<Text>("Text", option.transform));
        option.changeTextColor = option.gameObject.AddComponent<ChangeStyle>();
        (option.changeTextColor.optionText, option.changeTextColor.bgImage) = (option.optionText, option.gameObject.AddComponent<Image>());
        // Parts runs after optionText and bgImage are set, so it fills only the rest of
        // ChangeStyle.
        Parts(option.changeTextColor);
        // selectionOptionItemPrefab is already set, so Parts leaves it alone and fills the page's
        // other fields.
        Parts(gc.selectionConfirmUI);
        gc.gameEndUI = Parts(Ui<GameEndUI>("GameEndUI", ui, false));
        gc.infoAlertUI = Parts(Ui<InfoAlertUI>("InfoAlertUI", ui, false));
        // confirmBtn and cancelBtn are Buttons that Parts made on the line above. Each gets an
        // Image on its own object, stored as the button's image.
        foreach (Button b in new[] { gc.infoAlertUI.confirmBtn, gc.infoAlertUI.cancelBtn })
            b.image = b.gameObject.AddComponent<Image>();
        gc.sceneDateUI = Parts(Ui<SceneDateUI>("SceneDateUI", ui, false));
        gc.lieTipUI = Parts(Ui<LieTipUI>("LieTipUI", ui, false));
        // titleText and contentText were made by Parts, and each gets a CanvasGroup on its own
        // object.
        gc.lieTipUI.titleText.gameObject.AddComponent<CanvasGroup>();
        gc.lieTipUI.contentText.gameObject.AddComponent<CanvasGroup>();
        gc.posterChangeSceneUI = Parts(Ui<PosterChangeSceneUI>("PosterChangeSceneUI", ui, false));
        // OperatingTipsUI shares its object with the CanvasGroup that Ui creates.
        gc.operatingTipsUI = Ui<CanvasGroup>("OperatingTipsUI", ui).gameObject.AddComponent<OperatingTipsUI>();
        foreach (OperatingMode mode in Enum.GetValues<OperatingMode>())
            gc.operatingTipsUI.operatingTipsGoList.Add(Ui<Image>(mode.ToString(), gc.operatingTipsUI.transform).gameObject);
        gc.qteUI = Ui<QTEUI>("QTEUI", ui);
        gc.qteUI.singleClickQTEUI = Parts(Ui<SingleClickQTEUI>("SingleClickQTEUI", gc.qteUI.transform, false));
        gc.qteUI.loopClickQTEUI = Ui<LoopClickQTEUI>("LoopClickQTEUI", gc.qteUI.transform, false);
        // Each ClickQTEType gets one single-click item and one loop-click item, both named after
        // the type.
        foreach (ClickQTEType type in Enum.GetValues<ClickQTEType>())
        {
            // One item a kind of QTE, shown by the page when a QTE of that kind starts.
            SingleClickQTEItem single = Parts(Ui<SingleClickQTEItem>(type.ToString(), gc.qteUI.singleClickQTEUI.transform, false));
            // type is an enum field that Parts never sets, so it is assigned here.
            single.type = type;
            gc.qteUI.singleClickQTEUI.qteItem.Add(single);
            LoopClickQTEItem loop = Ui<LoopClickQTEItem>(type.ToString(), gc.qteUI.loopClickQTEUI.transform, false);
            loop.type = type;
            // keyGroup and both key images are set before Parts(loop), so Parts fills only the
            // loop item's other fields.
            loop.keyGroup = Ui<RectTransform>("Keys", loop.transform);
            (loop.leftImage, loop.rightImage) = (Ui<Image>("Left", loop.keyGroup), Ui<Image>("Right", loop.keyGroup));
            gc.qteUI.loopClickQTEUI.qteItemList.Add(Parts(loop));
        }
        gc.qteUI.comboClickQTEUI = Parts(Ui<ComboClickQTEUI>("ComboClickQTEUI", gc.qteUI.transform, false));
        // The heart's progress sprites: one a miss, up to the five misses the game allows.
        gc.qteUI.checkClickQTEUI = Parts(Ui<CheckClickQTEUI>("CheckClickQTEUI", gc.qteUI.transform, false), 5);
        gc.eventHelpUI = Ui<EventHelpUI>("EventHelpUI", ui);
        // Both telephone images start inactive under the active help page.
        gc.eventHelpUI.leftTelephoneGo = Ui<Image>("LeftTelephone", gc.eventHelpUI.transform, false).gameObject;
        gc.eventHelpUI.rightTelephoneGo = Ui<Image>("RightTelephone", gc.eventHelpUI.transform, false).gameObject;
        gc.virtualMouseUI = Ui<VirtualMouseUI>("VirtualMouseUI", ui);
        // The mouse image starts inactive; its Pointer child is active, so it shows as soon as the
        // mouse image is activated.
        gc.virtualMouseUI.mouseImage = Ui<Image>("Mouse", gc.virtualMouseUI.transform, false);
        gc.virtualMouseUI.speed = 1000f;
        Ui<Image>("Pointer", gc.virtualMouseUI.mouseImage.transform);
        // The loading page stays active but starts fully transparent through its CanvasGroup; the
        // image and the group share its object.
        gc.sceneLoadingUI = Ui<SceneLoadingUI>("SceneLoadingUI", ui);
        gc.sceneLoadingUI.image = gc.sceneLoadingUI.gameObject.AddComponent<Image>();
        gc.sceneLoadingUI.cg = gc.sceneLoadingUI.gameObject.AddComponent<CanvasGroup>();
        gc.sceneLoadingUI.cg.alpha = 0f;
        return gc.gameObject;
    }

    // A full-screen cover, clear until a page change or an effect fades it in.
    private static Image Mask(string name, Transform parent)
    {
        // Ui makes the mask active. A clear colour keeps it invisible, and raycastTarget false
        // lets clicks pass through to what lies below.
        Image mask = Ui<Image>(name, parent);
        (mask.color, mask.raycastTarget) = (Color.clear, false);
        return mask;
    }

    private static DialogAvatarUI Avatar(string name, Transform parent)
    {
        // The avatar starts inactive and holds the painting, the name back and, inside the back,
        // the name Text.
        DialogAvatarUI avatar = Ui<DialogAvatarUI>(name, parent, false);
        avatar.paintingImage = Ui<Image>("Painting", avatar.transform);
        avatar.nameImage = Ui<Image>("NameBack", avatar.transform);
        avatar.nameText = Ui<Text>("Name", avatar.nameImage.transform);
        // These are the same two colours that Parts puts into empty colour lists: grey (0.5)
        // first, then white.
        avatar.colorList = new List<Color> { new Color(0.5f, 0.5f, 0.5f, 1f), Color.white };
        return avatar;
    }

    // A Spine object as the editor saves it: the skeleton and its mesh renderer with the atlas material.
    public static GameObject Skeleton(string name, Transform parent, bool active = true)
    {
        // MeshRenderer is added before SkeletonAnimation, so the renderer is already there when
        // the skeleton component arrives.
        GameObject go = Go(name, parent, typeof(MeshRenderer), typeof(SkeletonAnimation));
        // One material with a null shader, named after the object with the suffix "_Material".
        go.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material((Shader)null) { name = name + "_Material" } };
        // The active state is set only after both components and the material are in place.
        go.SetActive(active);
        return go;
    }

    private static GameObject StartGameUIPrefab()
    {
        StartGameUI page = Ui<StartGameUI>("StartGameUI", null);
        Transform t = page.transform;
        page.tipImage = Ui<Image>("Tip", t);
        page.zdsImage = Ui<Image>("ZDS", t);
        page.QRCodeImage = Ui<Image>("QRCode", t);
        page.steamBtn = Ui<Button>("Steam", t);
        page.steamWishListBtn = Ui<Button>("SteamWishList", t);
        page.officialGroupText = Ui<Text>("OfficialGroup", t);
        page.QQText = Ui<Text>("QQ", t);
        page.horizontalLayoutGroup = Ui<HorizontalLayoutGroup>("Community", t);
        // Paper2 is one Image referenced twice: by paper2Transform and as the second entry of
        // paperImageList.
        page.paper2Transform = Ui<Image>("Paper2", t).transform;
        page.titleFontImages = new List<Image> { Ui<Image>("Title1", t), Ui<Image>("Title2", t) };
        page.tipTextList = new List<Image> { Ui<Image>("TipText1", t), Ui<Image>("TipText2", t) };
        page.paperImageList = new List<Image> { Ui<Image>("Paper1", t), page.paper2Transform.GetComponent<Image>() };
        // The button group starts at alpha 0, and TitlePage reports the page only once the alpha
        // reaches 1.
        page.buttonGruopCanvas = Ui<CanvasGroup>("ButtonGroupBackground", t);
        page.buttonGruopCanvas.alpha = 0f;
        page.chapterBtn = Ui<Button>("Chapter", t);
        page.chapterBtnCg = page.chapterBtn.gameObject.AddComponent<CanvasGroup>();
        Transform buttons = Ui<VerticalLayoutGroup>("Buttons", t).transform;
        page.startGameBtnList = new List<StartGameButton>();
        // One StartGameButton per StartGameButtonType, in enum order and named after its type;
        // NewGameButton picks the NEWGAME one from this list.
        foreach (StartGameButtonType type in Enum.GetValues<StartGameButtonType>())
        {
            StartGameButton b = Ui<StartGameButton>(type.ToString(), buttons);
            b.type = type;
            b.button = b.gameObject.AddComponent<Button>();
            // Each button also gets its own CanvasGroup, which is not stored in any field.
            b.gameObject.AddComponent<CanvasGroup>();
            b.iconImage = Ui<Image>("Icon", b.transform);
            page.startGameBtnList.Add(b);
        }
        return page.gameObject;
    }

    private static GameObject GameUIPrefab()
    {
        GameUI page = Ui<GameUI>("GameUI", null);
        Transform t = page.transform;
        // backpackAndTips holds a GameObject, so the child is stored through its gameObject, and
        // the backpack button sits inside it.
        page.backpackAndTips = Ui<RectTransform>("BackpackAndTips", t).gameObject;
        page.backpackAndTipsTarget = Ui<RectTransform>("BackpackAndTipsTarget", t);
        page.backpackBtn = Ui<Button>("Backpack", page.backpackAndTips.transform);
        page.toolUI = Ui<ToolUI>("ToolUI", t, false);
        page.toolUI.horizontalLayoutGroup = Ui<HorizontalLayoutGroup>("Tools", page.toolUI.transform);
        page.toolUI.scrollRect = Ui<ScrollRect>("Scroll", page.toolUI.transform);
        page.toolUI.toolParent = page.toolUI.horizontalLayoutGroup.transform;
        // The cast holds because Ui gives every object a RectTransform.
        page.rectTransform = (RectTransform)t;
        // Parts(page) fills GameUI's unset fields but skips toolUI, which is already set, so Parts
        // also runs on toolUI. That call creates toolItemPrefab as a separate root, which then
        // gets OnDragItem.
        Parts(Parts(page).toolUI).toolItemPrefab.gameObject.AddComponent<OnDragItem>();
        // endingSong and its videoPlayer come from the Parts calls on the line above; the player
        // renders into a new 1920x1080 RenderTexture.
        page.endingSong.videoPlayer.targetTexture = new RenderTexture(1920, 1080, 0);
        // The E / Action1 prompts over the objects the player stands at.
        PromptPointUI prompt = Ui<PromptPointUI>("PromptPointUI", t);
        prompt.cg = prompt.gameObject.AddComponent<CanvasGroup>();
        // The prompt item is a separate root with its fields filled by Parts, and it is stored as
        // promptPoint.
        prompt.promptPoint = Parts(Ui<PromptPointItem>("PromptPointItem", null)).gameObject;
        // The panels show themselves when a tool, a task or an ending comes.
        foreach (Component panel in new Component[] { page.taskUI, page.newToolUI, page.thanksUI, page.toBeContntinued, page.endingSong })
            panel.gameObject.SetActive(false);
        return page.gameObject;
    }

    private static GameObject TeachingUIPrefab()
    {
        TeachingUI page = Ui<TeachingUI>("TeachingUI", null);
        page.goList = new List<GameObject>();
        // Nine pages in this order, each an inactive Image named after its topic.
        foreach (string type in new[] { "Operation", "Read", "Save", "Cake", "Composition", "RemoteControl", "Tableware", "ToiletGhost", "WashFace" })
            page.goList.Add(Ui<Image>(type, page.transform, false).gameObject);
        return page.gameObject;
    }

    // The book with its left and right pages.
    private static GameObject NotebookUIPrefab()
    {
        NoteBook.NotebookUI page = Ui<NoteBook.NotebookUI>("NotebookUI", null);
        // The book carries BookPageCurl and AutoFlip, and both page parts below are its children.
        page.bookObj = Go("Book", page.transform, typeof(RectTransform), typeof(BookPageCurl), typeof(AutoFlip));
        // The left page; BookPageCurl.ShowPage reaches it through its parent NotebookUI's page
        // field.
        page.page = NotebookPagePart("Page", page.bookObj.transform);
        // RightPage exists only in the hierarchy. BookPageCurl.ShowPage takes the second
        // NotebookPage under the book, counting inactive ones, so this page must be created after
        // Page.
        NotebookPagePart("RightPage", page.bookObj.transform);
        // The tabs show their on and off sprites on their own Image.
        foreach (Button b in new[] { Parts(page).noteButton, page.storyButton, page.characterButton })
            b.gameObject.AddComponent<Image>();
        return page.gameObject;
    }

    // A page of the book: three note slots, the story, the character and the overflow page, with the parts the page finds by name.
    private static NoteBook.NotebookPage NotebookPagePart(string name, Transform book)
    {
        NoteBook.NotebookPage notes = Ui<NoteBook.NotebookPage>(name, book);
        notes.noteObjList = new List<GameObject>();
        // i runs from 1 to 3 for the names Note1 to Note3, while the list index is i - 1.
        for (int i = 1; i <= 3; i++)
        {
            // Each note holds Check, TitleText and Description Texts, plus a Picture with an Image
            // child.
            notes.noteObjList.Add(Part("Note" + i, notes.transform, "Check", "TitleText", "Description"));
            Ui<Image>("Image", Part("Picture", notes.noteObjList[i - 1].transform).transform);
        }
        // Story and Character each get two Texts plus ToBeContinued, and Character also gets an
        // Image.
        notes.storyObj = Part("Story", notes.transform, "TitleText", "ContentText", "ToBeContinued");
        notes.characterObj = Part("Character", notes.transform, "CharacterText", "ContentText", "ToBeContinued");
        Ui<Image>("Image", notes.characterObj.transform);
        notes.anotherPageObj = Part("AnotherPage", notes.transform);
        // AnotherPage holds ContentText, with ToBeContinued nested inside it rather than placed
        // beside it.
        Ui<Text>("ToBeContinued", Ui<Text>("ContentText", notes.anotherPageObj.transform).transform);
        return notes;
    }

    // A uGUI object holding a Text each of the given names.
    private static GameObject Part(string name, Transform parent, params string[] texts)
    {
        // Every Text is a direct child of the new part; with no names given, the part is an empty
        // uGUI object.
        Transform part = Ui<RectTransform>(name, parent);
        foreach (string text in texts)
            Ui<Text>(text, part);
        return part.gameObject;
    }

    private static GameObject RingingIconPrefab()
    {
        // The icon is a skeleton root carrying ShowIconItem, with two blank 64x64 textures.
        ShowIconItem icon = Skeleton("Ringing", null).AddComponent<ShowIconItem>();
        icon.textureList = new List<Texture> { new Texture2D(64, 64) { name = "Ringing1" }, new Texture2D(64, 64) { name = "Ringing2" } };
        return icon.gameObject;
    }

    private static GameObject FoxPrefab()
    {
        Fox fox = Go("StupidFox", null).AddComponent<Fox>();
        fox.runtimeSkeletonAnimation = Skeleton("Fox", fox.transform).GetComponent<SkeletonAnimation>();
        return fox.gameObject;
    }

    private static GameObject PlayerPrefab()
    {
        // Rigidbody, CapsuleCollider and NavMeshAgent are on the object before PlayerControl is
        // added, and the lines below store them in its fields.
        PlayerControl player = Go("PlayerControl", null, typeof(Rigidbody), typeof(CapsuleCollider), typeof(NavMeshAgent)).AddComponent<PlayerControl>();
        Transform t = player.transform;
        player.gameObject.tag = "PrimaryPlayer";
        // The trigger in front of the player that collects the objects he can use.
        BoxCollider contact = Go("PlayerContactObj", t, typeof(PlayerContactObj)).AddComponent<BoxCollider>();
        (contact.isTrigger, contact.center, contact.size) = (true, new Vector3(0.5f, 0.6f, 0f), new Vector3(2f, 2f, 2f));
        (player.selfRigid, player.selfCollider) = (player.GetComponent<Rigidbody>(), player.GetComponent<CapsuleCollider>());
        player.navMeshAgent = player.GetComponent<NavMeshAgent>();
        player.GetComponent<CapsuleCollider>().center = new Vector3(0f, 0.6f, 0f); // feet 0.4 below the pivot: a birth place 0.5 up stands on the floor
        // An empty child at the player's pivot serves as the camera target.
        player.cameraTarget = Go("CameraTarget", t).transform;
        player.playerAnimControl = player.gameObject.AddComponent<PlayerAnimControl>();
        // The model skeleton is a child of the PlayerAnimControl's object, which is the player
        // root itself.
        player.playerAnimControl.playerModel = Skeleton("Model", player.playerAnimControl.transform);
        player.playerAnimControl.runtimeSkeletonAnimation = player.playerAnimControl.playerModel.GetComponent<SkeletonAnimation>();
        // Parts runs last, so it fills only the fields not set above.
        return Parts(player).gameObject;
    }

    private static GameObject EventPrefab()
    {
        EventObjectCollection events = Go("Event001_100001_200003", null).AddComponent<EventObjectCollection>();
        events.assignSkeletonData = events.gameObject.AddComponent<AssignSkeletonData>();
        events.gameObject.AddComponent<FinishTask200003Event>();
        // The trigger group starts inactive, so its trigger does nothing until the group is
        // activated.
        events.eventTriggerGroup = Go("EventTriggers", events.transform);
        events.eventTriggerGroup.SetActive(false);
        GameObject a0 = Go("EventA0", events.eventTriggerGroup.transform, typeof(BoxCollider));
        a0.GetComponent<BoxCollider>().isTrigger = true;
        // A 4x4x4 trigger box centred on EventA0, which sits at the group's origin.
        a0.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        a0.AddComponent<EventTrigger>().eventId = "A0";
        // These two markers are not stored in any field and exist only as named children.
        At("EventA0CameraPos", events.transform, 2f, 3f, -8f);
        At("EventA0BirthPlaceDesk", events.transform, 3f, 0.5f, 1f);
        // The wake-up skeleton starts inactive under its own EventA0WakeUp holder.
        GameObject wakeUp = Skeleton("WakeUp", Go("EventA0WakeUp", events.transform).transform, false);
        // AssignSkeletonData gets one entry that ties this renderer to a skeleton data name.
        events.assignSkeletonData.assignSkeletonDataInfos.Add(new AssignSkeletonDataInfo { skeletonRenderer = wakeUp.GetComponent<SkeletonAnimation>(), skeletonDataName = "SkeletonData/ZCY-wakeup_SkeletonData" });
        return events.gameObject;
    }
}
