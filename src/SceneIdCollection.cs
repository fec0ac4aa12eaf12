/*
 * Scene id strings, one constant per scene, each named s followed by its value, so s001 holds
 * "001" with its leading zeros kept. Comparing against them is an exact string match, so "1" would
 * not equal s001. As const strings, the values are copied into calling code at compile time, so
 * changing one requires rebuilding the code that uses it.
 */
using System;

public static class SceneIdCollection
{
	public const String s001 = "001";
	public const String s002 = "002";
	public const String s005 = "005";
	public const String s006 = "006";
	public const String s101 = "101";
	public const String s102 = "102";
	public const String s103 = "103";
	public const String s104 = "104";
	public const String s105 = "105";
	public const String s106 = "106";
	/// <summary>
	/// A C# identifier can't contain '-', so the name uses '_' while the value keeps the hyphen;
	/// this is the one constant whose name and value differ in that way.
	/// </summary>
	public const String s002_Corridor = "002-Corridor";
	public const String s201 = "201";
	public const String s202 = "202";
	public const String s203 = "203";
	public const String s204 = "204";
	public const String s205 = "205";
	public const String s206 = "206";
	public const String s207 = "207";
	public const String s208 = "208";
	public const String s209 = "209";
	public const String s210 = "210";
	public const String s211 = "211";
	public const String s212 = "212";
	public const String s301 = "301";
	public const String s302 = "302";
	public const String s303 = "303";
	public const String s304 = "304";
	public const String s305 = "305";
	public const String s306 = "306";
	public const String s307 = "307";
	public const String s308 = "308";
	public const String s309 = "309";
	public const String s310 = "310";
	public const String s311 = "311";
	public const String s312 = "312";
	public const String s313 = "313";
	public const String s401 = "401";
	public const String s402 = "402";
	public const String s403 = "403";
	public const String s404 = "404";
	public const String s405 = "405";
	public const String s406 = "406";
	public const String s407 = "407";
	public const String s408 = "408";
	public const String s409 = "409";
	public const String s410 = "410";
	public const String s411 = "411";
	public const String s412 = "412";
	public const String s413 = "413";
}
