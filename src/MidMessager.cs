/// <summary>
/// Every key's value is spelled the same as its identifier. Listeners match on the string, so two
/// keys with the same value could not be told apart. Renaming a value also breaks any string that
/// was stored or typed elsewhere under the old spelling.
/// </summary>
public static class MidMsgKey
{
    ///<summary>
    ///抱猪猪全家福
    ///</summary>
	public const string pupuGroupPhoto = "pupuGroupPhoto";
	///<summary>
	///有分支一定带有剧情分支
	///</summary>
    public const string plotBranch = "plotBranch";
	///<summary>
	///五本书
	///</summary>
	public const string fiveBook = "fiveBook";
	///<summary>
    ///绿植
    ///</summary>
    public const string greenPlant = "greenPlant";
	///<summary>
    ///柜子的密码锁轮子
    ///</summary>
    public const string lockCylinder = "lockCylinder";
	///<summary>
    ///拖出来的那个小抽屉
    ///</summary>
    public const string shortDrawer = "shortDrawer";
	///<summary>
    ///日历
    ///</summary>
    public const string calender = "calender";
	///<summary>
    ///遥控器
    ///</summary>
    public const string remoteControl = "remoteControl";
	///<summary>
    ///游戏机
    ///</summary>
    public const string gameConsole = "gameConsole";
	///<summary>
    ///镜子
    ///</summary>
    public const string mirror = "mirror";
	///<summary>
    ///洗手盆
    ///</summary>
    public const string washBasin = "washBasin";
	///<summary>
    ///cur的行程表
    ///</summary>
    public const string schedule = "schedule";
	///<summary>
    ///表盒
    ///</summary>
    public const string watchBox = "watchBox";
	///<summary>
    ///船模
    ///</summary>
    public const string shipModel = "shipModel";
	///<summary>
    ///地球仪
    ///</summary>
    public const string globe = "globe";
	///<summary>
    ///相册
    ///</summary>
    public const string alumniBook = "alumniBook";
	///<summary>
    ///电视
    ///</summary>
    public const string watchTV = "watchTV";
	///<summary>
    ///贺卡序列(玩家必拥有)
    ///</summary>
    public const string greetingCard = "greetingCard";
	///<summary>
    ///录音机
    ///</summary>
    public const string tapeRecorder = "tapeRecorder";
	///<summary>
	///数字面板会调用新的PlayerDance,所以需仅在第一次点击（第一个数字）调
	///</summary>
	public const string clickNum = "clickNum";
	///<summary>
	///点击桌面
	///</summary>
	public const string clickDesk = "clickDesk";
	///<summary>
    ///猪猪的苦瓜序列
    ///</summary>
    public const string bitterGourd = "bitterGourd";
	///<summary>
    ///隐藏的幽灵,后续有动画版由bigGhost接上
    ///</summary>
    public const string hideGhost = "hideGhost";
	///<summary>
    ///地面的纸团
    ///</summary>
    public const string spitball = "spitball";
	///<summary>
    ///餐桌上面明确写了是某一天zjj的出发地，和他当时的电话内容
    ///</summary>
    public const string dinningTableTalk = "dinningTableTalk";
	///<summary>
    ///SJJ柜“卡尔”门牌和第一层名片后的链接是一个门牌
    ///</summary>
    public const string zjjCabinet = "zjjCabinet";
	///<summary>
    ///小橙子卡尔的小牌
    ///</summary>
    public const string zjjPhoto = "zjjPhoto";
	///<summary>
    ///放茶杯的柜子
    ///</summary>
    public const string lightBox = "lightBox";
	///<summary>
    ///电影院录像带
    ///</summary>
    public const string theaterTape = "theaterTape";
	///<summary>
    ///音乐盒
    ///</summary>
    public const string musicBox = "musicBox";
	///<summary>
    ///磁铁盒
    ///</summary>
    public const string magneticBox = "magneticBox";
	///<summary>
    ///电线团
    ///</summary>
    public const string tapeTangle = "tapeTangle";
	///<summary>
    ///小恶魔头门
    ///</summary>
    public const string iconDoor = "iconDoor";
	///<summary>
    ///酥酥家大门磁铁
    ///</summary>
    public const string magneticGate = "magneticGate";
    /// <summary>
    /// These keys have no descriptions. Their meaning comes only from the senders and listeners
    /// that use them, so check those before reusing or renaming one.
    /// </summary>
    public const string piano = "piano";
    public const string npc = "npc";
    public const string projector = "projector";
    public const string mobile = "mobile";
    public const string stampAlbum = "stampAlbum";
    public const string magnetizationDevice = "magnetizationDevice";
    public const string safeBox = "safeBox";
    public const string febrifugeBox = "febrifugeBox";
    public const string electronicLock = "electronicLock";
    public const string stairs = "stairs";
	///<summary>
    ///风扇齿轮
    ///</summary>
    public const string fanGear = "fanGear";
	///<summary>
    ///当嘟嘟在日记本里面打开日期时每打开一个就会发送
    ///</summary>
    public const string nextDay = "nextDay";
	///<summary>
    ///破电话卡
    ///</summary>
    public const string phoneCard = "phoneCard";
	///<summary>
    ///液晶屏
    ///</summary>
    public const string officeScreen = "officeScreen";
	///<summary>
   	///第一层幽灵历在展示前播放“幽灵奶奶”
    ///</summary>
    public const string firstDoole = "firstDoole";
	///<summary>
	///第二层幽灵历、放下电线团后“幽灵戴眼镜”前播放“爷爷幽灵”及纽扣关门动画
	///</summary>
	public const string secondDoole = "secondDoole";
	///<summary>
	///第三层幽灵历在在展示前播放“真幽灵”
	///</summary>
	public const string thirdDoole = "thirdDoole";
	///<summary>
   	///小窗户舷窗
    ///</summary>
    public const string porthole = "porthole";
	///<summary>
   	///小小小女孩手机
    ///</summary>
    public const string marriageMobile = "marriageMobile";
	///<summary>
	///配绿色线后果的红色导线,星星
	///</summary>
	public const string clickRedWrie = "clickRedWrie";
    /// <summary>
    /// Because these are const fields, their values are copied into every calling assembly at
    /// compile time. After changing a value, recompile all code that refers to it.
    /// </summary>
    public const string firstClick = "firstClick";
	///<summary>
	///汤姆游戏中点击储物室门
	///</summary>
	public const string clickBookStoreGame = "clickBookStoreGame";
	///<summary>
	///汤姆游戏中点击办公室
	///</summary>
	public const string clickOfficeGame = "clickOfficeGame";
	///<summary>
	///所有结局
	///</summary>
	public const string end = "end";
}
/// <summary>
/// Any new footstep kind should be appended after Zds so that the existing numbers stay the same.
/// </summary>
public enum MonsterFootstep
{
	/// <summary>
	/// Wy is implicitly 0 and Zds is 1. Unity serializes enum fields as their integer values, so
	/// inserting or reordering entries changes what existing assets and scenes read back.
	/// </summary>
	Wy,
	Zds
}
