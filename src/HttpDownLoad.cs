using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Where downloaded files and asset bundles are found: a copy fetched by the update, else the one
/// shipped in streaming assets, and the web server's address for the pictures and texts the
/// screens fetch. A file cached in the document folder counts only when the MD5 kept beside it
/// (file + ".md5") still matches.
/// </summary>
public static class HttpDownLoad
{
    public static string GetABPath(string abName)
    {
        if (!string.IsNullOrEmpty(UpdateManager.localResPath))
        {
            string localPath = UpdateManager.localResPath + "/" + abName;
            if (File.Exists(localPath))
            {
                return localPath;
            }
        }
        return Application.streamingAssetsPath + "/" + abName;
    }

    public static string GetHttpUrl(string fileName)
    {
        return UpdateManager.ServerURL + fileName;
    }

    /// <summary>
    /// Lower-case hex MD5 of the bytes.
    /// </summary>
    public static string CalcFileMD5(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(data);
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            for (int i = 0; i < hash.Length; ++i)
            {
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString();
        }
    }

    public static bool compareMD5(string path)
    {
        string md5Path = path + ".md5";
        if (!File.Exists(path) || !File.Exists(md5Path))
        {
            return false;
        }
        string expected = File.ReadAllText(md5Path).Trim().ToLower();
        return expected == CalcFileMD5(File.ReadAllBytes(path));
    }
}
