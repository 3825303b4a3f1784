/*
 * Runs a resource hot update for a Unity client. It compares an integer version kept in persistent
 * data with one on a resource server, then fetches the server's tab-separated file list and diffs
 * it by md5 against the local list. Changed files are downloaded into a temporary cache, verified,
 * and copied into persistent storage. The local list, level and version files are then rewritten,
 * the cache is cleared, and wrapped UI bundles are extracted. Each stage calls the next directly
 * or through a DownloadHelper callback, and the run pauses at AskIsDonwload until
 * DownloadCurFileList is called. Callers poll m_Step and m_Result for progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public class UpdateManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is null until a component has woken; if several exist, the last one
    /// to wake replaces it.
    /// </summary>
    public static UpdateManager instance { get; private set; }

    /// <summary>
    /// These paths are filled only in Awake. The cache paths live under the temporary cache and
    /// hold downloads until they are verified and copied; the local paths live under persistent
    /// data and are kept between runs.
    /// </summary>
    public static string resCachePath { get; private set; }
    public static string cacheVersionPath { get; private set; }
    public static string localVersionPath { get; private set; }
    public static string localResPath { get; private set; }

    /// <summary>
    /// Used twice: as the server subfolder that resources are fetched from, and as the cache
    /// subfolder they are saved into.
    /// </summary>
    public const string DownloadDataFolder = "StreamingAssets";
    public const string AppVersionFolder = "VersionData";

    /// <summary>
    /// Tab-separated list with a header row and path, md5 and size columns. Copies exist in the
    /// app's streaming data, on the server, in the cache version folder and in the local version
    /// folder.
    /// </summary>
    public const string ResFileListName = "UpdateInfo.txt";
    /// <summary>
    /// Holds a single integer; the local copy is rewritten with the server's value only after
    /// resources have been copied.
    /// </summary>
    public const string VersionFileName = "ResVersion.txt";
    /// <summary>
    /// Holds m_NewPlayerLevel after an update; StartCheckRes reads it back as m_LocalLevel.
    /// </summary>
    public const string LocalResLevelFileName = "LocalResLevel.info";
    public const string ResLevelIndexFileName = "ResLevelIndex.info"; //资源版本等级和大版本对应关系

    /// <summary>
    /// Fallback used by StartCheckRes when it is given a null or empty server address.
    /// </summary>
    public static string ServerURL = "http://203.0.113.10/NS/WebResources/";

    public static bool isUpdateOver = false;

    /// <summary>
    /// Values written to m_Step as the pipeline advances; AskIsDonwload is the one stage that waits
    /// for the caller.
    /// </summary>
    public enum UpdateStep
    {
        NONE,
        CheckVersion,
        GetFileList,
        CompareRes,

        AskIsDonwload,

        DownloadRes,
        CheckRes,
        CopyRes,
        CleanCache,
        UncompressDownLoad,
        Finish,
    }

    /// <summary>
    /// Stored by UpdateFinish at the end of a run; it stays NONE until some run has ended.
    /// </summary>
    public enum UpdateResult
    {
        NONE,
        Success,
        GetVersionFail,
        GetFileListFail,

        DownloadInComplete,
        DownloadFail,
        CopyDataFileFail,
        GenerateVersionFileFail,
        GenerateFileListFail,
        CleanCacheFail,
        LoadRomoteFailListError,
        UncompressDownLoadFail,
    }

    /// <summary>
    /// One row of a file list. ReadVersionFileToDic fills only md5 and size, so entries read from a
    /// list keep the default level of 0.
    /// </summary>
    public class FileInfo
    {
        public int level;
        public int size;
        public string md5;

        public FileInfo()
        {
        }

        public FileInfo(string _md5, int _size, int _level)
        {
            this.md5 = _md5;
            this.size = _size;
            this.level = _level;
        }

        /// <summary>
        /// Copies field by field into this instance, so the object already held in m_LocalFileInfos
        /// is updated in place instead of being replaced.
        /// </summary>
        public void CopyData(FileInfo otherData)
        {
            md5 = otherData.md5;
            size = otherData.size;
            level = otherData.level;
        }
    }

    delegate void DelegateGetResVersion(bool success);
    delegate void DelegateDownFileList(bool success);
    UpdateStep m_Step = UpdateStep.NONE;
    UpdateResult m_Result = UpdateResult.NONE;

    UnityEngine.Object[] m_CacheObjs = null;

    /// <summary>
    /// m_VersionDownload copies the app's file list; m_ResDownload fetches the remote list and then
    /// the resources. StartCheckRes stops both, so a restart does not leave an earlier transfer
    /// running.
    /// </summary>
    DownloadHelper m_VersionDownload = null;
    DownloadHelper m_ResDownload = null;
    /// <summary>
    /// Reused for each request in GetResVersion; every request is awaited before the field is
    /// overwritten.
    /// </summary>
    WWW m_WWW = null;

    string m_AppVersionFileUrl;
    int m_AppVersion;
    string m_LocalVersionFileUrl;
    /// <summary>
    /// Stays at its previous value when the local version file is missing, and at 0 on a first run.
    /// </summary>
    int m_LocalVersion;
    int m_ServerVersion;
    int m_NewVersion;

    /// <summary>
    /// Starts as the parsed local list. OnDownloadRes patches it with verified server entries, and
    /// GenerateLocalFileList writes it back to disk.
    /// </summary>
    Dictionary<string, FileInfo> m_LocalFileInfos = new Dictionary<string, FileInfo>();
    Dictionary<string, FileInfo> m_ServerFileInfos = new Dictionary<string, FileInfo>();

    /// <summary>
    /// Relative paths chosen by the diff. The download, verification, copy and UI extraction stages
    /// all walk this same list.
    /// </summary>
    List<string> m_UpdateFilePaths = new List<string>();
    List<string> m_DownloadFailedFiles = new List<string>();
    List<DownloadHelper.DownloadInfo> m_DownloadInfos = new List<DownloadHelper.DownloadInfo>();
    /// <summary>
    /// m_LocalLevel comes from the level file. m_PlayerLevel caps the level of new files and is
    /// never below m_LocalLevel. m_NewPlayerLevel grows to the highest level among new files and is
    /// what gets saved.
    /// </summary>
    int m_LocalLevel;
    int m_PlayerLevel;
    int m_NewPlayerLevel;
    /// <summary>
    /// Counts only files that actually need fetching, so files already present in the cache with a
    /// correct md5 are left out.
    /// </summary>
    int m_TotalDownloadSize;
    int m_DownloadSize;

    string m_ResServerUrl;
    string m_ResDownloadUrl;
    string m_DownloadSavePath;

    public UpdateStep GetCurStep()
    {
        return m_Step;
    }

    public UpdateResult GetUpdateResult()
    {
        return m_Result;
    }

    /// <summary>
    /// The int total is widened to long for callers.
    /// </summary>
    public long GetTotalDownloadSize()
    {
        return m_TotalDownloadSize;
    }

    public long GetCurDownloadSize()
    {
        // Reports 0 until the first DownloadHelper transfer has been created.
        if (m_ResDownload != null)
        {
            return m_ResDownload.GetCurDownloadSize();
        }
        return 0;
    }

    /// <summary>
    /// Must run before StartCheckRes, since every path the pipeline uses is derived here.
    /// </summary>
    void Awake()
    {
        instance = this;
        resCachePath = Application.temporaryCachePath + "/res";
        cacheVersionPath = resCachePath + "/" + AppVersionFolder;

        localVersionPath = Application.persistentDataPath + "/" + AppVersionFolder;
        localResPath = Application.persistentDataPath + "/ResData";
        m_DownloadSavePath = resCachePath + "/" + DownloadDataFolder;

        isUpdateOver = true;
    }

    /// <summary>
    /// Started by UpdateFinish on success. It loads every asset of the listed bundles; failed
    /// requests are skipped without logging.
    /// </summary>
    IEnumerator startPreloadBundle()
    {
        string[] array = new string[] { "Model/Monster/ModelBundleBase.unity3d" };
        foreach (string curUrl in array)
        {
            WWW www = new WWW(BundleManager.GetBundleLoadUrl(curUrl));
            {
                yield return www;
                if (www.error == null)
                {
                    if (www.assetBundle)
                    {
                        www.assetBundle.LoadAllAssets();
                    }
                }
            }
        }

        yield return null;
    }

    IEnumerator startDownloadUpdateInfo_bak()
    {
        String url = ServerURL + ResFileListName;

        WWW download = null;
        download = new WWW(url);

        yield return download;
        if (download.error != null)
        {
            Debug.LogError(download.error);
            download.Dispose();
            download = null;
        }

        if (download != null && download.bytes != null)
        {
            TabFileEx file = new TabFileEx(download.bytes);

            for (int i = 2; i <= file.GetHeight(); i++)
            {
                String line = file.GetString(i, "path");
                if (line == "preload")
                {
                    break;
                }

                String curUrl = BundleManager.GetStreamingUrl(line);
                WWW www = new WWW(curUrl);
                {
                    yield return www;
                    if (www.error == null)
                    {
                        if (www.assetBundle)
                        {
                            www.assetBundle.LoadAllAssets();
                        }
                    }
                }
            }
        }
        else
        {
            string[] array = new string[] { "Model/Monster/ModelBundleBase.unity3d" };
            foreach (string curUrl in array)
            {
                WWW www = new WWW(BundleManager.GetStreamingUrl(curUrl));
                {
                    yield return www;
                    if (www.error == null)
                    {
                        if (www.assetBundle)
                        {
                            www.assetBundle.LoadAllAssets();
                        }
                    }
                }
            }
        }

        isUpdateOver = true;
    }

    /// <summary>
    /// Entry point of a run. Example: if the level file holds 3 and the caller passes 1,
    /// m_PlayerLevel becomes 3, so new files up to level 3 qualify.
    /// </summary>
    public void StartCheckRes(string resServerUrl,int playerLevel = 0)
    {
        if (string.IsNullOrEmpty(resServerUrl))
        {
            resServerUrl = ServerURL;
        }

        m_NewVersion = -1;
        // Stops transfers from an earlier run before the shared fields are reset and reused.
        if (m_VersionDownload != null)
        {
            m_VersionDownload.Stop();
        }
        if (m_ResDownload != null)
        {
            m_ResDownload.Stop();
        }

        //客户端的最大level
        if (!FileUtilEx.GetFileInt(localVersionPath + "/" + LocalResLevelFileName, out m_LocalLevel))
        {
            // A missing or unparsable level file counts as level 0.
            m_LocalLevel = 0;
        }
        // Seeding with the local level means the saved level can only rise or stay the same.
        m_NewPlayerLevel = m_LocalLevel;
        m_PlayerLevel = playerLevel;
        if (m_PlayerLevel < m_LocalLevel)
        {
            m_PlayerLevel = m_LocalLevel;
        }

        m_ResServerUrl = resServerUrl;
        // Resources are fetched from the server address plus "/StreamingAssets/" plus each file's
        // relative path.
        m_ResDownloadUrl = m_ResServerUrl + "/" + DownloadDataFolder;

        // The step is set before the coroutine starts, so pollers see CheckVersion at once.
        m_Step = UpdateStep.CheckVersion;
        StartCoroutine(GetResVersion(OnCheckVersion));
    }

    /// <summary>
    /// The caller's go-ahead after the AskIsDonwload stage. m_DownloadInfos must already hold the
    /// list built in OnUncompressResFinish, and OnDownloadRes receives the overall result.
    /// </summary>
    public void DownloadCurFileList()
    {
        m_Step = UpdateStep.DownloadRes;
        Debug.Log("have diff files");
        m_ResDownload = DownloadHelper.StartDownload(this, m_DownloadInfos, true, OnDownloadRes);
    }

    /// <summary>
    /// FileMode.Create truncates any existing list. Each row carries the path and md5, and the size
    /// column is left blank. Exceptions propagate to the caller, and the method returns true
    /// whenever it completes.
    /// </summary>
    public bool GenerateResFileList(string path, Dictionary<string, FileInfo> dicFileInfo)
    {
        System.IO.FileStream ofStream = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
        System.IO.StreamWriter outfiles = new System.IO.StreamWriter(ofStream);
        outfiles.Write("path\tmd5\tsize\t\r\n");
        foreach (var kvp in dicFileInfo)
        {
            outfiles.Write(kvp.Key);
            outfiles.Write("\t");
            outfiles.Write(kvp.Value.md5);
            outfiles.Write("\t");
            outfiles.Write("\t");
            outfiles.Write("\r\n");
        }
        outfiles.Close();
        ofStream.Close();

        return true;
    }

    /// <summary>
    /// Builds a URL into the app's bundled streaming data, as opposed to the persistent copies.
    /// </summary>
    public static string GetAppDataUrl(string subFolder, string localName)
    {
        return BundleManager.GetStreamingUrl(subFolder + "/" + localName);
    }

    /// <summary>
    /// Deletes both persistent folders. On the next run OnDownloadRemoteResFileList then seeds the
    /// local list again from the app's copy.
    /// </summary>
    public static void ClearLocalFile()
    {
        FileUtilEx.DeleteFolder(localVersionPath);
        FileUtilEx.DeleteFolder(localResPath);
    }

    /// <summary>
    /// Makes three requests in order: the app's version, the server's version, then the server's
    /// level index. delFun is called exactly once per run.
    /// </summary>
    IEnumerator GetResVersion(DelegateGetResVersion delFun)
    {
        m_LocalVersionFileUrl = localVersionPath + "/" + VersionFileName;
        m_AppVersionFileUrl = GetAppDataUrl(AppVersionFolder, VersionFileName);
        
        // When the local version file is absent, m_LocalVersion keeps whatever value it already
        // held.
        if (System.IO.File.Exists(m_LocalVersionFileUrl))
        {
            if (!FileUtilEx.GetFileInt(m_LocalVersionFileUrl, out m_LocalVersion))
            {
                Debug.LogError("parse version error");
            }
        }

        m_WWW = new WWW(m_AppVersionFileUrl);
        yield return m_WWW;

        // If the app's version cannot be fetched or parsed, m_AppVersion keeps its previous value.
        if (string.IsNullOrEmpty(m_WWW.error))
        {
            if (!int.TryParse(m_WWW.text, out m_AppVersion))
            {
                Debug.LogError("parse app path version error");
            }
        }
        // Example: app version 12 against a local version of 10 means the installed build is newer
        // than the persisted data, so both persistent folders are wiped and rebuilt from the newer
        // data.
        if (m_AppVersion > m_LocalVersion)
        {
            Debug.Log("app version is bigger than local, clean local path");
            FileUtilEx.DeleteFolder(localVersionPath);
            FileUtilEx.DeleteFolder(localResPath);
        }

        // Server URLs go through DownloadHelper.AddTimestampToUrl, while the app-data URL above
        // does not.
        m_WWW = new WWW(DownloadHelper.AddTimestampToUrl(m_ResServerUrl + "/" + VersionFileName));
        yield return m_WWW;
        if (string.IsNullOrEmpty(m_WWW.error))
        {
            // A server version that is not an integer fails the check in the same way a network
            // error does.
            if (!int.TryParse(m_WWW.text, out m_ServerVersion))
            {
                delFun(false);
                yield break;
            }

            Debug.Log("get version form /ResLevelIndex.info");
            // The level index only has to be reachable; its contents are not read here.
            m_WWW = new WWW(DownloadHelper.AddTimestampToUrl(m_ResServerUrl + "/" + ResLevelIndexFileName));
        }
        else
        {
            Debug.LogError(m_WWW.error);
            delFun(false);
            yield break;
        }

        yield return m_WWW;
        if (string.IsNullOrEmpty(m_WWW.error))
        {
            delFun(true);
        }
        else
        {
            Debug.LogError(m_WWW.error);
            delFun(false);
        }
    }

    /// <summary>
    /// Example: local version 10 and remote 11 starts the remote list download into the cache.
    /// Remote 10 or lower ends the run as Success without downloading anything.
    /// </summary>
    void OnCheckVersion(bool success)
    {
        if (success)
        {
            Debug.Log("comparing version");
            Debug.Log(string.Format("version --local:{0} --remote:{1}", m_LocalVersion, m_ServerVersion));
            if (m_ServerVersion > m_LocalVersion)
            {
                Debug.Log("remote version is big than local, begin update");
                m_Step = UpdateStep.GetFileList;
                m_ResDownload = DownloadHelper.StartDownload(this, m_ResServerUrl + "/" + ResFileListName, true, cacheVersionPath + "/" + ResFileListName, OnDownloadRemoteResFileList);
            }
            else
            {
                UpdateFinish(UpdateResult.Success);
            }
        }
        else
        {
            Debug.LogError("check verion fail");
            UpdateFinish(UpdateResult.GetVersionFail);
        }
    }

    /// <summary>
    /// The remote list must be cached before the diff. If persistent data has no local list yet,
    /// the app's bundled list is copied there first.
    /// </summary>
    void OnDownloadRemoteResFileList(bool success)
    {
        if (success)
        {
            m_Step = UpdateStep.CompareRes;
            Debug.Log("load file success: " + cacheVersionPath + "/" + ResFileListName);

            string localUpdatePath = localVersionPath + "/" + ResFileListName;
            Debug.Log(localUpdatePath);
            if (!System.IO.File.Exists(localUpdatePath))
            {
                m_VersionDownload = DownloadHelper.StartDownload(this, GetAppDataUrl(AppVersionFolder, ResFileListName), false, localUpdatePath, OnDownloadLocalResFileList);
                return;
            }
            // The local list already exists, so the method moves straight to the diff.
            OnDownloadLocalResFileList(true);
        }
        else
        {
            UpdateFinish(UpdateResult.GetFileListFail);
        }
    }

    /// <summary>
    /// A failed local copy is only logged, so the diff runs against whatever local list exists. If
    /// there is none, every server file counts as new, subject to its level. The remote list is
    /// required.
    /// </summary>
    void OnDownloadLocalResFileList(bool success)
    {
        //app直接的path就用local的
        if (!success)
        {
            Debug.Log("get local res file list fail");
        }

        string localFilePath = localVersionPath + "/" + ResFileListName;
        string remoteFilePath = cacheVersionPath + "/" + ResFileListName;
        m_LocalFileInfos.Clear();
        m_ServerFileInfos.Clear();
        m_UpdateFilePaths.Clear();
        ReadVersionFileToDic(localFilePath, m_LocalFileInfos);
        if (!ReadVersionFileToDic(remoteFilePath, m_ServerFileInfos))
        {
            UpdateFinish(UpdateResult.LoadRomoteFailListError);
            return;
        }

        StartCoroutine(CheckUncompressRes());
    }

    //检查当前客户端是否需要解压文件
    IEnumerator CheckUncompressRes()
    {
        // A missing Uncompress folder marks a first run. For that run only, each UI/ entry in the
        // local list is loaded from app data and its wrapped bytes are written under Uncompress.
        // Once the folder exists, this whole block is skipped.
        string uncompressPath = localResPath + "/Uncompress";
        if (!System.IO.Directory.Exists(uncompressPath))
        {
            System.IO.Directory.CreateDirectory(uncompressPath);
            foreach (KeyValuePair<string, FileInfo> kvp in m_LocalFileInfos)
            {
                if (kvp.Key.StartsWith("UI/"))
                {
                    string appPath = BundleManager.GetStreamingUrl(kvp.Key);
                    WWW www = new WWW(appPath);
                    yield return www;
                    if (string.IsNullOrEmpty(www.error))
                    {
                        // A null wrapper or a write error throws inside the try block; it is
                        // logged, and the loop goes on to the next file.
                        BundleWrapper wrap = www.assetBundle.mainAsset as BundleWrapper;
                        try
                        {
                            string savePath = uncompressPath + "/" + kvp.Key;

                            FileUtilEx.CheckTargetPath(savePath);

                            FileStream inFile = new FileStream(savePath, FileMode.Create);
                            inFile.Write(wrap.wrapBytes, 0, wrap.wrapBytes.Length);
                            inFile.Close();
                        }
                        catch (Exception ex)
                        {
                            Debug.LogException(ex);
                        }
                        if (www.assetBundle != null)
                        {
                            // Unload(false) frees the bundle but keeps the objects already loaded
                            // from it.
                            www.assetBundle.Unload(false);
                        }
                    }
                }
            }
        }

        // Always reports success, because extraction errors above are only logged.
        OnUncompressResFinish(true);
        yield return null;
    }

    /// <summary>
    /// Diffs the server list against the local list to fill m_UpdateFilePaths, then works out which
    /// of those paths still have to be downloaded.
    /// </summary>
    void OnUncompressResFinish(bool success)
    {
        string uncompressPath = localResPath + "/Uncompress";
        foreach (KeyValuePair<string, FileInfo> kvp in m_ServerFileInfos)
        {
            // Entries whose path resolves outside the download cache or the Uncompress folder, for
            // example "../x", are logged and skipped; they do not fail the update.
            if (!IsPathUnder(m_DownloadSavePath, kvp.Key) || !IsPathUnder(uncompressPath, kvp.Key))
            {
                Debug.LogError("invalid res path in file list: " + kvp.Key);
                continue;
            }

            // A file already known locally is updated only when its md5 string differs.
            if (m_LocalFileInfos.ContainsKey(kvp.Key))
            {
                if (m_LocalFileInfos[kvp.Key].md5 != kvp.Value.md5)
                {
                    m_UpdateFilePaths.Add(kvp.Key);
                }
            }
            else
            {
                // A new file is taken only if its level is at most m_PlayerLevel. Example: with
                // m_PlayerLevel 3 and m_NewPlayerLevel 0, a level-2 file is taken and raises
                // m_NewPlayerLevel to 2.
                if (kvp.Value.level <= m_PlayerLevel)
                {
                    if (kvp.Value.level > m_NewPlayerLevel)
                    {
                        m_NewPlayerLevel = kvp.Value.level;
                    }
                    m_UpdateFilePaths.Add(kvp.Key);
                }
            }
        }

        if (m_UpdateFilePaths.Count > 0)
        {
            m_DownloadInfos.Clear();
            m_TotalDownloadSize = 0;

            foreach (string path in m_UpdateFilePaths)
            {
                string savePath = m_DownloadSavePath + "/" + path;
                // Lets an interrupted run resume. A cached file whose md5 already matches,
                // compared case-insensitively, is neither fetched nor counted in the total. It
                // stays in m_UpdateFilePaths, so it is still verified and copied later.
                if (System.IO.File.Exists(savePath) && FileUtilEx.GetMD5Hash(savePath).ToLower() == m_ServerFileInfos[path].md5.ToLower())
                {
                    continue;
                }

                DownloadHelper.DownloadInfo downInfo = new DownloadHelper.DownloadInfo();
                downInfo.url = m_ResDownloadUrl + "/" + path;
                downInfo.savePath = savePath;
                downInfo.fileSize = m_ServerFileInfos[path].size;
                m_DownloadInfos.Add(downInfo);
                m_TotalDownloadSize += m_ServerFileInfos[path].size;
            }

            // Stops here and waits for the caller to confirm the download.
            if (m_DownloadInfos.Count > 0)
            {
                //询问需要更新的列表
                m_Step = UpdateStep.AskIsDonwload;
                return;
            }
        }

        // Nothing needs downloading, so the verification stage runs directly. With an empty path
        // list it copies nothing and just rewrites the list, level and version files.
        OnDownloadRes(true);
    }

    /// <summary>
    /// Path.GetFullPath resolves ".." segments. The base gets exactly one trailing separator, so a
    /// sibling such as "resX" does not match "res". Empty input returns false, and so does any path
    /// that makes GetFullPath throw.
    /// </summary>
    private static bool IsPathUnder(string baseFolder, string relativePath)
    {
        if (string.IsNullOrEmpty(relativePath))
        {
            return false;
        }
        try
        {
            string basePath = Path.GetFullPath(baseFolder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(baseFolder + "/" + relativePath);
            return fullPath.StartsWith(basePath, StringComparison.Ordinal);
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Returns false only when the file does not exist. Starting at row 2 skips the header line
    /// that GenerateResFileList writes first. If a path appears twice, the later row wins.
    /// </summary>
    bool ReadVersionFileToDic(string versionPath, Dictionary<string, FileInfo> curDic)
    {
        if (!System.IO.File.Exists(versionPath))
        {
            return false;
        }

        System.IO.FileStream stream = new System.IO.FileStream(versionPath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
        System.IO.StreamReader sr = new System.IO.StreamReader(stream);
        string strBuf = sr.ReadToEnd();

        // The text is turned back into bytes with Encoding.Default because TabFileEx is built from
        // bytes.
        byte[] strByte = System.Text.Encoding.Default.GetBytes(strBuf);
        TabFileEx file = new TabFileEx(strByte);

        for (int i = 2; i <= file.GetHeight(); i++)
        {
            String curPath = file.GetString(i, "path");
            FileInfo info = new FileInfo();
            info.md5 = file.GetString(i, "md5");
            info.size = file.GetInteger(i, "size");
            curDic[curPath] = info;
        }

        sr.Close();
        stream.Close();

        return true;
    }

    /// <summary>
    /// Overwrites persistent files with the verified cache copies. The first exception stops with
    /// CopyDataFileFail. Files copied before it stay in place, but the list and version files are
    /// not rewritten.
    /// </summary>
    void CopyResToDataPath()
    {
        try
        {
            Debug.Log("copy res");
            m_Step = UpdateStep.CopyRes;

            foreach(string path in m_UpdateFilePaths)
            {
                string localPath = localResPath + "/" + path;
                FileUtilEx.CheckTargetPath(localPath);
                System.IO.File.Copy(m_DownloadSavePath + "/" + path, localPath, true);
                Debug.LogWarning("copy res: " + path);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("copy res error!" + ex.ToString());
            UpdateFinish(UpdateResult.CopyDataFileFail);
            return;
        }

        GenerateLocalFileList();
    }

    /// <summary>
    /// Writes the patched m_LocalFileInfos as the new local list. It must run after the copy, so
    /// the list never names files that are not yet in persistent storage.
    /// </summary>
    void GenerateLocalFileList()
    {
        try
        {
            Debug.Log("copy filelist");

            if (!GenerateResFileList(localVersionPath + "/" + ResFileListName, m_LocalFileInfos))
            {
                Debug.LogError("generate version file fail!");
                UpdateFinish(UpdateResult.GenerateVersionFileFail);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("generate version file fail!" + ex.ToString());
            UpdateFinish(UpdateResult.GenerateFileListFail);
            return;
        }
        GenerateResLevelFile();
    }

    void GenerateResLevelFile()
    {
        Debug.Log("GenerateResLevelFile :" + localVersionPath + "/" + LocalResLevelFileName);
        // A failed level write is only logged, and the pipeline carries on.
        if (!FileUtilEx.WriteStringToFile(localVersionPath + "/" + LocalResLevelFileName, m_NewPlayerLevel.ToString()))
        {
            Debug.LogError("generate local res level file fail!!!!!");
        }
        CopyVersionFile();
    }

    /// <summary>
    /// The server version is written after the list and level files. A run interrupted earlier
    /// therefore still sees the old version next time and repeats the update.
    /// </summary>
    void CopyVersionFile()
    {
        try
        {
            Debug.Log("copy version file");
            string localPath = localVersionPath + "/" + VersionFileName;
            FileUtilEx.CheckTargetPath(localPath);

            System.IO.FileStream ofStream = new System.IO.FileStream(localPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);

            System.IO.StreamWriter outfiles = new System.IO.StreamWriter(ofStream);
            outfiles.WriteLine(m_ServerVersion.ToString());
            outfiles.Close();
            ofStream.Close();
        }
        catch (Exception ex)
        {
            Debug.LogError("generate version file fail!" + ex.ToString());
            UpdateFinish(UpdateResult.GenerateVersionFileFail);
            return;
        }

        CleanCacheFiles();
    }

    /// <summary>
    /// Deletes the cache only after everything has been persisted. After this point, downloads can
    /// no longer be resumed from the cache.
    /// </summary>
    void CleanCacheFiles()
    {
        Debug.Log("clean cache");
        m_Step = UpdateStep.CleanCache;

        try
        {
            FileUtilEx.DeleteFolder(m_DownloadSavePath);
            FileUtilEx.DeleteFolder(cacheVersionPath);
        }
        catch (Exception ex)
        {
            Debug.LogError("clean cache fail!" + ex.ToString());
            UpdateFinish(UpdateResult.CleanCacheFail);
            return;
        }

        m_Step = UpdateStep.UncompressDownLoad;
        StartCoroutine(UncompressDownloadFile());
    }

    /// <summary>
    /// Reloads each updated UI/ bundle and writes its wrapped bytes under Uncompress. The first
    /// failure ends the run with UncompressDownLoadFail; data persisted earlier is kept.
    /// </summary>
    IEnumerator UncompressDownloadFile()
    {
        string uncompressPath = localResPath + "/Uncompress";
        foreach (string path in m_UpdateFilePaths)
        {
            if (path.StartsWith("UI/"))
            {
                string savePath = uncompressPath + "/" + path;
                string appPath = BundleManager.GetBundleLoadUrl(path);
                WWW www = new WWW(appPath);
                yield return www;

                if (!string.IsNullOrEmpty(www.error) || www.assetBundle == null)
                {
                    Debug.LogError("UncompressDownloadFile failed : " + path);
                    UpdateFinish(UpdateResult.UncompressDownLoadFail);
                    yield break;
                }

                BundleWrapper wrap = www.assetBundle.mainAsset as BundleWrapper;
                try
                {
                    FileUtilEx.CheckTargetPath(savePath);
                    FileStream inFile = new FileStream(savePath, FileMode.Create);
                    inFile.Write(wrap.wrapBytes, 0, wrap.wrapBytes.Length);
                    inFile.Close();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Debug.LogError("UncompressDownloadFile failed : " + path);
                    // Releases the bundle before leaving, because the cleanup after the catch
                    // block is never reached on this path.
                    www.assetBundle.Unload(false);
                    UpdateFinish(UpdateResult.UncompressDownLoadFail);
                    yield break;
                }
                if (www.assetBundle != null)
                {
                    www.assetBundle.Unload(false);
                }
            }
        }
        UpdateFinish(UpdateResult.Success);
        m_Step = UpdateStep.Finish;
        yield return null;
    }

    /// <summary>
    /// Every run ends here. Success also starts bundle preloading and calls
    /// BundleManager.InitDependent; other results leave the files as they are.
    /// </summary>
    void UpdateFinish(UpdateResult result)
    {
        m_Step = UpdateStep.Finish;
        m_Result = result;
        if (result == UpdateResult.Success)
        {
            StartCoroutine(startPreloadBundle());
            BundleManager.InitDependent();
        }
    }

    /// <summary>
    /// Checks every selected path, not only the ones just fetched: each file must exist in the
    /// cache and match the server md5, compared case-insensitively. All files are checked before
    /// any failure is reported as DownloadInComplete, and the cache is kept so a later run can skip
    /// the good files.
    /// </summary>
    void OnDownloadRes(bool success)
    {
        if (success)
        {
            Debug.Log("check res md5");
            m_Step = UpdateStep.CheckRes;
            m_DownloadFailedFiles.Clear();

            foreach (string path in m_UpdateFilePaths)
            {
                string curPath = m_DownloadSavePath + "/" + path;
                if (!System.IO.File.Exists(curPath))
                {
                    Debug.LogError("download file fail " + path);
                    m_DownloadFailedFiles.Add(path);
                    continue;
                }
                string md5 = FileUtilEx.GetMD5Hash(curPath);
                if (!m_ServerFileInfos.ContainsKey(path) || md5.ToLower() != m_ServerFileInfos[path].md5.ToLower())
                {
                    Debug.LogError(string.Format("download file[{0}] md5 error : romote:{1} local :{2}", path, m_ServerFileInfos[path].md5, md5));
                    m_DownloadFailedFiles.Add(path);
                    continue;
                }
                if (m_LocalFileInfos.ContainsKey(path))
                {
                    m_LocalFileInfos[path].CopyData(m_ServerFileInfos[path]);
                }
                else
                {
                    // The new entry shares its FileInfo object with m_ServerFileInfos.
                    m_LocalFileInfos.Add(path, m_ServerFileInfos[path]);
                }
            }

            if (m_DownloadFailedFiles.Count > 0)
            {
                Debug.LogError("check res fail");
                UpdateFinish(UpdateResult.DownloadInComplete);
                return;
            }

            Debug.Log("check res success");
            CopyResToDataPath();
        }
        else
        {
            Debug.LogError("download res  error");
            UpdateFinish(UpdateResult.DownloadFail);
        }
    }
}
