/// <summary>
/// Maps readable identifiers to relative audio asset paths, grouped by background music, footsteps
/// and each chapter's numbered sections. Every member is a public const string, so the static class
/// keeps no state, needs no setup and imposes no call order. Callers read a constant and pass the
/// string on to whatever loads or plays the sound; nothing here checks that the asset exists.
/// Regions only fold the editor view, so the folder written in each path, not the region around it,
/// decides where an asset lives. Several constants hold identical strings and so name the same
/// asset.
/// </summary>
public static class MusicNameCollection
{
    /// <summary>
    /// The paths below write the Music/ prefix out in full instead of concatenating this value, so
    /// editing basePath alone moves none of them. A caller that builds basePath + name matches a
    /// full constant only when name is the exact remainder; for example basePath + "0
    /// Prologue/clock" equals c0_Clock. Because these are const fields, their values are copied
    /// into any referencing assembly at compile time, so a changed path only takes effect there
    /// after that assembly is rebuilt.
    /// </summary>
    public const string basePath = "Music/";
    
    // Background music |-----------------------------------------
    public const string startSceneEnvironment = "Music/5 Background/Login interface music";  //开局场景环境声
    /// <summary>
    /// Each constant in this background group resolves into the 5 Background folder, but that
    /// folder is not kept for this group alone: c2_ChildrenPalaceWind, c3_TyphoonHeavyRain1 and
    /// many final-chapter entries point there too. To find or move an asset, follow the folder in
    /// the string rather than the group the constant sits in.
    /// </summary>
    public const string chaseEnvironment = "Music/5 Background/chaseEnvironment";//追逐场景环境声
    public const string normalEnvironment = "Music/5 Background/Explore background music";//普通场景环境声
    public const string wyCatchBeforeToiletEnvironment = "Music/5 Background/Before Wang Yao Chases the Toilet";//wla去抓zjj前的环境声
    public const string wyCatchToiletEnvironment = "Music/5 Background/Before Wang Yao Chases the Toilet1";//wla在厕所反抗
    public const string wyCatchAfterToiletEnvironment = "Music/5 Background/Before Wang Yao Chases the Toilet2";//wla抓到zjj后在厕所的环境声
    public const string wyKillInStairsEnvironment = "Music/5 Background/Before Wang Yao Chases the Toilet23";//wla在楼梯间搏斗
    public const string chapterTwoDarkEnvironment = "Music/5 Background/A secret cornerDark scene";//第二章黑暗场景下注视abb
    public const string neixinshijiebgm = "Music/5 Background/neixinshijiebgm";//大风声场景注视心世界
    public const string tansuo3 = "Music/5 Background/3tansuo";
    /// <summary>
    /// Holds the same string as aSecretCornerending further down. Since C# compares strings by
    /// value, any code that keys clips or playback state by path treats the two as one asset, and
    /// replacing that file changes what both constants play.
    /// </summary>
    public const string chapterFinalEndEnvironment = "Music/5 Background/A secret cornerending";//结局场景
    /// <summary>
    /// Three constants carry this exact path: this one, theFinalChapterPursuesSilence and
    /// theFinalChapterPursuesSilence1. theFinalChapterPursuesSilence12 differs only by the trailing
    /// 12 in the file name, so it names a separate asset and compares unequal to these three.
    /// </summary>
    public const string chapterFinalZDSDisappear = "Music/5 Background/The final chapter pursues silence";//结局场景 zds消失
    public const string chapterFinalZDSAppear = "Music/5 Background/The final chapter is chasing chaos";//结局场景
    /// <summary>
    /// Equal to fox in the final-chapter event 4 group, so a test such as path == foxEnvironment
    /// also holds when fox was passed in.
    /// </summary>
    public const string foxEnvironment = "Music/5 Background/fox";//狐狸引导场景
    public const string sandbeachEnvironment = "Music/5 Background/zjchsbgm";//沙滩场景 2020.01.19后增
    public const string childrenPalaceEnvironment = "Music/5 Background/Dafengsheng";//少年宫场景
    public const string chapterTwoNormalEnvironment = "Music/5 Background/2tansuo";//第二章场景环境声
    /// <summary>
    /// Shares its path with secretCornerDuel1 in the final-chapter group; swapping one for the
    /// other changes nothing at runtime, while editing only one of them splits them onto separate
    /// assets.
    /// </summary>
    public const string secretCornerDuel = "Music/5 Background/Secret Corner Duel";//小乌鸦黑影对决
    public const string aSecretCornerending = "Music/5 Background/A secret cornerending";//小乌鸦黑影终结
    public const string theFinalChapterPursuesSilence = "Music/5 Background/The final chapter pursues silence";//小三声结束
    
    // Baby footsteps | --------------------------------------
    public const string c0_ZCYFootStep = "Music/6 FootStep/0 Prologue/zcyfootstepshome0/zcyfootstepshome";
    /// <summary>
    /// Most footstep paths end in a subfolder and then a name equal to that subfolder minus its
    /// chapter suffix, such as ylFootstep2/ylFootstep or zdsFootstep03/zdsFootstep. The suffix is
    /// part of the folder name, so it has to be kept exactly when a path is retyped. These footstep
    /// constants carry chapter prefixes like c0_ and c2_ but live under 6 FootStep rather than in
    /// the chapter folders.
    /// </summary>
    public const string c0_ZDSFootStep = "Music/6 FootStep/0 Prologue/ZDSHome0/ZDSHome";
    public const string c1_ZCHFootStep = "Music/6 FootStep/1 ChapterOne/ZCHfootstepshome1/ZCHfootstepshome";
    public const string c2_ZCYOutPalaceFoots = "Music/6 FootStep/2 ChapterTwo/ZCYFootstepsPalace2/ZCYFootstepsPalace";
    public const string c2_ZCYInPalaceFoots = "Music/6 FootStep/2 ChapterTwo/ZCYthe Children's Palace2/ZCYthe Children's Palace";
    public const string c2_ZYPOutPalaceFoots = "Music/6 FootStep/2 ChapterTwo/ZYP OUT the Children Palace2/ZYP OUT the Children Palace";
    public const string c2_ZYPInPalaceFoots = "Music/6 FootStep/2 ChapterTwo/ZYP in the Children Palace2/ZYP in the Children Palace";
    public const string c2_YLFootsteps = "Music/6 FootStep/2 ChapterTwo/ylFootstep2/ylFootstep";
    public const string c2_PPFootsteps = "Music/6 FootStep/2 ChapterTwo/ppfootsteps02/ppfootsteps";
    public const string c2_WYFootsteps = "Music/6 FootStep/2 ChapterTwo/Wang Yao footsteps2/Wang Yao footsteps";
    public const string c2_ZJJFootsteps = "Music/6 FootStep/2 ChapterTwo/zjjFootsteps2/zjjFootsteps";
    public const string c2_WLFootsteps = "Music/6 FootStep/2 ChapterTwo/Wang Li footsteps2/Wang Li footsteps";
    public const string c2_WYChaseFootsteps = "Music/6 FootStep/2 ChapterTwo/WY catchesfootsteps2/WY catchesfootsteps";
    public const string c2_ZCHFootsteps = "Music/6 FootStep/2 ChapterTwo/zchFootstep2/zchFootstep";
    public const string c3_ZCYFootsteps = "Music/6 FootStep/3 ChapterThree/ZCYfootsteps03/ZCYfootsteps";
    public const string c3_ZYPFootsteps = "Music/6 FootStep/3 ChapterThree/ZYPfootsteps 3/";
    public const string c3_ZDSFootsteps = "Music/6 FootStep/3 ChapterThree/zdsFootstep03/zdsFootstep";
    public const string c3_YLFootsteps = "Music/6 FootStep/3 ChapterThree/ylFootstep03/ylFootstep";
    public const string c3_PPFootsteps = "Music/6 FootStep/3 ChapterThree/USBppfootsteps03/USBppfootsteps";
    
    public const string zcyStairFootsRun = "";//张琛鱼跑步声

