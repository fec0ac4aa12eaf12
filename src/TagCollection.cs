/*
 * Keeps the PrimaryPlayer tag string as a compile-time constant.
 */
using System;

public static class TagCollection
{
	public const String PrimaryPlayer = "PrimaryPlayer";
}
