/*
 * Tool id integers, each named with a prefix from c1 to c4, an underscore and then its own value,
 * so c1_1200042 equals 1200042. The prefix groups the ids but does not change their values. The
 * values are compile-time constants copied into calling code, so changing one requires rebuilding
 * the code that uses it.
 */
using System;

public static class ToolIdCollection
{
	public const Int32 c1_1200042 = 1200042;
	public const Int32 c1_1200044 = 1200044;
	public const Int32 c1_1200045 = 1200045;
	public const Int32 c1_1200047 = 1200047;
	public const Int32 c1_1200009 = 1200009;
	public const Int32 c1_1200010 = 1200010;
	public const Int32 c1_1200032 = 1200032;
	public const Int32 c1_1200048 = 1200048;
	public const Int32 c1_1200013 = 1200013;
	public const Int32 c1_1200049 = 1200049;
	public const Int32 c1_1200007 = 1200007;
	public const Int32 c1_1200050 = 1200050;
	public const Int32 c1_1200051 = 1200051;
	public const Int32 c1_1200052 = 1200052;
	public const Int32 c1_1200056 = 1200056;
	public const Int32 c1_1200038 = 1200038;
	public const Int32 c1_1200012 = 1200012;
	public const Int32 c1_1200020 = 1200020;
	public const Int32 c1_1200021 = 1200021;
	public const Int32 c1_1200055 = 1200055;
	/// <summary>
	/// Ids within a group are not in numeric order, and the order of declaration has no effect on
	/// their values.
	/// </summary>
	public const Int32 c1_1200102 = 1200102;
	public const Int32 c1_1200108 = 1200108;
	public const Int32 c2_1200077 = 1200077;
	public const Int32 c2_1200063 = 1200063;
	public const Int32 c2_1200061 = 1200061;
	public const Int32 c2_1200072 = 1200072;
	public const Int32 c2_1200078 = 1200078;
	public const Int32 c2_1200064 = 1200064;
	public const Int32 c2_1200067 = 1200067;
	public const Int32 c2_1200068 = 1200068;
	public const Int32 c2_1200062 = 1200062;
	public const Int32 c2_1200070 = 1200070;
	public const Int32 c2_1200074 = 1200074;
	public const Int32 c2_1200107 = 1200107;
	public const Int32 c3_1200079 = 1200079;
	public const Int32 c3_1200086 = 1200086;
	public const Int32 c3_1200097 = 1200097;
	public const Int32 c3_1200088 = 1200088;
	public const Int32 c3_1200094 = 1200094;
	public const Int32 c3_1200085 = 1200085;
	public const Int32 c3_1200090 = 1200090;
	public const Int32 c3_1200080 = 1200080;
	public const Int32 c3_1200081 = 1200081;
	public const Int32 c3_1200083 = 1200083;
	public const Int32 c3_1200089 = 1200089;
	public const Int32 c3_1200091 = 1200091;
	public const Int32 c3_1200100 = 1200100;
	public const Int32 c3_1200093 = 1200093;
	public const Int32 c3_1200092 = 1200092;
	public const Int32 c3_1200101 = 1200101;
	public const Int32 c3_1200087 = 1200087;
	public const Int32 c3_1200095 = 1200095;
	public const Int32 c3_1200105 = 1200105;
	public const Int32 c3_1200099 = 1200099;
	/// <summary>
	/// c4_1200079 repeats the value of c3_1200079, and c4_1200099 repeats the value of c3_1200099.
	/// Equal values can't both be case labels in one switch, and an id that matches one of a pair
	/// also matches the other.
	/// </summary>
	public const Int32 c4_1200079 = 1200079;
	public const Int32 c4_1200082 = 1200082;
	public const Int32 c4_1200098 = 1200098;
	public const Int32 c4_1200099 = 1200099;
}