    // Prologue ------------------------------------   
    #region 0 Prologue
    public const string c0_Chirping = "Music/0 Prologue/chirping";  //蝉鸣声
    /// <summary>
    /// Constants prefixed c0_ in this region point into 0 Prologue, but the prefix alone does not
    /// fix the folder: the c0_ footstep constants above live under 6 FootStep. In the other
    /// direction, c3_TapeStart reuses a file from this prologue folder even though it belongs to
    /// chapter three.
    /// </summary>
    public const string c0_Clock = "Music/0 Prologue/clock";
    public const string c0_Breathe = "Music/0 Prologue/USBDiver Breathing In Air 51"; //呼吸声
    public const string c0_SharpGroupPhoto = "Music/0 Prologue/Module Production000";   //集体照片产生
    public const string c0_ChopVegetables = "Music/0 Prologue/chopVegetables"; //切菜声      
    public const string c0_BigWhisper = "Music/0 Prologue/bigWhisper";   //窃窃私语
    public const string c0_OpenDoor = "Music/0 Prologue/opeen the door"; //打开门  zdsHome
    public const string c0_CloseDoor = "Music/0 Prologue/knock the Door";    //关门
    public const string c0_FlipBook = "Music/0 Prologue/Paper turning";      //翻书
    public const string c0_CloseTV = "Music/0 Prologue/TV off001";  //关电视
    public const string c0_RingTelephone = "Music/0 Prologue/telephoneRing";  //电话铃声
    public const string c0_PickUpPhone = "Music/0 Prologue/pickUpTelephone"; //接电话
    public const string c0_BusyLine = "Music/0 Prologue/busyLine";   //忙音
    public const string c0_PutPhone = "Music/0 Prologue/hangUpTelePhone";    //挂电话
    public const string c0_UseMatch = "Music/0 Prologue/matches";   //火柴摩擦
    public const string c0_CakeFire = "Music/0 Prologue/flames";  //点蜡烛
    public const string c0_Poof = "Music/0 Prologue/poof";  //吹蜡烛声
    public const string c0_PPScaryLaugh = "Music/0 Prologue/ppLaughing 01"; //pp吓人笑声
    public const string c0_CakeScray = "Music/0 Prologue/Feedback 01long";  //电流
    public const string c0_KitchenDoorAutoOpen = "Music/0 Prologue/Sliding Door Open 01";   //厨房门自动开
    public const string c0_KitchenWater = "Music/0 Prologue/Water droplet";  //厨房水滴
    /// <summary>
    /// The file name Tape Bottom Noise also appears under 2 ChapterTwo/Section 1, 2
    /// ChapterTwo/Section 3, 3 ChapterThree/Section 1 and 4 ChapterFinal. Only the folder part
    /// tells these paths apart, so each is a distinct string and may hold different audio.
    /// </summary>
    public const string c0_TapeNoisePrologue = "Music/0 Prologue/Tape Bottom Noise"; //磁带底噪音
    /// <summary>
    /// c0_ShelfLandSlide further down holds this same Wooden frame path, so both actions play one
    /// asset, and a caller comparing paths cannot tell which constant supplied it.
    /// </summary>
    public const string c0_PressTape = "Music/0 Prologue/Wooden frame";   //磁带按钮
    public const string c0_Electroacoustic = "Music/0 Prologue/Electroacoustic";
    public const string c0_GameOver = "Music/0 Prologue/gameOver";  //gameOver
    public const string c0_Heartbeat = "Music/0 Prologue/heartbeat";   //心跳
    public const string c0_Drop = "Music/0 Prologue/drop";  //撞击空桶
    public const string c0_ShelfLandSlide = "Music/0 Prologue/Wooden frame";   //镜子框架子掉落
    public const string c0_RunningBreathe = "Music/0 Prologue/breathe";    //跑步呼吸声
    public const string c0_WatchRotate = "Music/0 Prologue/Stopwatch";     //手表旋转
    public const string c0_StoneDrop = "Music/0 Prologue/SFXStonesExplosion00";     //球体掉落
    public const string c0_ShakeDoor = "Music/0 Prologue/shakeDoor";  //晃动门
    public const string c0_KnockDoor = "Music/0 Prologue/knockDoor"; //拍门声
    public const string c0_ShakeDoorLarge = "Music/0 Prologue/shakeDoorLarge"; //晃动门大
    public const string c0_Tinnitus = "Music/0 Prologue/tinnitus";  //耳鸣
    public const string c0_WindLFS = "Music/0 Prologue/fall";  //风lfs
    public const string c0_OwlLeavesLFS = "Music/0 Prologue/Owl leaves"; //ows lfs
    public const string c0_Fall = "Music/0 Prologue/Fall off a cliffABC";  
    public const string c0_SlipperFeet = "Music/0 Prologue/slipperFeet";  
    public const string c0_Shout = "Music/0 Prologue/USB Male screams 9"; 
    public const string c0_Click = "Music/0 Prologue/interactive1";  
    /// <summary>
    /// c3_HandbelRing uses a file with the same name, Handbell Ring 00, but inside 3
    /// ChapterThree/Section 1. The two paths are different strings, so changing one asset does not
    /// affect the other.
    /// </summary>
    public const string c0_QTECorrect = "Music/0 Prologue/Handbell Ring 00";    
    public const string c0_QTEError = "Music/0 Prologue/SFXObjectBellSingle"; 
    public const string c0_SelectedUI = "Music/0 Prologue/Sliding ui";     
    public const string c0_ClickUI = "Music/0 Prologue/choice";    
    public const string c0_KillZCY = "Music/0 Prologue/assassination";    
    public const string c0_OpenTV = "Music/0 Prologue/TVSnowShort";
    public const string c0_TVSnow = "Music/0 Prologue/The sound of snowflakes";    
    public const string c0_CookerMeat = "Music/0 Prologue/Stewed Pork in Pressure Pot";    
    public const string c0_PressureCooker = "Music/0 Prologue/pressureCookerLarge";   
    public const string c0_LittleWhiteBoat = "Music/0 Prologue/Little white boat";   
    #endregion
    #region 1 ChapterOne
    #region section 1
    /// <summary>
    /// In chapter one, each constant's path names the Section folder that matches its region, from
    /// Section 1 through Section 5. Because regions are stripped at compile time, moving a constant
    /// into a different region keeps its old path; the string has to be edited by hand to follow.
    /// </summary>
    public const string c1_ColdBreathe = "Music/1 ChapterOne/Section 1/DiverBreathingInAir51";   
    public const string c1_GlassBroken = "Music/1 ChapterOne/Section 1/Glass6"; 
    public const string c1_SliceCalendar = "Music/1 ChapterOne/Section 1/tearCalendar"; 
    public const string c1_FlipNotebook = "Music/1 ChapterOne/Section 1/WithBookTurnPage02";     
    public const string c1_FlipClassmateBook = "Music/1 ChapterOne/Section 1/Turn a book";    
    public const string c1_OpenWater = "Music/1 ChapterOne/Section 1/open water";  
    public const string c1_WashFace = "Music/1 ChapterOne/Section 1/washFace";
    public const string c1_WipeFace = "Music/1 ChapterOne/Section 1/wipeFace";  
    public const string c1_SharkZCH = "Music/1 ChapterOne/Section 1/terror003";    
    public const string c1_Eat = "Music/1 ChapterOne/Section 1/eat";    
    public const string c1_Drink = "Music/1 ChapterOne/Section 1/drink";    
    public const string c1_OpenDoor = "Music/1 ChapterOne/Section 1/opeen door020"; 
    public const string c1_CloseDoor = "Music/1 ChapterOne/Section 1/colse door 020";   
    public const string c1_ClickRemoteControl = "Music/1 ChapterOne/Section 1/tv on01";    
    public const string c1_FoxAppear = "Music/1 ChapterOne/Section 1/The fox appears";   
    public const string c1_FoxDisappear = "Music/1 ChapterOne/Section 1/Fox disappears";  
    public const string c1_SetUpBattery = "Music/1 ChapterOne/Section 1/Clicksound6";    
    public const string c1_OpenTV = "Music/1 ChapterOne/Section 1/Key tone";  
    public const string c1_TVSnow = "Music/1 ChapterOne/Section 1/Pink Noise Inverse01";  
    public const string c1_CloseTV = "Music/1 ChapterOne/Section 1/TV off";   
    public const string c1_TVCabinetLocked = "Music/1 ChapterOne/Section 1/TV cabinetLocked";  
    public const string c1_OpenTVCabinet = "Music/1 ChapterOne/Section 1/WoodCabinetClose01";  
    #region 双杆
    /// <summary>
    /// The c1_Pooyan entries and the two constants after them still point into the same Section 1
    /// folder as their neighbours. Only this nested region sets them apart, and it has no runtime
    /// effect, so code that needs this set as a group has to list the constants itself.
    /// </summary>
    public const string c1_PooyanEnvironment = "Music/1 ChapterOne/Section 1/Gameplay";
    public const string c1_PooyanStartEnvironment = "Music/1 ChapterOne/Section 1/Game background music";
    public const string c1_PooyanRopeUp = "Music/1 ChapterOne/Section 1/UiClickDown15UP";    
    public const string c1_PooyanRopeDown = "Music/1 ChapterOne/Section 1/UiClickDown15down";    
    public const string c1_PooyanFireApple = "Music/1 ChapterOne/Section 1/TapGlidemono";    
    public const string c1_PooyanAppleTouchHead = "Music/1 ChapterOne/Section 1/BrightHighermono";    
    public const string c1_PooyanHeadBroken = "Music/1 ChapterOne/Section 1/USBKick 12";   
    public const string c1_PooyanAppleTouchShip = "Music/1 ChapterOne/Section 1/UpFastmono";    
    public const string c1_PooyanAppleTouchYL = "Music/1 ChapterOne/Section 1/DeepZapmono";    
    public const string c1_PooyanYLFallShip = "Music/1 ChapterOne/Section 1/AppearFadingmono";   
    public const string c1_PooyanFoxPush = "Music/1 ChapterOne/Section 1/Access Granted 01";  
    public const string c1_PooyanStoneTouchUmbrella = "Music/1 ChapterOne/Section 1/umbrella"; 
    public const string c1_PooyanFoxFall = "Music/1 ChapterOne/Section 1/Beep Electronic 18";  
    public const string c1_PooyanCameraTouchFox = "Music/1 ChapterOne/Section 1/Counter Going Down 2"; 
    public const string c1_PooyanGetNBTool = "Music/1 ChapterOne/Section 1/SFXCoinRetro01";   
    public const string c1_PooyanBalloonBoom = "Music/1 ChapterOne/Section 1/Animation Electronic 28"; 
    public const string c1_PooyanGameOver = "Music/1 ChapterOne/Section 1/GameOver002";    
    public const string c1_PooyanWin = "Music/1 ChapterOne/Section 1/Game wins";    
    /// <summary>
    /// Not the same asset as c1_ZCHFootStep: here ZCHfootstepshome1 is the final name inside 1
    /// ChapterOne/Section 1, while in c1_ZCHFootStep it is a subfolder under 6 FootStep followed by
    /// ZCHfootstepshome.
    /// </summary>
    public const string c1_AppearZCH = "Music/1 ChapterOne/Section 1/ZCHfootstepshome1";
    public const string c1_GameEndScarySound = "Music/1 ChapterOne/Section 1/Impact Glass04";
    #endregion
    public const string c1_TouchCrown = "Music/1 ChapterOne/Section 1/Cartoon Spring Twang 10";     
    public const string c1_PointerRotate = "Music/1 ChapterOne/Section 1/wristwatchtictac01";     
    public const string c1_WatchBackground = "Music/1 ChapterOne/Section 1/Imaging Slow Spaced 02";   
    public const string c1_OpenEye = "Music/1 ChapterOne/Section 1/MovementFast03"; 
    public const string c1_SuddenlyBack = "Music/1 ChapterOne/Section 1/Impact 11"; 
    public const string c1_ReturnToGame = "Music/1 ChapterOne/Section 1/01MovementFast1";     
    public const string c1_PointCenter = "Music/1 ChapterOne/Section 1/SBScaryClockHit02";     
    public const string c1_OpenBackpack = "Music/1 ChapterOne/Section 1/ArmouLeat";     
    public const string c1_CloseBackpack = "Music/1 ChapterOne/Section 1/ArmourLeath";
    public const string c1_RemoveBattery = "Music/1 ChapterOne/Section 1/Take out the battery";     
    public const string c1_OpenKitchenDoor = "Music/1 ChapterOne/Section 1/Sliding Door Open 0303";    
    public const string c1_ClosenKitchenDoor = "Music/1 ChapterOne/Section 1/Sliding Door Open 002"; 
    public const string c1_GameSelect = "Music/1 ChapterOne/Section 1/up down";    
    public const string c1_GameClick = "Music/1 ChapterOne/Section 1/click101"; 
    #endregion
    #region section 2
    public const string c1_Distort = "Music/1 ChapterOne/Section 2/TV NIUQU";   
    public const string c1_PhoneErrorSingal = "Music/1 ChapterOne/Section 2/Sound effect with poor signal";   
    public const string c1_PullBook = "Music/1 ChapterOne/Section 2/book";  
    public const string c1_PushBook = "Music/1 ChapterOne/Section 2/book1";   
    public const string c1_SpellCorrect = "Music/1 ChapterOne/Section 2/By Wooden Stick 01";   
    public const string c1_OpenTapeRecorder = "Music/1 ChapterOne/Section 2/openTapeRecorder";  
    public const string c1_PutTape = "Music/1 ChapterOne/Section 2/loadedTape";  
    public const string c1_CloseTapeRecorder = "Music/1 ChapterOne/Section 2/closeTapeRecorder";  
    public const string c1_PressRecorderBtn = "Music/1 ChapterOne/Section 2/pressButton";   
    public const string c1_EnglishTest = "Music/1 ChapterOne/Section 2/englishTest";   
    public const string c1_SelectQuestion = "Music/1 ChapterOne/Section 2/squibble01short";   
    public const string c1_CommitHomework = "Music/1 ChapterOne/Section 2/squibble01short0";    
    public const string c1_EnterPasswordLocker = "Music/1 ChapterOne/Section 2/Glovebox Close01"; 
    public const string c1_RotatePasswordLocker = "Music/1 ChapterOne/Section 2/CockingPushlock 3";   
    /// <summary>
    /// The file name openLock appears again in c1_ZCHGoHomeOpenDoor, but there it sits under
    /// Section 3 instead of Section 2, so the two constants name different assets despite the
    /// matching last segment.
    /// </summary>
    public const string c1_OpenLock = "Music/1 ChapterOne/Section 2/openLock";   
    public const string c1_OpenDrawer = "Music/1 ChapterOne/Section 2/pullDrawer";   
    public const string c1_DragImage = "Music/1 ChapterOne/Section 2/FSBBookPage2";  
    public const string c1_PutImage = "Music/1 ChapterOne/Section 2/FSBBookPage1";    
    public const string c1_HomeworkError = "Music/1 ChapterOne/Section 2/Space time vortex";  
    /// <summary>
    /// Distinct from c0_KnockDoor, which points at knockDoor in the prologue folder; the two differ
    /// in both folder and file name.
    /// </summary>
    public const string c1_KnockDoor = "Music/1 ChapterOne/Section 2/Door Knock Medium 01";  
    /// <summary>
    /// The numeric suffixes of the DragChair constants do not follow the file names: DragChair maps
    /// to chairs, DragChair2 to chairMove2 and DragChair3 to ppchairs. Chapter three section 4 has
    /// chairs1, chairMove21 and ppchairs1 in its own folder, so those are separate assets again.
    /// </summary>
    public const string c1_DragChair = "Music/1 ChapterOne/Section 2/chairs";   
    public const string c1_PourCoke = "Music/1 ChapterOne/Section 2/Pour Coke";  
    public const string c1_DragChair2 = "Music/1 ChapterOne/Section 2/chairMove2";  
    public const string c1_PutFootOnTable = "Music/1 ChapterOne/Section 2/Move Ceramic On Wood 01";  
    public const string c1_DragChair3 = "Music/1 ChapterOne/Section 2/ppchairs";  
    /// <summary>
    /// The Far and Near variants point at two different files, so fading between them means playing
    /// both paths; nothing here blends them.
    /// </summary>
    public const string c1_PPFootstepFar = "Music/1 ChapterOne/Section 2/ppdiminuendo";    
    public const string c1_PPFootstepNear = "Music/1 ChapterOne/Section 2/ppCrescend"; 
    public const string c1_RecoverGame = "Music/1 ChapterOne/Section 2/Whine Feedback 01short";   
    public const string c1_PPCall = "Music/1 ChapterOne/Section 2/ppphone";   
    /// <summary>
    /// These two footstep sounds live in the chapter-one Section 2 folder, not under 6 FootStep, so
    /// they are not part of the folder-and-name layout used by the footstep group.
    /// </summary>
    public const string c1_YLFootstep = "Music/1 ChapterOne/Section 2/ylfootsteps1";   
    public const string c1_PPFootStep = "Music/1 ChapterOne/Section 2/ppfootsteps1";  
    public const string c1_RapidBreathing = "Music/1 ChapterOne/Section 2/USBAwake003";  
    public const string c1_Reversal = "Music/1 ChapterOne/Section 2/e5515";   
    public const string c1_OpenLivingRommDoor = "Music/1 ChapterOne/Section 2/Take the key to open the music teacher's door"; 
    public const string c1_CozyBGM = "Music/1 ChapterOne/Section 2/ylppzcyduihua";    
    public const string c1_ChangeEffect = "Music/1 ChapterOne/Section 2/Vanishing microgravity";   
    public const string c1_LockCabinet = "Music/1 ChapterOne/Section 2/tiexiangsuo";  
    public const string c1_OpenMagneticBox = "Music/1 ChapterOne/Section 2/sngtxdak";    
    #endregion
    #region section 3 
    public const string c1_WatchFormDisappear = "Music/1 ChapterOne/Section 3/oppen64";   
    public const string c1_RemoveGameConsoleNote = "Music/1 ChapterOne/Section 3/Tear the sticky note";  
    public const string c1_UseScotchTape = "Music/1 ChapterOne/Section 3/tape";    
    public const string c1_FixGameConsoleBtn = "Music/1 ChapterOne/Section 3/button hover9"; 
    public const string c1_DoHomework = "Music/1 ChapterOne/Section 3/SpellBookWriting04"; 
    public const string c1_ZCHOpenDoor = "Music/1 ChapterOne/Section 3/Household Door Slam Basement 02"; 
    public const string c1_KnockWindow = "Music/1 ChapterOne/Section 3/The sound of small stones hitting the window";  
    public const string c1_NormalRecall = "Music/1 ChapterOne/Section 3/backdate";    
    public const string c1_UnrealImage = "Music/1 ChapterOne/Section 3/Distant Voice 01Short1";   
    public const string c1_SeeWhiteBoat = "Music/1 ChapterOne/Section 3/Small white boat01"; 
    public const string c1_PickUpGlass = "Music/1 ChapterOne/Section 3/Coffee Mugs 01";   
    public const string c1_WashGlass = "Music/1 ChapterOne/Section 3/shuashau";    
    public const string c1_SortPlate = "Music/1 ChapterOne/Section 3/plate";    
    public const string c1_WashPhone = "Music/1 ChapterOne/Section 3/Wipe the phone"; 
    /// <summary>
    /// The Section 3 go-home door pair reuses file names from elsewhere, openLock from chapter one
    /// Section 2 and knock the Door from the prologue. Because the folder differs, each constant
    /// here is a separate asset from its namesake.
    /// </summary>
    public const string c1_ZCHGoHomeOpenDoor = "Music/1 ChapterOne/Section 3/openLock";   
    public const string c1_ZCHGoHomeCloseDoor = "Music/1 ChapterOne/Section 3/knock the Door";  
    public const string c1_SetUpJigsaw = "Music/1 ChapterOne/Section 3/block";   
    public const string c1_TakeJigsawOff = "Music/1 ChapterOne/Section 3/Removeblock";  
    public const string c1_GlobeOpen = "Music/1 ChapterOne/Section 3/Slide Desk 010";   
    public const string c1_TouchLockDrawer = "Music/1 ChapterOne/Section 3/drawersLocked";  
    public const string c1_FlipDiary = "Music/1 ChapterOne/Section 3/flipOver";    
    public const string c1_WriteDiary = "Music/1 ChapterOne/Section 3/SFXSpellBookWriting02"; 
    public const string c1_LightOpenDoor = "Music/1 ChapterOne/Section 3/USFstereo"; 
    public const string c1_LightOpenDrawer = "Music/1 ChapterOne/Section 3/USOpening Door7"; 
    public const string c1_LightFlipDiary = "Music/1 ChapterOne/Section 3/USBBook page flip 11"; 
    public const string c1_ClickGameBtn = "Music/1 ChapterOne/Section 3/Game console power on";  
    public const string c1_KickDownShip = "Music/1 ChapterOne/Section 3/Whine Feed145";  
    /// <summary>
    /// Same file name, colse door 020, as c1_CloseDoor, but in Section 3 instead of Section 1, so
    /// the two strings differ and play whichever file each folder holds.
    /// </summary>
    public const string c1_ZCHGoHomeCloseDoor2 = "Music/1 ChapterOne/Section 3/colse door 020"; 
    public const string c1_ReadDiary = "Music/1 ChapterOne/Section 3/zchtouduriji";    
    #endregion
    #region section4 
    /// <summary>
    /// c1_ThunderLittle, c1_ThunderBig, c1_ShortThunder and c1_Rain all sit in Section 4. The
    /// numbered c1_thunder1 to c1_thunder3 later in this chapter point into Section 5 and are
    /// separate files.
    /// </summary>
    public const string c1_ThunderLittle = "Music/1 ChapterOne/Section 4/ThunderstormLoop";
    public const string c1_ThunderBig = "Music/1 ChapterOne/Section 4/ClapRumble03stereo";   
    public const string c1_Rain = "Music/1 ChapterOne/Section 4/UGMC_Heavy Rain and Thunder LOOP";  
    public const string c1_Glue = "Music/1 ChapterOne/Section 4/ZombieEat01";   
    public const string c1_SetUpShipModel = "Music/1 ChapterOne/Section 4/install";    
    public const string c1_MomShowHead = "Music/1 ChapterOne/Section 4/her head";    
    public const string c1_ShipModelBroken = "Music/1 ChapterOne/Section 4/Sound effect of broken wood products"; 
    public const string c1_ShortThunder = "Music/1 ChapterOne/Section 4/Thunder001";    
    public const string c1_PutBitterGourd = "Music/1 ChapterOne/Section 4/ Put it on the table";  
    public const string c1_FindKey = "Music/1 ChapterOne/Section 4/A bunch of keys";    
    #endregion
    #region section5 
    public const string c1_ShipModelShake = "Music/1 ChapterOne/Section 5/Ship model cracking"; 
    public const string c1_AppearGhost = "Music/1 ChapterOne/Section 5/zzGYxn"; 
    public const string c1_TieRope = "Music/1 ChapterOne/Section 5/On board rope";    
    public const string c1_PullOutPotting = "Music/1 ChapterOne/Section 5/Pluck vegetables";    
    public const string c1_UmbrellaFall = "Music/1 ChapterOne/Section 5/The umbrella fell";    
    public const string c1_Patchwork = "Music/1 ChapterOne/Section 5/Zsinaln";    
    public const string c1_ZCHPassword = "Music/1 ChapterOne/Section 5/Mechanical rotation feedback";    
    public const string c1_OpenWatchBox = "Music/1 ChapterOne/Section 5/box open021"; 
    public const string c1_PotatoFall = "Music/1 ChapterOne/Section 5/The vegetables are knocked off";    
    public const string c1_KickedMilkBottle = "Music/1 ChapterOne/Section 5/JIUPINGDAO";    
    public const string c1_WashVegetables = "Music/1 ChapterOne/Section 5/The sound of washing vegetables";  
    public const string c1_ClickEye = "Music/1 ChapterOne/Section 5/yqppphuai";
    /// <summary>
    /// c1_ClickEye and c1_CrashGlass2 differ only by the trailing 2 in their file names, so a
    /// one-character edit to either string moves it onto the other asset.
    /// </summary>
    public const string c1_CrashGlass1 = "Music/1 ChapterOne/Section 5/yqpsui";    
    public const string c1_CrashGlass2 = "Music/1 ChapterOne/Section 5/yqppphuai2";    
    public const string c1_PullOutCrown = "Music/1 ChapterOne/Section 5/bacbguan"; 
    public const string c1_Flash = "Music/1 ChapterOne/Section 5/sbzhuc"; 
    public const string c1_BackTime = "Music/1 ChapterOne/Section 5/huisu1";
    public const string c1_Momchuxian = "Music/1 ChapterOne/Section 5/momchuxian"; 
    public const string c1_Guizikai11 = "Music/1 ChapterOne/Section 5/guizikai11";
    /// <summary>
    /// c1_WashPlate holds this same path, so the two names play one file and compare equal as
    /// strings.
    /// </summary>
    public const string c1_Wankuai = "Music/1 ChapterOne/Section 5/wankuai";
    public const string c1_WashPlate = "Music/1 ChapterOne/Section 5/wankuai";    
    /// <summary>
    /// These three are numbered 1 to 3 and each points at a file ending in the same digit. The
    /// final-chapter dalei2 and dalei3 constants name files with matching last segments, but under
    /// 4 ChapterFinal, so they are distinct paths.
    /// </summary>
    public const string c1_thunder1 = "Music/1 ChapterOne/Section 5/dalei1"; 
    public const string c1_thunder2 = "Music/1 ChapterOne/Section 5/dalei2"; 
    public const string c1_thunder3 = "Music/1 ChapterOne/Section 5/dalei3"; 
    public const string c1_redEye = "Music/1 ChapterOne/Section 5/moxyanhong"; 
    #endregion
    #endregion

