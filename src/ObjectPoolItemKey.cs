/*
 * Global pool keys; code inside namespace Pooyan resolves the name ObjectPoolItemKey to
 * Pooyan.ObjectPoolItemKey instead of this class.
 */
using System;

public static class ObjectPoolItemKey
{
	public const String moveImage = "MoveImage";
	public const String musicEffect = "MusicEffect";
	public const String lightningSimulator = "LightningSimulator";
}
