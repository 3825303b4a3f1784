using System.IO;

/// <summary>
/// File helpers of the resource update: folders made and removed, small text files of one
/// number, and the MD5 the file lists compare.
/// </summary>
public static class FileUtilEx
{
    /// <summary>
    /// Makes the folder a file is about to be written to.
    /// </summary>
    public static void CheckTargetPath(string filePath)
    {
        string dir = Path.GetDirectoryName(filePath);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }
    }

    public static void DeleteFolder(string path)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
        }
    }

    /// <summary>
    /// False when the file is missing or does not hold a number.
    /// </summary>
    public static bool GetFileInt(string filePath, out int value)
    {
        value = 0;
        return File.Exists(filePath) && int.TryParse(File.ReadAllText(filePath).Trim(), out value);
    }

    public static bool WriteStringToFile(string filePath, string text)
    {
        try
        {
            CheckTargetPath(filePath);
            File.WriteAllText(filePath, text);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }

    /// <summary>
    /// Hex MD5 of the file's bytes.
    /// </summary>
    public static string GetMD5Hash(string filePath)
    {
        return HttpDownLoad.CalcFileMD5(File.ReadAllBytes(filePath));
    }
}
