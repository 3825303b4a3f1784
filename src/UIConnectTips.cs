/*
 * Shows a network connection message; CloseMsg hides it after one second when the object is
 * active, or at once when it is inactive, because coroutines can't start then. ShowMsg stops any
 * pending close, so an earlier close can't hide a newer message.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 网络连接tips
/// </summary>
public class UIConnectTips : MonoBehaviour
{
    public UIMainGeneralItem mConnectTips;

    private static UIConnectTips ConnectTips;

    public static UIConnectTips Instance
    {
        get { return ConnectTips; }
    }

    void Awake()
    {
        ConnectTips = this;
    }

    public void ShowMsg(string msg)
    {
        StopAllCoroutines();
        mConnectTips.mDes.text = msg;
        mConnectTips.gameObject.SetActive(true);
    }

    public void CloseMsg()
    {
        if (this.gameObject.activeSelf)
        {
            StartCoroutine(DelayCloseMsg());
        }
        else
        {
            mConnectTips.gameObject.SetActive(false);
        }
    }

    IEnumerator DelayCloseMsg()
    {
        yield return new WaitForSeconds(1);
        mConnectTips.gameObject.SetActive(false);
    }
}
