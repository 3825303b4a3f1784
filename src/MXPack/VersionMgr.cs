using System.IO;
using UnityEngine;

namespace MXPack
{
    /// <summary>
    /// The version of the resources the client runs on, as the update wrote it, and whether this
    /// is an iOS build, where the login screen offers fewer ways in.
    /// </summary>
    public class VersionMgr : Singleton<VersionMgr>
    {
        /// <summary>
        /// Empty before the first update has written its version file.
        /// </summary>
        public string GetVersion()
        {
            if (string.IsNullOrEmpty(UpdateManager.localVersionPath))
            {
                return string.Empty;
            }
            string path = UpdateManager.localVersionPath + "/" + UpdateManager.VersionFileName;
            return File.Exists(path) ? File.ReadAllText(path).Trim() : string.Empty;
        }

        public bool isFobidIOS()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }
    }
}