    // Second chapter -------------------------------------------
    #region 2 ChapterTwo
    #region section 1
    public const string c2_ChildrenPalaceChirping = "Music/2 ChapterTwo/Section 1/Cicada chirping outside the Children's Palace";
    public const string c2_ChildrenPalaceBirds = "Music/2 ChapterTwo/Section 1/Birds chirping outside the Children's Palace"; 
    /// <summary>
    /// Although grouped with chapter two section 1, this path points into 5 Background.
    /// c2_AtticBreeze further down uses the same file name inside 2 ChapterTwo/Section 1, so the
    /// two constants are different strings and different assets.
    /// </summary>
    public const string c2_ChildrenPalaceWind = "Music/5 Background/News outside the Children's Palace"; 
    public const string c2_ChangeShoes = "Music/2 ChapterTwo/Section 1/Change of shoes";   
    public const string c2_UnableDoor = "Music/2 ChapterTwo/Section 1/Interactive feedback on whether the door can be opened"; 
    public const string c2_ZypPhone = "Music/2 ChapterTwo/Section 1/Ringing tone 002";    
    public const string c2_ZypAnswerPhone = "Music/2 ChapterTwo/Section 1/the answer button001";    
    public const string c2_ZypHangUp = "Music/2 ChapterTwo/Section 1/zyphang up";   
    public const string c2_Current = "Music/2 ChapterTwo/Section 1/current feedback";    
    public const string c2_ElectricSpark = "Music/2 ChapterTwo/Section 1/Spark occurs when the electric box is opened"; 
    public const string c2_CircuitBoards = "Music/2 ChapterTwo/Section 1/Install console buttons";   
    public const string c2_PowerOn = "Music/2 ChapterTwo/Section 1/Power on sound"; 
    public const string c2_InductionGate = "Music/2 ChapterTwo/Section 1/Induction gate";    
    public const string c2_OpenChildrenPalaceDoor = "Music/2 ChapterTwo/Section 1/shaoniangong open door";    
    public const string c2_CloseChildrenPalaceDoor = "Music/2 ChapterTwo/Section 1/shaoniangong colse door";   
    public const string c2_WaterDrop = "Music/2 ChapterTwo/Section 1/Droplet sound"; 
    public const string c2_RubbingPaper = "Music/2 ChapterTwo/Section 1/The sound of rubbing paper";    
    public const string c2_StepShoes = "Music/2 ChapterTwo/Section 1/The sound of stepping on shoes"; 
    public const string c2_ShineShoes = "Music/2 ChapterTwo/Section 1/Shoe shine";  
    public const string c2_BlurredSound = "Music/2 ChapterTwo/Section 1/Blurred sound effect"; 
    public const string c2_BloodShoes = "Music/2 ChapterTwo/Section 1/Shoes Blood Horror Sound Effect";  
    public const string c2_Writing = "Music/2 ChapterTwo/Section 1/Writing voice";   
    public const string c2_OpenPlasticDoor = "Music/2 ChapterTwo/Section 1/ASE_Household Oven Door Open 01"; 
    public const string c2_HeadFall = "Music/2 ChapterTwo/Section 1/Chicken management head falls off";   
    public const string c2_LockIronBox = "Music/2 ChapterTwo/Section 1/Iron box locked";    
    /// <summary>
    /// The file name Electrical boxopen appears again in c2_OpenSymbolBox under Section 2. The
    /// section folder is the only difference, and it is enough to make them separate assets.
    /// </summary>
    public const string c2_OpenIronBox = "Music/2 ChapterTwo/Section 1/Electrical boxopen";  
    public const string c2_ClimbStairs = "Music/2 ChapterTwo/Section 1/Sound effect of going up stairs";    
    public const string c2_ToiletDoorLock = "Music/2 ChapterTwo/Section 1/Door lock";  
    public const string c2_ClickZjjBox = "Music/2 ChapterTwo/Section 1/Key feedback";   
    public const string c2_OpenZjjBox = "Music/2 ChapterTwo/Section 1/Box Open";   
    /// <summary>
    /// Shares the file name Turn a book with c1_FlipClassmateBook, which sits in 1
    /// ChapterOne/Section 1, so the chapter folder keeps these apart.
    /// </summary>
    public const string c2_TurningPage = "Music/2 ChapterTwo/Section 1/Turn a book";   
    public const string c2_InstallingTape = "Music/2 ChapterTwo/Section 1/Put in tape"; 
    public const string c2_PressRecorderSwitch = "Music/2 ChapterTwo/Section 1/Tape Start"; 
    /// <summary>
    /// c2_TapeBottomNoise in section 3 uses the same file name, but from the Section 3 folder. A
    /// caller that tracks playing sounds by path treats the two as different clips.
    /// </summary>
    public const string c2_TapeNoise = "Music/2 ChapterTwo/Section 1/Tape Bottom Noise";    
    public const string c2_ZjjDownstairs = "Music/2 ChapterTwo/Section 1/Zhu Jingjing goes downstairs"; 
    public const string c2_LittleWhiteBoatPiano = "Music/2 ChapterTwo/Section 1/Xiaobaichuan Piano";   
    public const string c2_Scissors = "Music/2 ChapterTwo/Section 1/To cut something";   
    public const string c2_OpenIronDoor = "Music/2 ChapterTwo/Section 1/Iron door open";   
    public const string c2_ClassBellError = "Music/2 ChapterTwo/Section 1/Class bell error";   
    public const string c2_ClassBellButton = "Music/2 ChapterTwo/Section 1/Ring button feedback"; 
    public const string c2_SuccessfullySet = "Music/2 ChapterTwo/Section 1/Ring button feedback001";   
    public const string c2_ClassBell = "Music/2 ChapterTwo/Section 1/Class bell";    
    public const string c2_AtticBreeze = "Music/2 ChapterTwo/Section 1/News outside the Children's Palace"; 
    public const string c2_OpenAtticCabinet = "Music/2 ChapterTwo/Section 1/Iron door open2"; 
    public const string c2_RemoteSensing = "Music/2 ChapterTwo/Section 1/remote sensing";   
    public const string c2_OpenAtticLock = "Music/2 ChapterTwo/Section 1/The sound of unlocking";    
    public const string c2_ArrangingTape = "Music/2 ChapterTwo/Section 1/Tape Sasha";  
    public const string c2_ZjjAppearWind = "Music/2 ChapterTwo/Section 1/Wind blowing";  
    public const string c2_ZjjFall = "Music/2 ChapterTwo/Section 1/Zhu Jingjing Falls"; 
    public const string c2_ZjjFallTinnitus = "Music/2 ChapterTwo/Section 1/tinnitus";    
    /// <summary>
    /// The suffixes 1 to 3 follow the I, II and III that end each file name, even though the first
    /// file begins with a different word from the other two.
    /// </summary>
    public const string c2_Boost1 = "Music/2 ChapterTwo/Section 1/Advance I"; 
    public const string c2_Boost2 = "Music/2 ChapterTwo/Section 1/Promotion II"; 
    public const string c2_Boost3 = "Music/2 ChapterTwo/Section 1/Promotion III";   
    public const string c2_CloseTapeRecorder = "Music/2 ChapterTwo/Section 1/closeTapeRecorder"; 
    public const string c2_ZypUpStairs = "Music/2 ChapterTwo/Section 1/zypslou"; 
    public const string c2_OpenWindow = "Music/2 ChapterTwo/Section 1/chbfck";  
    public const string c2_OpenAtticDoor = "Music/2 ChapterTwo/Section 1/gltimkai"; 
    public const string c2_CloseAtticDoor = "Music/2 ChapterTwo/Section 1/gltimguan";
    public const string c2_ZJJFallEffect = "Music/2 ChapterTwo/Section 1/zjjzhuilou1"; 
    public const string c2_ShoesTinnitus1 = "Music/2 ChapterTwo/Section 1/D1CAxie";  
    public const string c2_ShoesTinnitus2 = "Music/2 ChapterTwo/Section 1/CAxie";  
    public const string c2_ShoesDub = "Music/2 ChapterTwo/Section 1/caxiepeiyin"; 
    public const string c2_ShoesBloodStress = "Music/2 ChapterTwo/Section 1/d1casyi";  
 
