/*
 * Reference resolution of 1920 by 1080; 1920 / 1080 ≈ 1.78, which is 16:9.
 */
using System;

public static class ScreenBaseSize
{
	public const Single width = 1920f;
	public const Single height = 1080f;
}
