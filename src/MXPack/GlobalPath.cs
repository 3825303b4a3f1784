namespace MXPack
{
    /// <summary>
    /// Where downloaded files are kept.
    /// </summary>
    public static class GlobalPath
    {
        /// <summary>
        /// A patch of any version goes to the update folder, where HttpDownLoad.GetABPath looks
        /// for bundles before the shipped ones.
        /// </summary>
        public static string GetPatchSavePath(string versionType, string fileName)
        {
            return UpdateManager.localResPath + "/" + fileName;
        }
    }
}
