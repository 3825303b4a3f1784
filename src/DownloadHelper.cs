/*
 * Downloads a list of files one after another with WWW, in a coroutine run on the caller's
 * MonoBehaviour, and writes each response to its save path. Every StartDownload overload wraps its
 * input in a list, builds a helper and starts DownloadFile. The helper is returned so the caller
 * can poll GetCurDownloadSize or call Stop. Remote URLs get a query string appended. The finish
 * callback runs at the end with true only if the stop flag was never set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//走WWW的方式 下载 本地、远程
public class DownloadHelper
{
    /// <summary>
    /// 下载完成的存储信息结构
    /// </summary>
    public struct DownloadInfo
    {
        public string url;
        public string savePath;
        /// <summary>
        /// Expected size in bytes, used only for the progress of the file in flight; the single-URL
        /// overload leaves it 0.
        /// </summary>
        public int fileSize;
    }

    public delegate void DelegateDownloadFinish(bool success);

    private UnityEngine.WWW m_WWW;
    private DownloadInfo[] m_DownloadInfos;
    private System.IO.FileStream m_FileStream;
    private bool m_Stop;

    private int m_CurCounter;
    /// <summary>
    /// Bytes written by finished files; reset when DownloadFile starts.
    /// </summary>
    private int m_CurDownloadBytes; 
    private int m_CurFileSize;

    private DelegateDownloadFinish m_DownLoadFinish;

    /// <summary>
    /// 获取已下载的文件大小
    /// </summary>
    /// <returns></returns>
    public int GetCurDownloadSize()
    {
        // With no request in flight, only the finished bytes count.
        if (m_WWW == null)
        {
            return m_CurDownloadBytes;
        }
        // Adds the in-flight file's share of its expected size: 3000 bytes done plus fileSize 1000
        // at progress 0.5 gives 3500.
        return m_CurDownloadBytes + (int)(m_WWW.progress * m_CurFileSize);
    }




    public static string AddTimestampToUrl(string url)
    {
        // Appends the millisecond component of the current time, 0 to 999, as a query string;
        // "a.txt" at second .123 becomes "a.txt?123".
        return url + "?" + System.DateTime.Now.Millisecond.ToString();
    }

    public static DownloadHelper StartDownload(MonoBehaviour monoBehavior, string url, bool remote, string savepath, DelegateDownloadFinish delFun = null)
    {
        DownloadHelper.DownloadInfo info = new DownloadHelper.DownloadInfo();
        info.url = url;
        info.savePath = savepath;

        List<DownloadInfo> listInfos = new List<DownloadInfo>();
        listInfos.Add(info);
        return StartDownload(monoBehavior, listInfos, remote, delFun);
    }

    public static DownloadHelper StartDownload(MonoBehaviour monoBehavior, DownloadInfo info, bool remote, DelegateDownloadFinish delFun = null)
    {
        List<DownloadInfo> listInfos = new List<DownloadInfo>();
        listInfos.Add(info);
        return StartDownload(monoBehavior, listInfos, remote, delFun);
    }

    public static DownloadHelper StartDownload(MonoBehaviour monoBehavior, List<DownloadInfo> infos, bool remote, DelegateDownloadFinish delFun = null)
    {
        DownloadHelper helper = new DownloadHelper(infos, remote, delFun);
        monoBehavior.StartCoroutine(helper.DownloadFile());
        return helper;
    }

    public void Stop()
    {
        // The flag is read only before each file starts, so a request in progress still completes
        // and is written, and the callback then reports false.
        m_Stop = true;
    }

    private DownloadHelper(System.Collections.Generic.List<DownloadInfo> infos, bool remote, DelegateDownloadFinish delFun)
    {
        // ToArray copies the structs, so later changes to the caller's list have no effect; only
        // the url field is rewritten below.
        m_DownloadInfos = infos.ToArray();
        for (int i = 0; i < infos.Count; ++i)
        {
            if (remote)
            {
                m_DownloadInfos[i].url = AddTimestampToUrl(infos[i].url);
            }
            else
            {
                m_DownloadInfos[i].url = infos[i].url;
            }
        }
        m_DownLoadFinish = delFun;
        m_Stop = false;
    }
    //绝对不会返回空
    private IEnumerator DownloadFile()
    {
        //每个文件都下载，下载完才移步下一个文件
        for (m_CurCounter = 0, m_CurDownloadBytes = 0; m_CurCounter < m_DownloadInfos.Length; m_CurCounter++)
        {
            if (m_Stop)
                break;
            m_CurFileSize = m_DownloadInfos[m_CurCounter].fileSize;
            m_WWW = new UnityEngine.WWW(m_DownloadInfos[m_CurCounter].url);
            yield return m_WWW;
            // A request error is logged, sets the stop flag and skips writing, so the callback
            // gets false.
            if (!string.IsNullOrEmpty(m_WWW.error))
            {
                Debug.LogError(m_WWW.error);
                m_Stop = true;
                break;
            }
            try
            {
                FileUtilEx.CheckTargetPath(m_DownloadInfos[m_CurCounter].savePath);
                m_FileStream = new System.IO.FileStream(m_DownloadInfos[m_CurCounter].savePath, System.IO.FileMode.Create);
                // Only a request without error is written; exceptions here stop
                // the batch.
                m_FileStream.Write(m_WWW.bytes, 0, m_WWW.bytesDownloaded);
                m_FileStream.Close();
                m_CurDownloadBytes += m_WWW.bytesDownloaded;
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                // If the response was loaded as a bundle, it is unloaded before the batch stops.
                if (null != m_WWW.assetBundle)
                {
                    m_WWW.assetBundle.Unload(false);
                }
                m_Stop = true;
            }
        }
        //结束下载通知
        if (m_DownLoadFinish != null)
        {
            m_DownLoadFinish(!m_Stop);
        }
        // Clearing the request makes GetCurDownloadSize report only finished bytes from here on.
        m_WWW = null;
        yield return null;
    }


 
}