    #endregion
    #region section 2
    public const string c2_PullChair = "Music/2 ChapterTwo/Section 2/Pull a chair";    
    public const string c2_FlipBag = "Music/2 ChapterTwo/Section 2/Flip the bag";  
    public const string c2_Zipper = "Music/2 ChapterTwo/Section 2/zipper";   
    public const string c2_TurnOverItems = "Music/2 ChapterTwo/Section 2/Turn over items";   
    public const string c2_TuccessPrompt = "Music/2 ChapterTwo/Section 2/Success prompt";  
    /// <summary>
    /// Uses the same file name, Mechanical rotation feedback, as c1_ZCHPassword in 1
    /// ChapterOne/Section 5. The paths differ by chapter and section folder, so each can be
    /// replaced on its own.
    /// </summary>
    public const string c2_ToolBoxRoll = "Music/2 ChapterTwo/Section 2/Mechanical rotation feedback";   
    public const string c2_OpenToolBoxLid = "Music/2 ChapterTwo/Section 2/gjxlid";    
    public const string c2_Lubricant = "Music/2 ChapterTwo/Section 2/lubricant"; 
    public const string c2_OpenZjjCabinetDoor = "Music/2 ChapterTwo/Section 2/SFXRustyGateMovement"; 
    public const string c2_FlushToilet = "Music/2 ChapterTwo/Section 2/Flush the toilet"; 
    public const string c2_OpenToiletDoor = "Music/2 ChapterTwo/Section 2/Toilet door"; 
    public const string c2_CloseOldDoor = "Music/2 ChapterTwo/Section 2/Toilet closed"; 
    public const string c2_WlHit1 = "Music/2 ChapterTwo/Section 2/Hit1";    
    public const string c2_WlHit2 = "Music/2 ChapterTwo/Section 2/Hit2";   
    public const string c2_Broadcast = "Music/2 ChapterTwo/Section 2/Broadcast sound"; 
    public const string c2_SymbolBoxRoll = "Music/2 ChapterTwo/Section 2/CockinPush  lock 3";    
    public const string c2_OpenSymbolBox = "Music/2 ChapterTwo/Section 2/Electrical boxopen"; 
    public const string c2_OpenMusicDoorUseKey = "Music/2 ChapterTwo/Section 2/Take the key to open the music";    
    public const string c2_PianoChute = "Music/2 ChapterTwo/Section 2/Piano chute";    
    public const string c2_PhonographLock = "Music/2 ChapterTwo/Section 2/Interactive rotation of handle1";  
    public const string c2_SetFigure = "Music/2 ChapterTwo/Section 2/figure";     
    public const string c2_SmallWhiteBoat = "Music/2 ChapterTwo/Section 2/Small white boat001";  
    public const string c2_ZjjPhotoHorror = "Music/2 ChapterTwo/Section 2/Horror music";
    public const string c2_TearChorus = "Music/2 ChapterTwo/Section 2/tear off";   
    public const string c2_ZjjFallTerribleSound = "Music/2 ChapterTwo/Section 2/The terrible sound effect of Jingjing falling in the second section";   
    public const string c2_ZcyPushed = "Music/2 ChapterTwo/Section 2/Push003";    
    public const string c2_FindrecordingPen = "Music/2 ChapterTwo/Section 2/Fifani";   
    /// <summary>
    /// The nine piano keys are separate constants, not an array, so a caller that picks a key by
    /// number has to build its own mapping from 1 to 9. Keys 8 and 9 point at files ending in 1, so
    /// the constant suffix and the file-name suffix do not match.
    /// </summary>
    public const string c2_PianoKey1 = "Music/2 ChapterTwo/Section 2/pianoso";   
    public const string c2_PianoKey2 = "Music/2 ChapterTwo/Section 2/pianola";    
    public const string c2_PianoKey3 = "Music/2 ChapterTwo/Section 2/pianoxi";   
    public const string c2_PianoKey4 = "Music/2 ChapterTwo/Section 2/pianodo";    
    public const string c2_PianoKey5 = "Music/2 ChapterTwo/Section 2/pianore";    
    public const string c2_PianoKey6 = "Music/2 ChapterTwo/Section 2/pianomi";   
    public const string c2_PianoKey7 = "Music/2 ChapterTwo/Section 2/pianofa";   
    public const string c2_PianoKey8 = "Music/2 ChapterTwo/Section 2/pianoso1";   
    public const string c2_PianoKey9 = "Music/2 ChapterTwo/Section 2/pianola1";   
    public const string c2_PasteZJJPhoto = "Music/2 ChapterTwo/Section 2/Zjjtie";   
    public const string c2_PickUpItems = "Music/2 ChapterTwo/Section 2/WPhuis";   
    public const string c2_LongZipper = "Music/2 ChapterTwo/Section 2/zipper1";   
    public const string c2_ZJJChange = "Music/2 ChapterTwo/Section 2/The terrible sound1455";   
    public const string c2_TurnHandle = "Music/2 ChapterTwo/Section 2/Interactive rotation of handle";
    public const string c2_ZJJDim = "Music/2 ChapterTwo/Section 2/saisxcq"; 
 
