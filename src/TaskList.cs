/// <summary>
/// Task ids added and checked through QA.taskMan, see TaskIdCollection.
/// </summary>
public enum TaskList
{
	SearchedFebrifugeBox = 11200,
	UsePlyerOnElectronicLock = 300533,
	GetLetterFromSafeBox = 300408,
	SendClockEmailToすずの = 300418,
	LeaveWithに奈の = 300430
}
