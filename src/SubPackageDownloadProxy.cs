/*
 * Downloads level-gated sub-packages in the background. A remote table of names, MD5s, sizes and
 * required levels is fetched and parsed, and on each player level-up every unverified package at
 * or below the player's level is queued. One worker thread takes entries from a shared linked
 * list, streams each file to disk in throttled chunks, checks its MD5, and retries or parks
 * failures. On the main thread, FixedUpdate logs queued errors, finishes completed downloads and
 * requeues parked ones. Grouped packages are archives that get unpacked into separate files and
 * then deleted, with a PlayerPrefs flag recording the result.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Net;
using System.IO;
using MXPack;

public class SubPackageDownloadProxy : MonoBehaviour
{
    /// <summary>
    /// States returned by the per-iteration step: None when idle, Succ after a chunk is written,
    /// ConnectSucc after a connection opens, Over after a verified file, Failed for a retryable
    /// error, Abort when retries are used up.
    /// </summary>
    public enum eDownloadState
    {
        None,
        Succ,
        Failed,
        Over,
        ConnectSucc,
        Abort,
    }

    /// <summary>
    /// One queued download, passed between the worker thread and the main thread through the queues
    /// below.
    /// </summary>
    private class DownloadInfo
    {
        public string Url;
        public string FilePath;
        public SubPackage Package;

        /// <summary>
        /// Invoked on the main thread by DownloadOver with DownloadCallBackVal, and only when the
        /// download succeeds.
        /// </summary>
        public System.Action<object[]> DownloadCallBack;
        public object[] DownloadCallBackVal;
        /// <summary>
        /// Time.realtimeSinceStartup value, copied from mCurRunTime, at which the entry was parked
        /// after running out of retries; FixedUpdate requeues it 10 seconds later.
        /// </summary>
        public float LastDownloadFialedTime;
    }

    /// <summary>
    /// One row of the remote sub-package table.
    /// </summary>
    private class SubPackage
    {
        public string AbName;
        public string MD5;
        public int Size;
        /// <summary>
        /// Player level at which the package becomes needed; mPackageList is sorted ascending on
        /// this.
        /// </summary>
        public int NeedLvl;
        /// <summary>
        /// Set once the local file's MD5 matched, a grouped archive was unpacked, or c_updatelist
        /// already lists the name.
        /// </summary>
        public bool HasVerification;

		/// <summary>
		/// Greater than zero marks an archive that is unpacked into separate files after download;
		/// zero means a single file kept as is.
		/// </summary>
		public int Group;
    }

    /// <summary>
    /// Retry budget per entry: the counter starts at 2 and is decremented before each retry, so a
    /// file gets three connection attempts (2, 1, 0) before -1 triggers Abort.
    /// </summary>
    private const int MaxRetryCount = 2;
    /// <summary>
    /// Upper bound of one read chunk, and also the size of the read buffer.
    /// </summary>
    private const int MaxUnitPackLenth = 100 * 1024;
    /// <summary>
    /// Lower bound of one read chunk.
    /// </summary>
    private const int MinUnitPackLenth = 1024;
    /// <summary>
    /// Both the number of 20 ms worker iterations targeted per second and the number of slots in
    /// the speed ring buffer.
    /// </summary>
    private const int PackCountPerSec = 50;
    /// <summary>
    /// Speed limit in bytes per second used on mobile data (307200 = 300 * 1024).
    /// </summary>
    public static int gMobileSpeed = 307200;


    /// <summary>
    /// Worker loop flag; Close clears it, and the thread then releases its buffers and empties the
    /// queues.
    /// </summary>
    private bool mIsThreadRun = true;
    /// <summary>
    /// Measured milliseconds for the last full pass over the 50-slot speed buffer, used by
    /// DownLoadSpeed.
    /// </summary>
    private long mCycleTime = 1000;
    /// <summary>
    /// Worker thread errors are queued here and logged one per FixedUpdate on the main thread.
    /// </summary>
    private Queue<object> mErrorQueue = new Queue<object>();
    private Queue<DownloadInfo> mDownloadedQueue = new Queue<DownloadInfo>();
    /// <summary>
    /// Entries that ran out of retries, waiting 10 seconds before going back onto mDownloadList.
    /// </summary>
    private LinkedList<DownloadInfo> mDownloadFailedQueue = new LinkedList<DownloadInfo>();
    /// <summary>
    /// Pending downloads. The worker takes from the front, so explicit requests are added first and
    /// level-up downloads last.
    /// </summary>
    private LinkedList<DownloadInfo> mDownloadList = new LinkedList<DownloadInfo>();
    /// <summary>
    /// Holds every download from queuing until DownloadOver, keyed by bundle name, so a name is
    /// never queued twice.
    /// </summary>
    private Dictionary<string, DownloadInfo> mDownLoadDic = new Dictionary<string, DownloadInfo>();
    /// <summary>
    /// Table rows by name; mPackageList holds the same rows sorted by NeedLvl.
    /// </summary>
    private Dictionary<string, SubPackage> mPackageInfos = new Dictionary<string, SubPackage>();
    private List<SubPackage> mPackageList = new List<SubPackage>();
    #region 下载相关

    private static SubPackageDownloadProxy _Instance;
    /// <summary>
    /// Created lazily as a component on GameInit's GameObject the first time it is requested.
    /// </summary>
    public static SubPackageDownloadProxy Instance
    {
        get
        {
            if (!_Instance)
            {
                _Instance = GameInit.instance.gameObject.AddComponent<SubPackageDownloadProxy>();
            }
            return _Instance;
        }
    }
	
	/// <summary>
	/// Bytes per second; zero means the default limit chosen in SetDownloadSpeed.
	/// </summary>
	public int mDownloadSpeedLimit;
    /// <summary>
    /// Ring buffer of bytes read in each of the last 50 worker iterations, indexed by
    /// mDownloadFrameIndex.
    /// </summary>
    private int[] mDownloadSize;
    private int mDownloadFrameIndex = 0;
    private HttpWebResponse mDownloadResponse = null;
    private Stream mDownloadStream = null;
    private FileStream mFileWriteStream = null;
    private DownloadInfo mCurDownloadInfo = null;
    private byte[] mDownloadBytesArr = null;
    private int mFailRetryCount;
    /// <summary>
    /// Bytes requested per read, derived from the limit in SetDownloadSpeed.
    /// </summary>
    private int mUnitSpeed;
    /// <summary>
    /// Incremented per request and appended as a rand query value, so each request URL differs.
    /// </summary>
    private long mRandomVal = 0;
    private long mCurFileDownloadBytes = 0;
    private long mTotalDownloadBytes = 0;
    /// <summary>
    /// Sum of the sizes of every package queued since start; it is not reduced when downloads
    /// finish.
    /// </summary>
    private long mNeedDownloadBytes = 0;
    private int mDownloadCount = 0;
    private float mCurRunTime;

    /// <summary>
    /// Scales the bytes in the ring buffer to a per-second figure. For example, 5000 bytes over a
    /// measured cycle of 1000 ms gives 5000 / 1000 * 1000 = 5000 bytes per second. A cycle of zero
    /// or less is treated as 1000 ms.
    /// </summary>
    public long DownLoadSpeed
    {
        get
        {
            long speed = 0;
            if (mDownloadSize != null)
            {
                for (int i = 0; i < mDownloadSize.Length; i++)
                {
                    speed += mDownloadSize[i];
                }
            }
            mCycleTime = mCycleTime <= 0 ? 1000 : mCycleTime;
            speed = speed / mCycleTime * 1000;
            return speed;
        }
    }

    public long NeedDownloadBytes
    {
        get
        {
            return mNeedDownloadBytes;
        }
    }

    public long TotalDownloadBytes
    {
        get
        {
            // Bytes of completed files plus the bytes of the file currently in progress.
            return mTotalDownloadBytes + mCurFileDownloadBytes;
        }
    }

    public static bool IsDownloading
    {
        get
        {
            // True while any download is queued, running, parked or waiting for DownloadOver;
            // false before the instance exists.
            return _Instance && _Instance.mDownLoadDic.Count > 0;
        }
    }

    /// <summary>
    /// Returns true only if at least one package has NeedLvl in the inclusive range
    /// startLvl..endLvl and every such package is verified. It relies on level order to stop at the
    /// first level above endLvl. Example: levels 5, 10 and 15 verified true, false, true: range
    /// 1..10 stops at 10 with false, range 11..20 returns true from 15, and range 16..20 returns
    /// false.
    /// </summary>
    public bool HasDownLoaded(int startLvl, int endLvl)
    {
        if (mPackageList.Count > 0)
        {
            bool hasDownloaded = false;
            for (int i = 0; i < mPackageList.Count; ++i)
            {
                if (mPackageList[i].NeedLvl >= startLvl)
                {
                    if (mPackageList[i].NeedLvl > endLvl)
                    {
                        break;
                    }
                    hasDownloaded = mPackageList[i].HasVerification;
                    if (!hasDownloaded)
                    {
                        break;
                    }
                }
            }
            return hasDownloaded;
        }
        return false;
    }
    #endregion

    #region Base
    void Awake()
    {
        // Each level-up rescans the table for newly needed packages.
        Messenger.AddListener("Key_PlayerLevelUp", PlayerLvlUp);
        // On a carrier data network the limit becomes gMobileSpeed; otherwise it stays zero, which
        // SetDownloadSpeed turns into the default.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            mDownloadSpeedLimit = gMobileSpeed;
        }
    }

    void Start()
    {
    }

    void OnDestroy()
    {
        // Stops the worker loop; the thread finishes its current iteration before clearing its
        // state.
        Close();
        Messenger.RemoveListener("Key_PlayerLevelUp", PlayerLvlUp);
    }

    void FixedUpdate()
    {
        // Time is read here on the main thread; the worker reads this cached copy when it parks an
        // entry.
        mCurRunTime = Time.realtimeSinceStartup;

        // Only one error is logged per fixed step.
        if (mErrorQueue.Count > 0)
        {
            Debug.LogError(mErrorQueue.Dequeue());
        }

        // At most one completed download is finished per fixed step; the dequeue is locked against
        // the worker enqueuing.
        DownloadInfo doneInfo = null;
        lock (mDownloadedQueue)
        {
            if (mDownloadedQueue.Count > 0)
            {
                doneInfo = mDownloadedQueue.Dequeue();
            }
        }
        if (doneInfo != null)
        {
            DownloadOver(doneInfo, true);
        }

        if (mDownloadFailedQueue.Count > 0)
        {
            lock (mDownloadFailedQueue)
            {
                // temp keeps the next node before the current one may be removed.
                LinkedListNode<DownloadInfo> node = mDownloadFailedQueue.First, temp;
                while (node != null)
                {
                    temp = node.Next;
                    // Entries parked for more than 10 seconds go to the end of the download list,
                    // where the worker picks them up with a fresh retry budget.
                    if (mCurRunTime - node.Value.LastDownloadFialedTime > 10)
                    {
                        mDownloadFailedQueue.Remove(node);
                        lock (mDownloadList)
                        {
                            mDownloadList.AddLast(node.Value);
                        }
                    }
                    node = temp;
                }
            }
        }
    }

    public void PlayerLvlUp()
    {
        StartCoroutine(CollectNeedDownLoadFile());
    }

    /// <summary>
    /// Walks the level-sorted table and queues every unverified, not yet queued package whose
    /// NeedLvl is at or below the player's level, stopping at the first package above it.
    /// </summary>
    IEnumerator CollectNeedDownLoadFile()
    {
        int level = Player.me.GetLevel();

        // Existing local files are hashed to check them; after about 10 MB of hashed data the
        // coroutine waits a frame, which spreads the hashing over frames.
        long downloadBytesOneFrame = 10 * 1024 * 1024;

        long downloadBytes = 0;

        SubPackage package;

        for (int i = 0; i < mPackageList.Count; ++i)
        {
            package = mPackageList[i];
            if (package.NeedLvl > level)
            {
                yield break;
            }
            if (package.HasVerification || mDownLoadDic.ContainsKey(package.AbName))
            {
                continue;
            }
			
					c_updatelist updateList = null;
					// A name found in c_updatelist is marked verified without checking or
					// downloading any file.
					if(c_updatelist.TryGetThis(ref updateList, package.AbName))
					{
						package.HasVerification = true;	
						continue;
					}

            long length = 0;

            // length receives the size of any local file that was hashed, and stays 0 when nothing
            // was hashed.
            if (!IsSubPackageDownloaded(package, out length))
            {
                // Queued at the back, behind explicit requests.
                DownloadFile(package);
            }

            downloadBytes += length;

            if (downloadBytes >= downloadBytesOneFrame)
            {
                downloadBytes = 0;
                yield return null;
            }
        }
    }
    #endregion

    #region 外部接口
    /// <summary>
    /// Requests a package by bundle name, ahead of all queued work; unknown names are ignored. If
    /// the package is already tracked, it is moved to the front when still waiting, the callback is
    /// attached only if none was set, and an error naming the bundle is logged.
    /// </summary>
    public void DownloadFile(string abName, System.Action<object[]> callback, params object[] callbackVal)
    {
        SubPackage package = GetSubPackage(abName);
        if (package != null)
        {
            DownloadInfo info;
            mDownLoadDic.TryGetValue(package.AbName, out info);
            if (info == null)
            {
                info = new DownloadInfo()
                {
                    Url = GetDownloadUrl(package.AbName),
                    FilePath = GetFileSavePath(package.AbName),
                    Package = package,
                    DownloadCallBack = callback,
                    DownloadCallBackVal = callbackVal,
                };
                mDownloadCount++;
                // Registered before StartDownload so IsDownloading and the duplicate check see it
                // at once.
                mDownLoadDic[package.AbName] = info;
                lock (mDownloadList)
                {
                    // AddFirst gives explicit requests priority over level-up downloads, which go
                    // to the back.
                    mDownloadList.AddFirst(info);
                }
                StartDownload();
                mNeedDownloadBytes += package.Size;
            }
            else
            {
                lock (mDownloadList)
                {
                    // Node is null when the entry is being downloaded, is parked, or has finished,
                    // and then it stays where it is.
                    LinkedListNode<DownloadInfo> node = mDownloadList.Find(info);
                    if (node != null)
                    {
                        mDownloadList.Remove(node);
                        mDownloadList.AddFirst(info);
                    }
                }
                if (info.DownloadCallBack == null)
                {
                    info.DownloadCallBack = callback;
                    info.DownloadCallBackVal = callbackVal;
                }
                Debug.LogErrorFormat("{0} has not preload", abName);
            }
        }
    }
    #endregion


    #region 下载
    /// <summary>
    /// Queues a package at the back with no callback; packages already tracked are left alone.
    /// </summary>
    private void DownloadFile(SubPackage subPackage)
    {
        if (subPackage != null)
        {
            DownloadInfo info;
            mDownLoadDic.TryGetValue(subPackage.AbName, out info);
            if (info == null)
            {
                info = new DownloadInfo()
                {
                    Url = GetDownloadUrl(subPackage.AbName),
                    FilePath = GetFileSavePath(subPackage.AbName),
                    Package = subPackage,
                    DownloadCallBack = null,
                    DownloadCallBackVal = null,
                };
                mDownloadCount++;
                mDownLoadDic[subPackage.AbName] = info;
                lock (mDownloadList)
                {
                    mDownloadList.AddLast(info);
                }
                StartDownload();
                mNeedDownloadBytes += subPackage.Size;
            }
        }
    }

    /// <summary>
    /// Sets the limit and derives the chunk read per worker iteration as limit / 50, clamped to
    /// 1024..102400 bytes. Examples: 307200 gives 6144, and 50 reads of 6144 per second make
    /// 307200; 0 becomes 5,120,000, which gives exactly 102400; 10000 gives 200, which is raised to
    /// 1024.
    /// </summary>
    public void SetDownloadSpeed(int speed)
    {
        if (speed == 0)
        {
            speed = 1024 * 5000;
        }
        mDownloadSpeedLimit = speed;
        mUnitSpeed = mDownloadSpeedLimit / PackCountPerSec;
        mUnitSpeed = Mathf.Max(mUnitSpeed, MinUnitPackLenth);
        mUnitSpeed = Mathf.Min(mUnitSpeed, MaxUnitPackLenth);
    }

    /// <summary>
    /// Broadcasts the begin message when the list holds exactly one entry, then starts the worker
    /// thread if none exists. The thread keeps looping while idle, so later calls only add to the
    /// list.
    /// </summary>
    private void StartDownload()
    {
        if (mDownloadList.Count == 1)
        {
            Messenger.Broadcast("Key_SubPackageDownloadBegin");
        }
        if (mDownloadList.Count > 0 && mCurThread == null)
        {
            // Seeds the rand query counter from the clock.
            mRandomVal = DateTime.Now.Ticks;
            mCurThread = new Thread(ThreadRun);
            mCurThread.Start();
            mCurThread.IsBackground = true;
        }
    }

    private Thread mCurThread;
    /// <summary>
    /// Worker loop: each iteration performs one read or connection step, then sleeps for the rest
    /// of a 20 ms slot, giving about 50 iterations per second to match the chunk size. It runs
    /// until Close clears mIsThreadRun, then releases its buffers and empties the queues.
    /// </summary>
    private void ThreadRun()
    {
        mIsThreadRun = true;
        mDownloadBytesArr = new byte[MaxUnitPackLenth];
        mDownloadSize = new int[PackCountPerSec];
        mDownloadFrameIndex = 0;
        ClearDownloadData();
        mCurDownloadInfo = null;
        // Recomputes the chunk size from the limit chosen in Awake or set since.
        SetDownloadSpeed(mDownloadSpeedLimit);
        long sleepMs = 20;

        System.Diagnostics.Stopwatch stopWatch = new System.Diagnostics.Stopwatch();
        mCycleTime = 1000;
        System.Diagnostics.Stopwatch sp = new System.Diagnostics.Stopwatch();
        while (mIsThreadRun)
        {
            // Each time the ring index wraps to 0, the time taken by the last 50 iterations
            // becomes mCycleTime.
            if (mDownloadFrameIndex == 0)
            {
                if (stopWatch.IsRunning)
                {
                    stopWatch.Stop();
                    mCycleTime = stopWatch.ElapsedMilliseconds;
                    stopWatch.Reset();
                }
                stopWatch.Start();
            }
            sp.Start();
            eDownloadState state = DownloadFile();

            switch (state)
            {
                // Failed keeps mCurDownloadInfo, so the next iteration reconnects the same entry
                // and uses up one retry.
                case eDownloadState.Failed:
                    ClearDownloadData();
                    break;
                // The finished entry goes to the main thread for DownloadOver. mCurDownloadInfo is
                // cleared under the same lock that GetSubpackagePathAndVerify takes when reading
                // it.
                case eDownloadState.Over:
                    lock (mDownloadedQueue)
                        mDownloadedQueue.Enqueue(mCurDownloadInfo);
                    mTotalDownloadBytes += mCurFileDownloadBytes;
                    lock (mDownloadList)
                        mCurDownloadInfo = null;
                    ClearDownloadData();
                    break;
                // Retries are exhausted: the entry is stamped and parked once, for FixedUpdate to
                // requeue after 10 seconds.
                case eDownloadState.Abort:
                    lock (mDownloadFailedQueue)
                    {
                        mCurDownloadInfo.LastDownloadFialedTime = mCurRunTime;
                        LinkedListNode<DownloadInfo> node = mDownloadFailedQueue.Find(mCurDownloadInfo);
                        if (node == null)
                        {
                            mDownloadFailedQueue.AddLast(mCurDownloadInfo);
                        }
                    }
                    lock (mDownloadList)
                        mCurDownloadInfo = null;
                    ClearDownloadData();
                    break;
            }
            sp.Stop();
            // Sleeps for the rest of the 20 ms slot; an iteration that took longer does not sleep.
            int deltaTime = (int)(sleepMs - sp.ElapsedMilliseconds);
            if (deltaTime > 0)
            {
                Thread.Sleep(deltaTime);
            }
            sp.Reset();
        }
        mCurThread = null;
        mDownloadBytesArr = null;
        mDownloadSize = null;
        ClearDownloadData();
        ClearDownloadQueue();
    }

    /// <summary>
    /// One step of the state machine. With an open response it reads one chunk of up to mUnitSpeed
    /// bytes, and a read of 0 bytes ends the file and triggers the MD5 check. With no response it
    /// takes the next entry or retries the current one, opening the request and creating the target
    /// file. The bytes read, or 0, are recorded in the ring buffer on every call.
    /// </summary>
    private eDownloadState DownloadFile()
    {
        eDownloadState state = eDownloadState.None;
        int bytesLength = 0;

        if (mDownloadResponse != null)
        {
            try
            {
                bytesLength = mDownloadStream.Read(mDownloadBytesArr, 0, mUnitSpeed);

                if (bytesLength > 0)
                {
                    mFileWriteStream.Write(mDownloadBytesArr, 0, bytesLength);
                    state = eDownloadState.Succ;
                }
                else
                {
                    mFileWriteStream.Close();
                    // A null or empty expected MD5 counts as a match.
                    state = IsSameFile(mCurDownloadInfo.FilePath, mCurDownloadInfo.Package == null ? null : mCurDownloadInfo.Package.MD5) ? eDownloadState.Over : eDownloadState.Failed;
                }
            }
            catch (Exception e)
            {
                mErrorQueue.Enqueue(string.Format("{0}\n{1}", e.ToString(), mCurDownloadInfo.Url));
                bytesLength = 0;
                state = eDownloadState.Failed;
            }
            mCurFileDownloadBytes += bytesLength;
        }
        else if (mDownloadList.Count > 0 || mCurDownloadInfo != null)
        {
            // A fresh entry gets the full retry budget; an entry still set here failed its
            // previous attempt and loses one.
            if (mCurDownloadInfo == null)
            {
                lock (mDownloadList)
                {
                    mCurDownloadInfo = mDownloadList.First.Value;
                    mDownloadList.RemoveFirst();
                }
                mFailRetryCount = MaxRetryCount;
            }
            else
            {
                mFailRetryCount--;
            }
            // Counter values 2, 1 and 0 connect; -1 returns Abort.
            if (mFailRetryCount >= 0)
            {
                try
                {
                    // Installs the validation callback process-wide before each request.
                    ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(MyRemoteCertificateValidationCallback);
                    HttpWebRequest request = WebRequest.Create(string.Format("{0}?rand={1}", mCurDownloadInfo.Url, mRandomVal++)) as HttpWebRequest;
                    mDownloadResponse = request.GetResponse() as HttpWebResponse;

                    mDownloadStream = mDownloadResponse.GetResponseStream();
                    string dir = Path.GetDirectoryName(mCurDownloadInfo.FilePath);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    // FileMode.Create truncates any earlier partial file, so every attempt starts
                    // from byte 0.
                    mFileWriteStream = new FileStream(mCurDownloadInfo.FilePath, FileMode.Create);
                    state = eDownloadState.ConnectSucc;
                }
                catch (Exception e)
                {
                    mErrorQueue.Enqueue(string.Format("{0}\n{1}", e.ToString(), mCurDownloadInfo.Url));
                    state = eDownloadState.Failed;
                }
            }
            else
            {
                state = eDownloadState.Abort;
            }
        }
        // The index wraps after 50 slots, overwriting the oldest entry.
        mDownloadSize[mDownloadFrameIndex++] = bytesLength;
        if (mDownloadFrameIndex >= PackCountPerSec)
        {
            mDownloadFrameIndex = 0;
        }
        return state;
    }

    /// <summary>
    /// Accepts a server certificate only when there are no SSL policy errors.
    /// </summary>
    private bool MyRemoteCertificateValidationCallback(System.Object sender,
    System.Security.Cryptography.X509Certificates.X509Certificate certificate,
    System.Security.Cryptography.X509Certificates.X509Chain chain,
    System.Net.Security.SslPolicyErrors sslPolicyErrors)
    {
        return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
    }

    /// <summary>
    /// Compares the file's MD5 with the expected value. A null or empty expected value counts as a
    /// match, and a mismatch also queues an error message.
    /// </summary>
    private bool IsSameFile(string filePath, string targetMd5)
    {
        if (!string.IsNullOrEmpty(targetMd5))
        {
            long l = 0;
            string md5 = Util.md5file(filePath, out l);
            bool suc = md5.Equals(targetMd5);
            if (!suc)
            {
                mErrorQueue.Enqueue(string.Format("The md5 for {0} is not equal", filePath));
            }
            return suc;
        }
        return true;
    }

    /// <summary>
    /// Runs on the main thread for each finished download. It decrements the count and broadcasts
    /// the over message at zero, records the verification result, stops tracking the name, unpacks
    /// grouped archives and invokes the callback on success.
    /// </summary>
    private void DownloadOver(DownloadInfo info, bool succ)
    {
        if (--mDownloadCount == 0)
        {
            Messenger.Broadcast("Key_SubPackageDownloadOver");
        }
        if (info.Package != null)
        {
            info.Package.HasVerification = succ;
            mDownLoadDic.Remove(info.Package.AbName);
            if (succ)
            {
                UnPack(info.Package);
            }
        }
        if (succ && info.DownloadCallBack != null)
        {
            info.DownloadCallBack(info.DownloadCallBackVal);
        }
    }

    /// <summary>
    /// Only signals the worker; cleanup happens at the end of ThreadRun.
    /// </summary>
    void Close()
    {
        mIsThreadRun = false;
    }

    /// <summary>
    /// Closes the network stream, response and file, any of which may already be null, and resets
    /// the current file's byte count.
    /// </summary>
    private void ClearDownloadData()
    {
        if (mDownloadStream != null)
        {
            mDownloadStream.Close();
            mDownloadStream = null;
        }
        if (mDownloadResponse != null)
        {
            mDownloadResponse.Close();
            mDownloadResponse = null;
        }
        if (mFileWriteStream != null)
        {
            mFileWriteStream.Close();
            mFileWriteStream = null;
        }
        mCurFileDownloadBytes = 0;
    }

    private void ClearDownloadQueue()
    {
        mDownloadList.Clear();
        mDownLoadDic.Clear();
    }

    /// <summary>
    /// Sum of the ring buffer divided by 1024; for example, 51200 bytes gives 50.
    /// </summary>
    private int CalculateDownloadSpeed()
    {
        int speed = 0;
        if (mDownloadSize != null)
        {
            for (int i = 0; i < mDownloadSize.Length; i++)
            {
                speed += mDownloadSize[i];
            }
        }
        return speed / MinUnitPackLenth;
    }
    #endregion

    #region 子包表
    /// <summary>
    /// Acts only when remote resources and sub-packages are both enabled: it registers the lookups
    /// c_updatelist calls, then starts fetching the table.
    /// </summary>
    public void LoadSubPackageTable()
    {
        if (!GameInit.instance.UseLocalResource && GameInit.instance.UseSubPackage)
        {
            c_updatelist.HasSubPackageCallBack = HasSubPackage;
			c_updatelist.SubpackagePathAndVerifyCallBack = GetSubpackagePathAndVerify;
            StartCoroutine(DownloadSubPackageTable());
        }
    }

    public bool mIsDownloadTableOk = false;
    /// <summary>
    /// Fetches the table with a unique rand query. After a network error or a table that fails to
    /// parse, it waits 5 seconds and tries again, until one parses.
    /// </summary>
    IEnumerator DownloadSubPackageTable()
    {
        while (true)
        {
            string url = string.Format("{0}?rand={1}", GetSubPackageTableUrl(), DateTime.Now.Ticks);
            WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
            else
            {
                if (www.isDone)
                {
                    mIsDownloadTableOk = Serialize(www.bytes);
                    if (mIsDownloadTableOk)
                    {
                        break;
                    }
                    else
                    {
                        Debug.LogErrorFormat("subpackage remote data is error,url:{0}", www.url);
                    }
                }
            }
            yield return new WaitForSeconds(5);
        }
    }

    /// <summary>
    /// Parses the table: UTF-8 text split into non-empty lines, a fixed header token on the first
    /// line, then one package per tab-separated line. Rows with a repeated name keep the last one.
    /// The rows are appended to mPackageList and sorted by NeedLvl, which the level loops depend
    /// on. A wrong header returns false and changes nothing.
    /// </summary>
    bool Serialize(byte[] data)
    {
        string str = System.Text.Encoding.UTF8.GetString(data);
        string[] lines = str.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        if (lines.Length > 0 && lines[0].Trim().Equals("jjzs"))
        {
            for (int i = 1; i < lines.Length; i++)
            {
                string[] values = lines[i].Split(new char[] { '\t' });
                SubPackage package = Serialize(values);
                if (package != null)
                {
                    mPackageInfos[package.AbName] = package;
                }
            }

            mPackageList.AddRange(mPackageInfos.Values);
            mPackageList.Sort((SubPackage x, SubPackage y) =>
            {
                return x.NeedLvl.CompareTo(y.NeedLvl);
            });

            return true;
        }
        return false;
    }

    /// <summary>
    /// Accepts only rows of 4 or 5 fields: name, MD5, size, required level and an optional group. A
    /// field that does not parse as an integer leaves 0. Example: the fields a.ab, its MD5, 1024
    /// and 12 give size 1024, level 12 and group 0.
    /// </summary>
    SubPackage Serialize(string[] datas)
    {
        if (datas.Length == 4 || datas.Length == 5)
        {
            SubPackage package = new SubPackage();
            package.AbName = datas[0];
            package.MD5 = datas[1];
            int.TryParse(datas[2], out package.Size);
            int.TryParse(datas[3], out package.NeedLvl);
			if(datas.Length > 4)
			{
				int.TryParse(datas[4], out package.Group);
			}
            return package;
        }
        return null;
    }

    /// <summary>
    /// Decides whether a package is already present, stores the result in HasVerification and
    /// returns it; fileLength reports the size of a hashed file, or 0.
    /// </summary>
    bool IsSubPackageDownloaded(SubPackage subPackage, out long fileLength)
    {
        fileLength = 0;

		// A grouped archive is deleted after unpacking, so its completion is read from a
		// PlayerPrefs flag keyed by bundle name. If the flag is missing but the archive is on disk
		// with the right MD5, it is unpacked now.
		if(subPackage.Group > 0)
		{
            int val = PlayerPrefs.GetInt(subPackage.AbName, 0);
            subPackage.HasVerification = (val > 0);
            if (!subPackage.HasVerification)
            {
                string filePath = GetFileSavePath(subPackage.AbName);
                if (File.Exists(filePath))
                {
                    string md5 = Util.md5file(filePath, out fileLength);
                    if (md5.Equals(subPackage.MD5))
                    {
                        subPackage.HasVerification = true;
                        UnPack(subPackage);
                    }
                }
            }
		}
		else
		{
			// A single file counts as present only if it exists and its MD5 matches the table.
			string filePath = GetFileSavePath(subPackage.AbName);
			if (File.Exists(filePath))
			{
					string md5 = Util.md5file(filePath, out fileLength);
					if (md5.Equals(subPackage.MD5))
					{
						subPackage.HasVerification = true;
					}
			}
		}
        return subPackage.HasVerification;
    }

    /// <summary>
    /// Extracts every entry of a grouped archive alongside the other saved files, then deletes the
    /// archive and sets the PlayerPrefs flag that IsSubPackageDownloaded checks. Ungrouped packages
    /// and missing files are left alone.
    /// </summary>
    void UnPack(SubPackage package)
    {
        if (package.Group > 0)
        {
            string filePath = GetFileSavePath(package.AbName);
            if (File.Exists(filePath))
            {
                FileStream srFs = new FileStream(filePath, FileMode.Open);
                // One buffer is shared by all entries, so a path longer than 10240 bytes cannot be
                // read and content is copied in chunks of at most 10240 bytes.
                byte[] bytesArr = new byte[10240];
                while (UnPack(srFs, bytesArr)) ;
                srFs.Close();
                File.Delete(filePath);
                PlayerPrefs.SetInt(package.AbName, 1);
                PlayerPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Reads one archive entry: a 2-byte path length, the UTF-8 path, a 4-byte content length, then
    /// the content, with lengths read by BitConverter in the platform's byte order. It returns
    /// false at end of file or on any short read, which ends the loop in UnPack.
    /// </summary>
    bool UnPack(FileStream fs, byte[] bytesArr)
    {
        if (!ReadDataFromStream(fs, bytesArr, 2))
        {
            return false;
        }
        Int16 pathLen = BitConverter.ToInt16(bytesArr, 0);

        if (!ReadDataFromStream(fs, bytesArr, pathLen))
        {
            return false;
        }

        string path = System.Text.Encoding.UTF8.GetString(bytesArr, 0, pathLen);
        // Entries with a rooted path or a ".." segment are not written, but their content is still
        // read so the next entry starts at the right offset.
        bool isRelativeEntry = IsRelativeEntryPath(path);
        if (!isRelativeEntry)
        {
            Debug.LogErrorFormat("unpack file:{0} skipped, entry path is not relative", path);
        }
        path = GetFileSavePath(path);


        if (!ReadDataFromStream(fs, bytesArr, 4))
        {
            Debug.LogErrorFormat("unpack file:{0} failed", path);
            return false;
        }

        Int32 fileLen = BitConverter.ToInt32(bytesArr, 0);

        if (isRelativeEntry)
        {
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        // Target files that already exist are also skipped but consumed, so earlier extracted
        // files are kept.
        if (!isRelativeEntry || File.Exists(path))
        {
            while (fileLen > 0)
            {
                int len = fileLen > bytesArr.Length ? bytesArr.Length : fileLen;
                if (!ReadDataFromStream(fs, bytesArr, len))
                {
                    Debug.LogErrorFormat("unpack file:{0} failed", path);
                    return false;
                }
                fileLen -= len;
            }
        }
        else
        {
            // Content is copied in chunks; for example, 25000 bytes is read as 10240, 10240 and
            // 4520.
            FileStream tarFs = new FileStream(path, FileMode.Create);
            while (fileLen > 0)
            {
                int len = fileLen > bytesArr.Length ? bytesArr.Length : fileLen;
                if (!ReadDataFromStream(fs, bytesArr, len))
                {
                    Debug.LogErrorFormat("unpack file:{0} failed", path);
                    tarFs.Close();
                    return false;
                }
                fileLen -= len;
                tarFs.Write(bytesArr, 0, len);
            }
            tarFs.Close();
        }
        return true;

    }

    /// <summary>
    /// Returns false for an empty path, a rooted path, or one with a ".." segment when split on
    /// either slash; for example "ui/a.ab" passes, while "ui/../a.ab" and "/a.ab" do not.
    /// </summary>
    private static bool IsRelativeEntryPath(string entry)
    {
        if (string.IsNullOrEmpty(entry) || Path.IsPathRooted(entry))
        {
            return false;
        }
        string[] parts = entry.Split('/', '\\');
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] == "..")
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Reads exactly length bytes into the start of the buffer; returns false when the buffer is
    /// too small or fewer bytes are returned.
    /// </summary>
    bool ReadDataFromStream(FileStream fs, byte[] bytesArr, int length)
    {
        if (bytesArr.Length >= length)
        {
            int readLen = fs.Read(bytesArr, 0, length);
            return readLen == length;
        }
        return false;
    }

    /// <summary>
    /// Registered with c_updatelist to ask whether a bundle name is in the table.
    /// </summary>
    bool HasSubPackage(string abName)
    {
        return mPackageInfos.ContainsKey(abName);
    }

    /// <summary>
    /// Registered with c_updatelist: gives the save path for a bundle and whether it is verified,
    /// hashing the file on disk unless it is the file the worker is currently writing.
    /// </summary>
    bool GetSubpackagePathAndVerify(string abName, out string path)
    {
        path = GetFileSavePath(abName);
        SubPackage package = GetSubPackage(abName);
        if (package.HasVerification)
        {
            return true;
        }
        if (File.Exists(path))
        {
            lock (mDownloadList)
            {
                // Locked on mDownloadList, which the worker also holds when clearing
                // mCurDownloadInfo.
                if (mCurDownloadInfo == null || !mCurDownloadInfo.FilePath.Equals(path))
                {
                    long fileLength = 0;
                    string md5 = Util.md5file(path, out fileLength);
                    package.HasVerification = package.MD5.Equals(md5);
                }
            }
        }
        return package.HasVerification;
    }

    SubPackage GetSubPackage(string abName)
    {
        SubPackage package = null;
        mPackageInfos.TryGetValue(abName, out package);
        return package;
    }
    #endregion

    #region 通用函数
    /// <summary>
    /// Builds the remote URL from the update manager's base URL and version type, then /subpackage/
    /// and the name.
    /// </summary>
    string GetDownloadUrl(string fileNameOrAbName)
    {
        return string.Format("{0}{1}/subpackage/{2}", Singleton<AutoUpdateMgr>.Instance.RemoteUrl, Singleton<AutoUpdateMgr>.Instance.VersionType, fileNameOrAbName);
    }

    /// <summary>
    /// Local save path under the patch folder for the current version type.
    /// </summary>
    string GetFileSavePath(string fileNameOrAbName)
    {
        return GlobalPath.GetPatchSavePath(Singleton<AutoUpdateMgr>.Instance.VersionType, fileNameOrAbName);
    }

    string GetSubPackageTableUrl()
    {
        return GetDownloadUrl("subpackage.txt");
    }
    #endregion
}