    #endregion
    #region section 3
    public const string c2_MascotHorror = "Music/2 ChapterTwo/Section 3/Red Eye Horror Sound Effect";   
    public const string c2_TearLeaflet = "Music/2 ChapterTwo/Section 3/Tear paper";    
    public const string c2_SmashGlass1 = "Music/2 ChapterTwo/Section 3/The sound of broken glass";    
    public const string c2_SmashGlass2 = "Music/2 ChapterTwo/Section 3/The sound of broken glass2";    
    public const string c2_BrokenGlass = "Music/2 ChapterTwo/Section 3/The sound of glass breaking completely";   
    public const string c2_ElectricLeakage = "Music/2 ChapterTwo/Section 3/Leakage sound";   
    public const string c2_OpenLightBox = "Music/2 ChapterTwo/Section 3/Power Distribution Box"; 
    public const string c2_LightBoxElectrify = "Music/2 ChapterTwo/Section 3/Voltage and power on sound";    
    public const string c2_LightBoxFail = "Music/2 ChapterTwo/Section 3/Power on failure";    
    public const string c2_ZjjMoppetFall = "Music/2 ChapterTwo/Section 3/wwfall";   
    /// <summary>
    /// c2_ReadTape, c2_MechanicalOperation, c2_TapeBottomNoise, c2_Spring, c2_Curtain and
    /// c2_CharacterMove use the same file names as tapeRead, mechanicalOperation, tapeBottomNoise,
    /// curtainLiftingAndLowering, pullTheOpeningCloth and characterMovement in the final chapter.
    /// The two sets differ only by folder, so updating one set of files leaves the other set
    /// unchanged.
    /// </summary>
    public const string c2_ReadTape = "Music/2 ChapterTwo/Section 3/Tape read";   
    public const string c2_MechanicalOperation = "Music/2 ChapterTwo/Section 3/Mechanical operation";   
    public const string c2_TapeBottomNoise = "Music/2 ChapterTwo/Section 3/Tape Bottom Noise";   
    public const string c2_Spring = "Music/2 ChapterTwo/Section 3/Curtain lifting and lowering";    
    public const string c2_Curtain = "Music/2 ChapterTwo/Section 3/Pull the opening cloth";    
    public const string c2_CharacterMove = "Music/2 ChapterTwo/Section 3/Character movement";   
    public const string c2_TapeRingtones = "Music/2 ChapterTwo/Section 3/Tape ringtones";   
    public const string c2_TelephoneCurrent = "Music/2 ChapterTwo/Section 3/telephoneBg";    
    public const string c2_Pads = "Music/2 ChapterTwo/Section 3/Pads";  
    public const string c2_ZjjNear = "Music/2 ChapterTwo/Section 3/zjjnear";   
    public const string c2_WlKill = "Music/2 ChapterTwo/Section 3/The voice of terror caught";  
    public const string c2_ToiletHeartbeat = "Music/2 ChapterTwo/Section 3/Heartbeat";   
    public const string c2_Trance = "Music/2 ChapterTwo/Section 3/KBsodsal"; 
    public const string c2_HolySunshine = "Music/2 ChapterTwo/Section 3/Holy sunshine";   
    public const string c2_PushSwitch = "Music/2 ChapterTwo/Section 3/Clicks10";   
    public const string c2_PullSwitch = "Music/2 ChapterTwo/Section 3/Tiaozha";   
    public const string c2_PressWoodenBtn = "Music/2 ChapterTwo/Section 3/Mojuopen"; 
    #endregion
    #endregion

