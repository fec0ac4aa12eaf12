/// <summary>
/// Dialog ids passed to QA.dialogUI.ShowDialog, and dialog content ids compared with
/// DialogContentInfo.id in the speak callbacks.
/// </summary>
public enum DialogContentID
{
	DeskDialog = 500615,
	FebrifugeBoxDialog = 500530,
	DVDSectionTwoFriend1 = 605331,
	DVDSectionTwoFriend2 = 605332
}
