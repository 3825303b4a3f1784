using System.Collections.Generic;

/// <summary>
/// The bundles the client update delivered, by bundle name; a sub package among them needs no
/// download. The sub package downloader hands in how to ask whether a bundle is a sub package
/// and where a downloaded one lies once verified. Nothing fills the list yet, so no bundle is
/// found in it.
/// </summary>
public class c_updatelist
{
    public delegate bool PathAndVerify(string abName, out string path);

    public static System.Func<string, bool> HasSubPackageCallBack;
    public static PathAndVerify SubpackagePathAndVerifyCallBack;

    static Dictionary<string, c_updatelist> mInfos = new Dictionary<string, c_updatelist>();

    public static bool TryGetThis(ref c_updatelist info, string abName)
    {
        return mInfos.TryGetValue(abName, out info);
    }
}