    // Third chapter
    #region 3 ChapterThree
    #region section 1
    public const string c3_TraverseAndTape = "Music/3 ChapterThree/Section 1/Traverse and tape";   
    /// <summary>
    /// c3_Through and c3_Through2 do not share a file: this one points at Focuses Successful Sound,
    /// while c3_Through2 points at a file literally named Through.
    /// </summary>
    public const string c3_Through = "Music/3 ChapterThree/Section 1/Focuses Successful Sound";  
    public const string c3_CameraPressTheShutter = "Music/3 ChapterThree/Section 1/Camera press the shutter";  
    public const string c3_Crossing2 = "Music/3 ChapterThree/Section 1/Crossing 2"; 
    public const string c3_MechanicalRotation03 = "Music/3 ChapterThree/Section 1/Mechanical rotation03";    
    /// <summary>
    /// Points into the prologue folder, not chapter three. It is the only constant here that names
    /// 0 Prologue/Tape Start, and it is a different asset from c2_PressRecorderSwitch, which uses a
    /// Tape Start file under 2 ChapterTwo/Section 1.
    /// </summary>
    public const string c3_TapeStart = "Music/0 Prologue/Tape Start";   
    public const string c3_TapeBottomNoise = "Music/3 ChapterThree/Section 1/Tape Bottom Noise";   
    public const string c3_OwlLeaves = "Music/3 ChapterThree/Section 1/Owl leaves"; 
    public const string c3_ADeadTone = "Music/3 ChapterThree/Section 1/A dead tone";   
    public const string c3_GoUpTheLadder = "Music/3 ChapterThree/Section 1/Go up the ladder";    
    public const string c3_IronBoxOpen = "Music/3 ChapterThree/Section 1/Iron box open";   
    public const string c3_DigitalCameraFocusedSound = "Music/3 ChapterThree/Section 1/Digital Camera Focused Sound";   
    public const string c3_Through2 = "Music/3 ChapterThree/Section 1/Through";   
    public const string c3_FoxFadeIn = "Music/3 ChapterThree/Section 1/hulxaskmnd1";   
    public const string c3_FoxFadeOut = "Music/3 ChapterThree/Section 1/hulxaskmnd2";   
    public const string c3_Dzisy = "Music/3 ChapterThree/Section 1/Dzisy"; 
    public const string c3_HandbelRing = "Music/3 ChapterThree/Section 1/Handbell Ring 00";     
    public const string c3_ZP541 = "Music/3 ChapterThree/Section 1/ZP541"; 
    public const string c3_Tuijinkongb = "Music/3 ChapterThree/Section 1/tuijinkongb"; 
    public const string c3_Kbyuezz = "Music/3 ChapterThree/Section 1/kbyuezz"; 
    public const string c3_Biandhm = "Music/3 ChapterThree/Section 1/biandhm"; 
    
    #endregion
    #region section 2
    public const string c3_Write = "Music/3 ChapterThree/Section 2/Write"; 
    public const string c3_Shake = "Music/3 ChapterThree/Section 2/shake"; 
    public const string c3_AffixStamps = "Music/3 ChapterThree/Section 2/Affix stamps"; 
    public const string c3_Ppknock = "Music/3 ChapterThree/Section 2/ppknock"; 
    public const string c3_Mouse = "Music/3 ChapterThree/Section 2/mouse"; 
    public const string c3_InsertEnvelope = "Music/3 ChapterThree/Section 2/Insert Envelope"; 
    public const string c3_FlashingMemory = "Music/3 ChapterThree/Section 2/Flashing memory"; 
    public const string c3_ScratchedSoundEffect = "Music/3 ChapterThree/Section 2/Scratched sound effect"; 
    public const string c3_Lottery = "Music/3 ChapterThree/Section 2/lottery"; 
    public const string c3_DingdongSoundEffect = "Music/3 ChapterThree/Section 2/Dingdong sound effect"; 
    public const string c3_WritingVoice = "Music/3 ChapterThree/Section 2/Writing voice"; 
    public const string c3_LibraryComputerOn = "Music/3 ChapterThree/Section 2/Library computer on"; 
    /// <summary>
    /// c3_Library1 points at Library in Section 2, and c3_Library points at Library in Section 3.
    /// The suffix 1 only keeps the identifiers apart; it does not appear in either file name.
    /// </summary>
    public const string c3_Library1 = "Music/3 ChapterThree/Section 2/Library"; 
    public const string c3_ComputerSoftwareClickInteraction = "Music/3 ChapterThree/Section 2/Computer software click interaction"; 
    public const string c3_ErrorTone = "Music/3 ChapterThree/Section 2/Error tone"; 
    /// <summary>
    /// c3_SuccessTone2 and c3_SuccessTone differ by the 2 in both name and file. c3_SuccessTone012
    /// in section 5 is a third file in another folder.
    /// </summary>
    public const string c3_SuccessTone2 = "Music/3 ChapterThree/Section 2/Success tone2"; 
    public const string c3_SuccessTone = "Music/3 ChapterThree/Section 2/Success tone"; 
    public const string c3_ReleaseTheLetter = "Music/3 ChapterThree/Section 2/Release the letter"; 
    public const string c3_InteractiveKeyFeedback = "Music/3 ChapterThree/Section 2/Interactive key feedback"; 
    public const string c3_GEASJIjsn = "Music/3 ChapterThree/Section 1/GEASJIjsn"; 
    public const string c3_Answerbut = "Music/3 ChapterThree/Section 2/answer but"; 
    public const string c3_JSNskxn414 = "Music/3 ChapterThree/Section 2/JSNskxn414"; 
    public const string c3_FANZHUAN1 = "Music/3 ChapterThree/Section 2/FANZHUAN1"; 
    public const string c3_Mobjuasd = "Music/3 ChapterThree/Section 2/Mobjuasd"; 
    public const string c3_Fiure55 = "Music/3 ChapterThree/Section 2/fiure55"; 
    public const string c3_ZHUizisi = "Music/3 ChapterThree/Section 2/ZHUizisi"; 
    public const string c3_XIXIlianx = "Music/3 ChapterThree/Section 2/XIXIlianx"; 
    public const string c3_MUTOUdiaoluo = "Music/3 ChapterThree/Section 2/MUTOUdiaoluo"; 
    public const string c3_Bangsdakai = "Music/3 ChapterThree/Section 2/bangsdakai"; 
    public const string c3_Ckti = "Music/3 ChapterThree/Section 2/ckti"; 
    public const string c3_Ylzdsjiaobu = "Music/3 ChapterThree/Section 2/ylzdsjiaobu"; 
    public const string c3_Pngzhuangzds = "Music/3 ChapterThree/Section 2/pengzhuangzds"; 
    public const string c3_Tuidaode = "Music/3 ChapterThree/Section 2/tuidaode"; 

    #endregion
    #region section 3
    public const string c3_PublicTelephoneMicrophones = "Music/3 ChapterThree/Section 3/Public telephone microphones"; 
    public const string c3_PhoneButton = "Music/3 ChapterThree/Section 3/Phone button"; 
    /// <summary>
    /// A different asset from c0_BusyLine: the file name busyLine is the same, but this one comes
    /// from 3 ChapterThree/Section 3 instead of 0 Prologue.
    /// </summary>
    public const string c3_BusyLine = "Music/3 ChapterThree/Section 3/busyLine";
    public const string c3_PutDownThePublicPhone = "Music/3 ChapterThree/Section 3/Put down the public phone"; 
    public const string c3_DescendTheLadder = "Music/3 ChapterThree/Section 3/Descend the ladder"; 
    public const string c3_PickUpPhone = "Music/3 ChapterThree/Section 3/"; 
    /// <summary>
    /// c3_Matches and c3_Poof repeat the prologue file names matches and poof from c0_UseMatch and
    /// c0_Poof, but under chapter three Section 3, so they are separate assets.
    /// </summary>
    public const string c3_Matches = "Music/3 ChapterThree/Section 3/matches"; 
    public const string c3_Poof = "Music/3 ChapterThree/Section 3/poof"; 
    public const string c3_WaitForAnswers = "Music/3 ChapterThree/Section 3/Wait for answers"; 
    public const string c3_TheSoundOfWaves = "Music/3 ChapterThree/Section 3/The sound of waves"; 
    /// <summary>
    /// Shares the file name Power on failure with c2_LightBoxFail in 2 ChapterTwo/Section 3; the
    /// folder difference keeps the two strings unequal.
    /// </summary>
    public const string c3_PowerOnFailure = "Music/3 ChapterThree/Section 3/Power on failure"; 
    public const string c3_PowerOnSucceeded = "Music/3 ChapterThree/Section 3/Power on succeeded"; 
    public const string c3_BulbExplosion = "Music/3 ChapterThree/Section 3/Bulb explosion"; 
    public const string c3_MechanicalRotation = "Music/3 ChapterThree/Section 3/Mechanical rotation"; 
    public const string c3_WoodFalling = "Music/3 ChapterThree/Section 3/Wood falling"; 
    public const string c3_HorrorSoundEffect = "Music/3 ChapterThree/Section 3/Horror sound effect"; 
    public const string c3_ChildLaughter = "Music/3 ChapterThree/Section 3/Child laughter"; 
    public const string c3_UnlockTheDoor = "Music/3 ChapterThree/Section 3/Unlock the door"; 
    public const string c3_UnlockTheDoor1 = "Music/3 ChapterThree/Section 3/Unlock the door1"; 
    public const string c3_StarConnection = "Music/3 ChapterThree/Section 3/Star Connection"; 
    public const string c3_OpenTray = "Music/3 ChapterThree/Section 3/Open Tray"; 
    public const string c3_Library = "Music/3 ChapterThree/Section 3/Library"; 
    public const string c3_Pliacasoman1 = "Music/3 ChapterThree/Section 3/pliacasoman1"; 
    public const string c3_XINhao = "Music/3 ChapterThree/Section 3/XINhao"; 
    public const string c3_Xsa14 = "Music/3 ChapterThree/Section 3/xsa14"; 
    public const string c3_Huaqq = "Music/3 ChapterThree/Section 3/huaqq"; 
    public const string c3_Dudu = "Music/3 ChapterThree/Section 3/dudu"; 
    public const string c3_Xbccgg = "Music/3 ChapterThree/Section 3/xbccgg"; 
    public const string c3_Mubancuowu = "Music/3 ChapterThree/Section 3/mubancuowu"; 

