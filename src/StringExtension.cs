using System;
using System.Collections.Generic;

public static class StringExtension
{
    public static string Concat(string str, string value)
    {
        return str + value;
    }

    /// <summary>
    /// Empty entries are dropped, so an empty cell gives an empty list.
    /// </summary>
    public static List<string> SplitToArray(this string str, char separator)
    {
        return string.IsNullOrEmpty(str) ? new List<string>() : new List<string>(str.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries));
    }

    public static string Format(this string format, params object[] args)
    {
        return string.Format(format, args);
    }
}
