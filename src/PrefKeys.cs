/*
 * Keeps one preference key name, FirstIn, as a compile-time string constant.
 */
using System;

public static class PrefKeys
{
	public const String FirstIn = "FirstIn";
}