    #endregion
    #region section 4
    /// <summary>
    /// Section 4 constants all point into 3 ChapterThree/Section 4, and each file name is used only
    /// once within that folder in this class.
    /// </summary>
    public const string c3_ZhangDongshengFamilyBirdsSing = "Music/3 ChapterThree/Section 4/Zhang Dongsheng's Family Birds Sing"; 
    public const string c3_TVOn = "Music/3 ChapterThree/Section 4/TV on"; 
    public const string c3_PaperOpen = "Music/3 ChapterThree/Section 4/Paper Open"; 
    public const string c3_ClockRotation = "Music/3 ChapterThree/Section 4/Clock rotation"; 
    public const string c3_TheVoiceOfTheTelephoneConnection = "Music/3 ChapterThree/Section 4/The voice of the telephone connection"; 
    public const string c3_ChairMove21 = "Music/3 ChapterThree/Section 4/chairMove21"; 
    public const string c3_Chairs1 = "Music/3 ChapterThree/Section 4/chairs1"; 
    public const string c3_PPchairs1 = "Music/3 ChapterThree/Section 4/ppchairs1"; 
    public const string c3_TheSoundOfTakingAwayTheBackpack = "Music/3 ChapterThree/Section 4/The sound of taking away the backpack"; 
    /// <summary>
    /// The 01 suffix on the second air-conditioner constant copies the 01 at the end of its file
    /// name, so these are two separate files.
    /// </summary>
    public const string c3_FreeingPlusBackSuctionAirConditioner = "Music/3 ChapterThree/Section 4/Freeing plus back suction air conditioner"; 
    public const string c3_FreeingPlusBackSuctionAirConditioner01 = "Music/3 ChapterThree/Section 4/Freeing plus back suction air conditioner01"; 
    public const string c3_BrassHandbellRing01 = "Music/3 ChapterThree/Section 4/Brass Handbell Ring 01"; 
    public const string c3_BreakFree = "Music/3 ChapterThree/Section 4/Break free"; 
    public const string c3_Alert = "Music/3 ChapterThree/Section 4/alert"; 
    public const string c3_LargeReverberationPercussionSound = "Music/3 ChapterThree/Section 4/Large reverberation percussion sound"; 
    /// <summary>
    /// The file name tinnitus appears in four folders here: 0 Prologue, 2 ChapterTwo/Section 1,
    /// this chapter-three Section 4 folder, and directly under Music/ for zztinnitus. Each constant
    /// is a separate asset.
    /// </summary>
    public const string c3_TinnitusNoiseBlurringTinnitus = "Music/3 ChapterThree/Section 4/tinnitus"; 
    public const string c3_MenGUixs = "Music/3 ChapterThree/Section 4/menGUixs"; 
    /// <summary>
    /// The three constants are numbered 1 to 3 to match the digit that ends each file name, so a
    /// caller mapping a step number onto them can rely on that order.
    /// </summary>
    public const string c3_Zdsswl1 = "Music/3 ChapterThree/Section 4/zdsswl1"; 
    public const string c3_Zdsswl2 = "Music/3 ChapterThree/Section 4/zdsswl2"; 
    public const string c3_Zdsswl3 = "Music/3 ChapterThree/Section 4/zdsswl3"; 
    public const string c3_Bioiphone = "Music/3 ChapterThree/Section 4/Bioiphone"; 
    public const string c3_NoSignal = "Music/3 ChapterThree/Section 4/No signal"; 
    #endregion
    #region section 5
    /// <summary>
    /// Shares the file name The sound of rubbing paper with c2_RubbingPaper, but points into
    /// chapter three Section 5 instead of chapter two Section 1.
    /// </summary>
    public const string c3_TheSoundOfRubbingPaper = "Music/3 ChapterThree/Section 5/The sound of rubbing paper"; 
    public const string c3_CabinetOpen = "Music/3 ChapterThree/Section 5/Cabinet open"; 
    /// <summary>
    /// Uses the Key tone file name also used by c1_OpenTV. The paths differ in chapter and section,
    /// so replacing one file leaves the other sound as it was.
    /// </summary>
    public const string c3_KeyTone = "Music/3 ChapterThree/Section 5/Key tone"; 
    public const string c3_KeyFeedbackSound = "Music/3 ChapterThree/Section 5/Key feedback sound"; 
    public const string c3_TheSoundOfUnlocking = "Music/3 ChapterThree/Section 5/The sound of unlocking"; 
    public const string c3_Vague = "Music/3 ChapterThree/Section 5/vague"; 
    /// <summary>
    /// Same file name, TV off, as c1_CloseTV in 1 ChapterOne/Section 1; only the folders differ,
    /// which is enough to make them separate assets.
    /// </summary>
    public const string c3_TVOff = "Music/3 ChapterThree/Section 5/TV off"; 
    public const string c3_HorrorMusic002 = "Music/3 ChapterThree/Section 5/Horror music002"; 
    public const string c3_ErrorTone005 = "Music/3 ChapterThree/Section 5/Error tone005"; 
    public const string c3_WindBlowing = "Music/3 ChapterThree/Section 5/Wind blowing"; 
    public const string c3_USBDrinking8 = "Music/3 ChapterThree/Section 5/USBDrinking 8"; 
    public const string c3_ReceiveLetters = "Music/3 ChapterThree/Section 5/Receive letters"; 
    public const string c3_SFXWoodDoorOpen = "Music/3 ChapterThree/Section 5/SFXWoodDoorOpen"; 
    /// <summary>
    /// Although grouped in chapter three section 5, this path resolves into 5 Background alongside
    /// the background-music constants.
    /// </summary>
    public const string c3_TyphoonHeavyRain1 = "Music/5 Background/Typhoon heavy rain1"; 
    public const string c3_PinkNoiseInverse = "Music/3 ChapterThree/Section 5/Pink Noise Inverse"; 
    public const string c3_SuccessTone012 = "Music/3 ChapterThree/Section 5/Success tone012"; 
    public const string c3_S5a1 = "Music/3 ChapterThree/Section 5/s5a1"; 
    public const string c3_Xas4xz5 = "Music/3 ChapterThree/Section 5/xas4xz5"; 
    public const string c3_Cas4qw = "Music/3 ChapterThree/Section 5/cas4qw"; 
    public const string c3_Asdas54 = "Music/3 ChapterThree/Section 5/asdas54"; 
    public const string c3_TVNIU55 = "Music/3 ChapterThree/Section 5/TV NIU55"; 
    public const string c3_Baozha4 = "Music/3 ChapterThree/Section 5/baozha4"; 
    public const string c3_Sjnxjks = "Music/3 ChapterThree/Section 5/sjnxjks"; 
    public const string c3_Knifeoutofsheath1 = "Music/3 ChapterThree/Section 5/Knife out of sheath1"; 
    public const string c3_Qiuqiu = "Music/3 ChapterThree/Section 5/qiuqiu"; 
    public const string c3_Asjxnqw = "Music/3 ChapterThree/Section 5/asjxnqw"; 
    #endregion
    #endregion

