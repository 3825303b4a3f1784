/*
 * Turns strings into 64-bit hashes and keeps each result in a static dictionary that nothing here
 * clears.
 */
using System.Collections.Generic;
using UnityEngine;

public class StringToHashPool
{
    static Dictionary<string, ulong> StringToHashDic = new Dictionary<string, ulong>();
    public static ulong GetHash(string rString)
    {
        if (StringToHashDic.ContainsKey(rString))
        {
            return StringToHashDic[rString];
        }
        else
        {
            ulong index = PathToHash(rString);
            StringToHashDic.Add(rString, index);
            return index;
        }
    }

    public static ulong PathToHash(string rStr)
    {
        ulong hash = 0;
        for (int i = 0; i < rStr.Length; i++)
        {
            char ch = char.ToUpperInvariant(rStr[i]);
            if (rStr[i] == '\\')
            {
                ch = '/';
            }
            // Equals hash*131 + ch and wraps on ulong overflow. Case is folded and backslashes
            // become slashes, so "Ab" and "aB" match; "ab" gives 65*131+66 = 8581.
            hash = (hash << 7) + (hash << 1) + hash + ch;
        }
        return hash;
    }

	public static ulong GetCombineHash(string rAssetBundleName, string rAssetName)
    {
        // Joins bundle and asset with a slash so the combined name is hashed like a path.
        string realName = string.Format("{0}/{1}", rAssetBundleName, rAssetName);
        return GetHash(realName);
    }
}
