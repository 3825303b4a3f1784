using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Small helpers the whole client uses: bit fields of packed ints, UTC seconds and dates, the
/// documents folder and its files, vectors and "name(a,b)" tokens written in tables.
/// </summary>
public class Utils
{
    public static readonly DateTime dateTime1970 = new DateTime(1970, 1, 1, 0, 0, 0);

    /// <summary>
    /// This machine's offset from UTC in whole hours; server seconds plus TimeZone * 3600 give the
    /// local time of day.
    /// </summary>
    public static int TimeZone
    {
        get { return (int)TimeZoneInfo.Local.BaseUtcOffset.TotalHours; }
    }

    /// <summary>
    /// Takes the lowest bitCount bits off value: returns them and shifts value right past them, so
    /// successive calls read successive fields.
    /// </summary>
    public static int GetLowBit(ref int value, int bitCount)
    {
        int result = value & ((1 << bitCount) - 1);
        value >>= bitCount;
        return result;
    }

    /// <summary>
    /// Seconds since 1970-01-01 UTC of a local time.
    /// </summary>
    public static long DateTimeToUTC(DateTime time)
    {
        return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
    }

    /// <summary>
    /// The local time of UTC seconds since 1970.
    /// </summary>
    public static DateTime UTCToDateTime(long utcSeconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(utcSeconds).ToLocalTime();
    }

    /// <summary>
    /// The folder the client keeps its own files in, ending with '/'.
    /// </summary>
    public static string GetDocumentPath()
    {
        return Application.persistentDataPath + "/";
    }

    /// <summary>
    /// The file's bytes, or null when it does not exist.
    /// </summary>
    public static byte[] ReadFile(string path)
    {
        if (!File.Exists(path)) return null;
        return File.ReadAllBytes(path);
    }

    /// <summary>
    /// Writes data to path, creating its folder first.
    /// </summary>
    public static void WriteFile(string path, byte[] data)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// Text up to its first '\0' (fixed size protocol strings are padded with them), without
    /// surrounding white space.
    /// </summary>
    public static string Trim(string text)
    {
        if (text == null) return null;
        int end = text.IndexOf('\0');
        if (end >= 0) text = text.Substring(0, end);
        return text.Trim();
    }

    /// <summary>
    /// "(x,y,z)" as written in tables; missing or unreadable parts are 0, so "" gives zero.
    /// </summary>
    public static Vector3 VectorParse(string text)
    {
        Vector3 v = Vector3.zero;
        if (string.IsNullOrEmpty(text)) return v;
        string[] parts = text.Trim().TrimStart('(').TrimEnd(')').Split(',');
        for (int i = 0; i < parts.Length && i < 3; i++)
        {
            float f;
            if (float.TryParse(parts[i].Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f))
                v[i] = f;
        }
        return v;
    }

    /// <summary>
    /// Splits "name(a,b,c)" into name and its parameters ("name" alone has none). False when the
    /// token is empty or its parentheses do not close.
    /// </summary>
    public static bool ParseFunctionToken(string token, ref string function, ref List<string> parameters)
    {
        if (string.IsNullOrEmpty(token)) return false;
        token = token.Trim();
        if (parameters == null) parameters = new List<string>();
        parameters.Clear();
        int open = token.IndexOf('(');
        if (open < 0)
        {
            function = token;
            return function.Length > 0;
        }
        int close = token.LastIndexOf(')');
        if (close < open) return false;
        function = token.Substring(0, open).Trim();
        string inner = token.Substring(open + 1, close - open - 1);
        if (inner.Trim().Length > 0)
        {
            foreach (string p in inner.Split(','))
                parameters.Add(p.Trim());
        }
        return function.Length > 0;
    }
}
