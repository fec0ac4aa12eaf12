/// <summary>
/// Holds string constants of relative paths, grouped as object pools, sprites, notebook, QTE,
/// events, prefabs, movies, music, effects and data. Most values end in a slash, so a name can be
/// appended directly: iconPath + "X" gives "Sprite/Icon/X". Six of them (eventDataPath,
/// npcDataPath, specialSaveDataPath, momControlPath, wyControlPath and sceneeffectPath) have no
/// trailing slash. Appending to any of these joins the text with no separator, so each either names
/// a complete path or needs a slash added first.
/// </summary>
public static class FilePath
{
    //objectpool
    public const string objectPoolPath = "ObjectPool/";
    public const string specialUsePrefabPath = "Prefab/SpecialUsePrefab/";

    //sprite
    public const string iconPath = "Sprite/Icon/";

    public const string backpackSpritePath = "Sprite/BackpackSprite/";

    public const string detailsPageSpritePath = "Sprite/DetailsPageSprite/";

    public const string notebookSpritePath = "Notebook/Sprite/";

    public const string characterImagePath = "Sprite/Character/";

    public const string notebookDataPath = "Notebook/Data/";

    //QTE
    public const string qtePath = "QTE/";

    //EventData
    public const string eventDataPath = "Event/Data";

    public const string showIconItemPath = "ShowIconItem/";

    public const string postProcessPath = "PostProcess/";

    public const string pooyanGameDataPath = "PooyanGame/Data/";

    public const string moviePath = "Movie/";

    public const string commonPath = "Prefab/Common/";

    public const string npcDataPath = "NPC/NPC";
    public const string specialSaveDataPath = "SpecialSave/SpecialSave";
    public const string eventPrefabPath = "Prefab/Event/";

    public const string momControlPath = "Prefab/Event/MomPlayerControl";
    public const string wyControlPath = "Prefab/Event/WangyaoPlayerControl";
    public const string spinePath = "Prefab/Spine/";

    public const string effectPath = "Effect/";

    public const string dubPath = "Music/7 Dub/";

    public const string sceneeffectPath = "SceneEnvironmentEffect/SceneEnvironmentEffect";

    public const string endingMoviePath = "Movie/EndingSong/";
}
