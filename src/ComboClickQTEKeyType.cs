/// <summary>
/// Three key states, Normal, Correct and Error, with Normal as the zero default.
/// </summary>
public enum ComboClickQTEKeyType
{
    Normal,
    Correct,
    Error
}
