/// <summary>
/// Nine feedback kinds; NONE is sixth, so its underlying int value is 5.
/// </summary>
public enum ArticleFeedbackType
{
    TEXT,
    DIALOG,
    PREFAB,
    ITEM,
    CHANGE,
    NONE,
    SCENE,
    TASK_FINISHED,
    DETAIL
}
