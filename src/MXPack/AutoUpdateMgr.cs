namespace MXPack
{
    /// <summary>
    /// Where the update fetches from: the resource server and the folder of the version the
    /// client runs on.
    /// </summary>
    public class AutoUpdateMgr
    {
        public string RemoteUrl
        {
            get { return UpdateManager.ServerURL; }
        }

        public string VersionType
        {
            get { return Singleton<VersionMgr>.Instance.GetVersion(); }
        }

        /// <summary>
        /// The boot waits in UpdateState until UpdateManager has finished.
        /// </summary>
        public bool CheckUpdateOver()
        {
            return UpdateManager.isUpdateOver;
        }

        /// <summary>
        /// The state that follows the update.
        /// </summary>
        public string ChangeState()
        {
            return "LoadCfgState";
        }

        /// <summary>
        /// True when the update ended without bringing the resources up to date: the package
        /// itself must be downloaded anew.
        /// </summary>
        public bool NeedDownLoadNewPacket()
        {
            UpdateManager.UpdateResult result = UpdateManager.instance == null ? UpdateManager.UpdateResult.NONE : UpdateManager.instance.GetUpdateResult();
            return result != UpdateManager.UpdateResult.NONE && result != UpdateManager.UpdateResult.Success;
        }
    }
}
