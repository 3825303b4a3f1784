using System.IO;

/// <summary>
/// File helpers of the sub package download.
/// </summary>
public static class Util
{
    /// <summary>
    /// Hex MD5 of a file, and its length in bytes.
    /// </summary>
    public static string md5file(string filePath, out long length)
    {
        byte[] bytes = File.ReadAllBytes(filePath);
        length = bytes.Length;
        return HttpDownLoad.CalcFileMD5(bytes);
    }
}
