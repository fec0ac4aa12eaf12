/// <summary>
/// Six emotion values, numbered 0 to 5 in declared order.
/// </summary>
public enum Emotion
{
    Exclamation,
    Question,
    Steal,
    Snicker,
    Chat,
    Mess
}
