/// <summary>
/// Either IMAGE or PREFAB; an unset field of this type reads as IMAGE.
/// </summary>
public enum ChangedImageType
{
    IMAGE,
    PREFAB
}
