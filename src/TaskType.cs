using System;

/// <summary>
/// Values of the task table's type column (PelmeVio.DataClass.Task.type).
/// </summary>
public static class TaskType
{
	public const Int32 Main = 1;
}
