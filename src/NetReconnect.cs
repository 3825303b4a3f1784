/*
 * Keeps retrying the game-server connection while the component is enabled. Enabling starts a
 * coroutine that asks KgNetAgent to reconnect until the agent reports it is connected or the
 * allowed reconnect window runs out. Disabling stops the coroutine. On timeout the component
 * disables itself and tells GameClient that reconnection failed.
 */
using System.Collections;
using Networking;
using UnityEngine;

public class NetReconnect : MonoBehaviour
{
    public static NetReconnect Instance;
    private const int RetryCount = 10;
    private const int RetryDelay = 10;
    private int m_CurRetryCount;

    public void ReconnectFailed()
    {
        enabled = false;
        GameClient.Instance.ReconnectFailed();
    }

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        m_CurRetryCount = 0;
        StartCoroutine(Reconnect());
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    private void canConnect(bool connect)
    {
        if (connect)
        {
            enabled = false;
        }
    }

    private IEnumerator Reconnect()
    {
        // The window is measured in real time, so it keeps running even while the game is paused
        // or time-scaled.
        float endConnectTime = Time.realtimeSinceStartup + ConstDefineMgr.Instance.mAllowReconnetTime;
        while (endConnectTime > Time.realtimeSinceStartup)
        {
            KgNetAgent.Instance.ReconnectGameServer();
            while (KgNetAgent.Instance.IsConnecting())
            {
                yield return new WaitForSeconds(10f);
            }
            if (KgNetAgent.Instance.IsConnected())
            {
                yield break;
            }
        }
        ReconnectFailed();
    }
}