    // final chapter
    #region 4 ChapterFinal
    #region event 1|2|3
    public const string gdq1 = "Music/4 ChapterFinal/gdq1";
    /// <summary>
    /// The gdq constants are numbered 1 to 7 with no gap, and each file name is identical to its
    /// constant name. No array is provided, so selecting one by index needs a mapping written by
    /// the caller.
    /// </summary>
    public const string gdq2 = "Music/4 ChapterFinal/gdq2";
    public const string gdq3 = "Music/4 ChapterFinal/gdq3";
    public const string gdq4 = "Music/4 ChapterFinal/gdq4";
    public const string gdq5 = "Music/4 ChapterFinal/gdq5";
    public const string gdq6 = "Music/4 ChapterFinal/gdq6";
    public const string gdq7 = "Music/4 ChapterFinal/gdq7";
    /// <summary>
    /// Equal to secretCornerDuel in the background group, so both identifiers load the same Secret
    /// Corner Duel asset.
    /// </summary>
    public const string secretCornerDuel1 = "Music/5 Background/Secret Corner Duel";
    public const string ylszsewe = "Music/4 ChapterFinal/ylszsewe";
    #endregion
    #region event 4
    public const string mOJUHBGM = "Music/5 Background/MOJUHBGM";  
    /// <summary>
    /// Identical to chapterFinalZDSDisappear and theFinalChapterPursuesSilence; the next constant
    /// differs only by the 12 appended to the file name.
    /// </summary>
    public const string theFinalChapterPursuesSilence1 = "Music/5 Background/The final chapter pursues silence";   
    public const string theFinalChapterPursuesSilence12 = "Music/5 Background/The final chapter pursues silence12";   
    /// <summary>
    /// finalChapterShipAmbientSound in the ChapterFour region holds this same string, so either
    /// name can be used and both compare equal.
    /// </summary>
    public const string finalChapterShipAmbientSound1 = "Music/4 ChapterFinal/Final chapter Ship ambient sound";   
    public const string fox = "Music/5 Background/fox";
    public const string chunsnabgm = "Music/5 Background/chunsnabgm";
    public const string yibanbgm = "Music/5 Background/yibanbgm";
    public const string chunebgm = "Music/5 Background/chunebgm";
    public const string sacwef0 = "Music/4 ChapterFinal/sacwef0";
    public const string xiaoshi123 = "Music/4 ChapterFinal/xiaoshi123";
    /// <summary>
    /// These final-chapter paths reuse file names that chapter two section 3 also uses, but they
    /// resolve inside 4 ChapterFinal, so each is a separate asset from its chapter-two counterpart.
    /// </summary>
    public const string tapeRead = "Music/4 ChapterFinal/Tape read";
    public const string tuozhuai = "Music/4 ChapterFinal/tuozhuai";
    public const string muouxiala = "Music/4 ChapterFinal/muouxiala";
    public const string daodi = "Music/4 ChapterFinal/daodi";
    public const string zuihoukaimen = "Music/4 ChapterFinal/zuihoukaimen";
    public const string mechanicalOperation = "Music/4 ChapterFinal/Mechanical operation";  
    public const string tapeBottomNoise = "Music/4 ChapterFinal/Tape Bottom Noise";  
    public const string curtainLiftingAndLowering = "Music/4 ChapterFinal/Curtain lifting and lowering";  
    public const string pullTheOpeningCloth = "Music/4 ChapterFinal/Pull the opening cloth";  
    public const string characterMovement = "Music/4 ChapterFinal/Character movement"; 
    public const string interactive1 = "Music/4 ChapterFinal/interactive1"; 
    /// <summary>
    /// cishaAsYL further down holds this same path, so the two names play one file and cannot be
    /// told apart by value.
    /// </summary>
    public const string cishaAs = "Music/4 ChapterFinal/cisha as"; 
    public const string kbfajsi = "Music/4 ChapterFinal/kbfajsi"; 
    /// <summary>
    /// knife holds this same Knife out of sheath path. Knife with a capital K is a different
    /// identifier, because C# identifiers are case-sensitive, and it points at a different file
    /// named Knife.
    /// </summary>
    public const string knifeOutOfSheath = "Music/4 ChapterFinal/Knife out of sheath"; 
    public const string cishaAsYL = "Music/4 ChapterFinal/cisha as"; 
    public const string yufixi = "Music/4 ChapterFinal/yufixi"; 
    public const string knife = "Music/4 ChapterFinal/Knife out of sheath"; 
    public const string bfgbfg21 = "Music/4 ChapterFinal/bfgbfg21"; 
    public const string jkin11 = "Music/4 ChapterFinal/jkin11"; 
    public const string hkjj21 = "Music/4 ChapterFinal/hkjj21"; 
    public const string timess = "Music/4 ChapterFinal/timess"; 
    public const string xrr45s = "Music/4 ChapterFinal/xrr45s"; 
    public const string oppia1 = "Music/4 ChapterFinal/oppia1"; 
    public const string daoluodizds = "Music/4 ChapterFinal/daoluodizds"; 
    public const string Knife = "Music/4 ChapterFinal/Knife"; 
    /// <summary>
    /// The file names dalei2 and dalei3 also appear as the last segment of c1_thunder2 and
    /// c1_thunder3, but those sit in 1 ChapterOne/Section 5, so the paths are not equal.
    /// </summary>
    public const string dalei2 = "Music/4 ChapterFinal/dalei2"; 
    public const string dalei3 = "Music/4 ChapterFinal/dalei3"; 
    public const string sos = "Music/4 ChapterFinal/sos"; 
    public const string kxiqhn1 = "Music/4 ChapterFinal/kxiqhn1"; 
    /// <summary>
    /// Points into 5 Background, while c3_Knifeoutofsheath1 uses the same file name inside 3
    /// ChapterThree/Section 5; they are separate assets.
    /// </summary>
    public const string daoFengLi = "Music/5 Background/Knife out of sheath1"; 
    public const string horro45 = "Music/5 Background/Horro45"; 
    public const string cisha1 = "Music/5 Background/cisha1"; 
    public const string vjxjs = "Music/4 ChapterFinal/vjxjs";
    #endregion
    
    #region ChapterFour
    /// <summary>
    /// Paths in this region mostly use ChapterFour folders numbered 401 to 409 plus End1 to End3,
    /// not the numbered-chapter style such as 4 ChapterFinal. shockCryWarm, horrorMusic,
    /// finalChapterShipAmbientSound and memory still point into 4 ChapterFinal, so the region name
    /// does not decide the folder.
    /// </summary>
    public const string enterTheRoundHole = "Music/ChapterFour/401/ASE_Impact Chair Wood Chair Impact Scrape With Wood Floor 01";
    public const string shockCryWarm = "Music/4 ChapterFinal/shockCryWarm";
    public const string horrorMusic = "Music/4 ChapterFinal/Horror music";
    public const string yinQiFootsteps = "Music/ChapterFour/401/ASE_Impact Chair Wood Chair Impact Scrape With Wood Floor 01";
    public const string finalChapterShipAmbientSound = "Music/4 ChapterFinal/Final chapter Ship ambient sound";
    public const string memory = "Music/4 ChapterFinal/memory";
    public const string fantasyCrossing = "Music/ChapterFour/401/ASE_Impact Chair Wood Chair Impact Scrape With Wood Floor 01";
    public const string tearDampeningPaper = "Music/ChapterFour/401/ASE_Impact Chair Wood Chair Impact Scrape With Wood Floor 01";
    public const string knock = "Music/ChapterFour/401/ASE_Impact Chair Wood Chair Impact Scrape With Wood Floor 01";
    public const string collapse = "Music/ChapterFour/403/collapse";
    public const string activate = "Music/ChapterFour/404/Technology Electronic Pinball Machine Retro Machine Played 02";
    /// <summary>
    /// Turning the flashlight on, turning it off and picking it up each have their own file in the
    /// 404 folder, so a caller plays a different path for each action.
    /// </summary>
    public const string onFlashlight = "Music/ChapterFour/404/Turn on the flashlight";
    public const string offFlashlight = "Music/ChapterFour/404/Turn off the flashlight";
    public const string pickupFlashlight = "Music/ChapterFour/404/Pick up the flashlight";
    public const string labyrinthDoors = "Music/ChapterFour/405/Labyrinth doors";
    public const string puppetInjured = "Music/ChapterFour/405/The puppet is injured";
    public const string puppetFellToTheGround = "Music/ChapterFour/405/The puppet fell to the ground";
    public const string theaterLightsOff = "Music/ChapterFour/405/The theater lights off";
    public const string puppetFlips = "Music/ChapterFour/405/Puppet flips";
    public const string puppetprops = "Music/ChapterFour/405/Puppet props";
    public const string exhalePuppet = "Music/ChapterFour/405/Exhale the puppets";
    public const string zz = "Music/ChapterFour/405/---------------------------";
    public const string dragPuppet = "Music/ChapterFour/405/Drag the puppet";
    public const string zyp = "";
    public const string holdzyp = "Music/ChapterFour/406/Holdzyp";
    public const string handsDown = "Music/ChapterFour/406/Hands down";
    public const string marinaWaves = "Music/ChapterFour/408/Marina waves";
    /// <summary>
    /// Sits directly under Music/ with no chapter or section folder, unlike the other tinnitus
    /// constants in this class.
    /// </summary>
    public const string zztinnitus = "Music/tinnitus";
    public const string slideBright = "Music/ChapterFour/408/The slide is bright";
    public const string zzCorrect = "Music/ASE_Foley Bell Brass Handbell Ring 01";
    public const string knifeFell = "Music/ChapterFour/409/The knife fell";
    public const string pickUpKnife = "Music/ChapterFour/409/Pick up the knife";
    public const string handcuffs = "Music/ChapterFour/409/handcuffs";
    public const string shot = "Music/ChapterFour/409/shot";
    /// <summary>
    /// Uses a ChapterThree/event4 folder layout that no other constant in this class shares, so it
    /// cannot be found next to the 3 ChapterThree assets.
    /// </summary>
    public const string zzZcyFell = "Music/ChapterThree/event4/zcyFell";
    public const string gentlyPrick = "Music/ChapterFour/409/Gently prick";
    public const string stabbedHard = "Music/ChapterFour/409/Stabbed hard";
    public const string end1 = "Music/ChapterFour/End1/------------------------------------------";
    /// <summary>
    /// Teardrops1 and Teardrops2 are separate files in the End2 folder, told apart only by their
    /// final digit.
    /// </summary>
    public const string end2Teardrops1 = "Music/ChapterFour/End2/Teardrops1";
    public const string end2Teardrops2 = "Music/ChapterFour/End2/Teardrops2";
    public const string end3 = "Music/ChapterFour/End3/------------------------------------------";
    /// <summary>
    /// foxLie holds this same applaud path, so both identifiers play one file and compare equal.
    /// </summary>
    public const string end3Applaud = "Music/ChapterFour/End3/applaud";
    public const string foxLie = "Music/ChapterFour/End3/applaud";  
    #endregion
    #endregion
}
