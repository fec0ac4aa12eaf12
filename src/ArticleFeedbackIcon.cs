/// <summary>
/// Cursor icons, in the order of CommonDataManager's cursor sprite lists; default_ is read by its
/// value directly.
/// </summary>
public enum ArticleFeedbackIcon
{
	default_ = 0
}
