/*
 * Section id integers, each named s followed by its own value, so s200011 equals 200011.
 */
using System;

public static class SectionIdCollection
{
	public const Int32 s200003 = 200003;
	public const Int32 s200001 = 200001;
	public const Int32 s200002 = 200002;
	public const Int32 s200004 = 200004;
	public const Int32 s200005 = 200005;
	public const Int32 s200006 = 200006;
	/// <summary>
	/// The numbering jumps from 200006 to 200011, so no constants exist for 200007 to 200010.
	/// </summary>
	public const Int32 s200011 = 200011;
	public const Int32 s200012 = 200012;
	public const Int32 s200013 = 200013;
	public const Int32 s200014 = 200014;
	public const Int32 s200015 = 200015;
	public const Int32 s200016 = 200016;
	public const Int32 s200017 = 200017;
	public const Int32 s200018 = 200018;
	public const Int32 s200019 = 200019;
}
