/*
 * Watches connection liveness by answering server pings and timing out when they stop. The
 * game-server and gateway ping handlers reply with a C2GPing carrying the server's time and the
 * client clock, mark pinging enabled for that connection state and refresh the last-ping time.
 * Update broadcasts Key_NetDisconnect once more than 30 s pass without a ping while in GameServer
 * or Gateway state, and time spent paused does not count. The s2c_replyclientping handler sets
 * Ping to half the elapsed time in milliseconds.
 */
using System;
using UnityEngine;

namespace Networking
{
    class NetPing : MonoBehaviour
    {
        /// <summary>
        /// Seconds allowed between pings before Update disconnects.
        /// </summary>
        public const float MaxPingInterval = 30.0f;

        public bool Connected { get; private set; }

        public float Ping { get; private set; }

        /// <summary>
        /// Connection state in which the last ping arrived. The watchdog runs only while the agent
        /// is still in that state, so after a switch it waits for the first ping on the new
        /// connection.
        /// </summary>
        private KgNetAgent.ConnectionState CurConnectState = KgNetAgent.ConnectionState.Idle;
        /// <summary>
        /// Real time of the last ping reply or connect. A value of 0 means none yet, which keeps
        /// Update from timing out.
        /// </summary>
        private float _lastClientPingTime;
        /// <summary>
        /// Set by the first ping on a connection and cleared on any disconnect, so no timeout fires
        /// before pings have started.
        /// </summary>
        private bool _pingEnabled;
        /// <summary>
        /// Real time the app was paused, used on resume to skip the paused span.
        /// </summary>
        private float _lastPauseTime;

        #region Client to server ping

        /// <summary>
        /// Class G2CPing
        /// </summary>
        private class G2CPing : KgProtocol
        {
            /// <summary>
            /// Gets or sets the time.
            /// </summary>
            /// <value>The time.</value>
            public UInt32 Time { get; set; }

            protected override void Decode(PacketDecoder pd)
            {
                base.Decode(pd);
                // Time is read right after the type byte.
                this.Time = pd.UnpackUInt();
            }

            /// <summary>
            /// Encodes only the type byte.
            /// </summary>
            protected override void Encode(PacketEncoder pe)
            {
                base.Encode(pe);
            }
        }

        /// <summary>
        /// 客戶端發給總服務器、GW
        /// </summary>
        private class C2GPing : KgProtocol
        {
            /// <summary>
            /// Gets or sets the reply server time.
            /// </summary>
            /// <value>The reply server time.</value>
            public UInt32 ReplyServerTime { get; set; }

            /// <summary>
            /// Gets or sets the client time.
            /// </summary>
            /// <value>The client time.</value>
            public UInt32 ClientTime { get; set; }

            protected override void Encode(PacketEncoder pe)
            {
                base.Encode(pe);
                // The server time is echoed back, then the client clock in whole seconds.
                pe.Pack(this.ReplyServerTime);
                pe.Pack(this.ClientTime);
            }

            protected override void Decode(PacketDecoder pd)
            {
                base.Decode(pd);
            }
        }

        public void OnEnable()
        {
            // Handlers registered here are removed in OnDisable. AddHandler throws on duplicates,
            // so the two must stay paired.
            _pingEnabled = false;

            KgNetAgent.Instance.GameServerProtocolHandler.AddHandler(S2CProto.s2c_ping,
                OnGameServerPing);
            KgNetAgent.Instance.GameServerProtocolHandler.AddHandler(S2CProto.s2c_replyclientping,
                OnGameServerReplyPing);

            KgNetAgent.Instance.GatewayProtocolHandler.AddHandler(B2CProto.B2C_PING, OnGatewayPing);

            Messenger.AddListener("Key_NetDisconnect", DisconnectNotByPing);
            Messenger<ConnectEndEventArgs>.AddListener("Key_NetConnect", OnConnected);
        }

        /// <summary>
        /// Raises the disable event.
        /// </summary>
        public void OnDisable()
        {
            _pingEnabled = false;

            KgNetAgent.Instance.GameServerProtocolHandler.RemoveHandler(S2CProto.s2c_ping);
            KgNetAgent.Instance.GameServerProtocolHandler.RemoveHandler(S2CProto.s2c_replyclientping);

            KgNetAgent.Instance.GatewayProtocolHandler.RemoveHandler(B2CProto.B2C_PING);

            Messenger.RemoveListener("Key_NetDisconnect", DisconnectNotByPing);
            Messenger<ConnectEndEventArgs>.RemoveListener("Key_NetConnect", OnConnected);
        }

        /// <summary>
        /// Raises the application pause event.
        /// </summary>
        /// <param name="pauseStatus">Pause status.</param>
        void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                _lastPauseTime = Time.realtimeSinceStartup;
                return;
            }

            // The timer is adjusted only when the watchdog would be running in the current state.
            if (_pingEnabled && CurConnectState == KgNetAgent.Instance.NetConnectionState)
            {
                if (KgNetAgent.Instance.NetConnectionState == KgNetAgent.ConnectionState.GameServer ||
                    KgNetAgent.Instance.NetConnectionState == KgNetAgent.ConnectionState.Gateway)
                {
                    // Shifts the last-ping time by the pause length so background time is not
                    // counted. Example: a ping at 50, a pause at 60 and a resume at 200 give 190,
                    // so Update sees 10 s instead of 150.
                    if (_lastClientPingTime < _lastPauseTime)
                    {
                        _lastClientPingTime = _lastClientPingTime + (Time.realtimeSinceStartup - _lastPauseTime);
                    }
                }
            }
        }

        /// <summary>
        /// Raises the update event.
        /// </summary>
        void Update()
        {
            if (_pingEnabled && CurConnectState == KgNetAgent.Instance.NetConnectionState)
            {
                if (KgNetAgent.Instance.NetConnectionState == KgNetAgent.ConnectionState.GameServer ||
                    KgNetAgent.Instance.NetConnectionState == KgNetAgent.ConnectionState.Gateway)
                {
                    // The check on 0 skips the timeout until a first timestamp exists.
                    if (_lastClientPingTime > 0 &&
                        Time.realtimeSinceStartup - _lastClientPingTime > MaxPingInterval)
                    {
                        Disconnect();
                        return;
                    }
                }
                else
                {
                    //选服阶段需要更新
                    _lastClientPingTime = Time.realtimeSinceStartup;
                    Debug.Log(_lastClientPingTime);
                }
            }
        }

        /// <summary>
        /// Raises the connected event.
        /// </summary>
        /// <param name="e">E.</param>
        private void OnConnected(ConnectEndEventArgs e)
        {
            // A fresh connection starts the 30 s window from now, before its first ping.
            _lastClientPingTime = Time.realtimeSinceStartup;
        }
        /// <summary>
        /// Disconnects the notice by ping.
        /// </summary>
        private void DisconnectNotByPing()
        {
            // A disconnect from elsewhere stops the watchdog without changing Connected or Ping.
            _pingEnabled = false;
        }
        /// <summary>
        /// Disconnect this instance.
        /// </summary>
        private void Disconnect()
        {
            // Checks stop first, so Update does not broadcast again on the next frame.
            _pingEnabled = false;
            Connected = false;
            Ping = float.PositiveInfinity;
            Debug.LogWarningFormat("NetPing disconnected.");
            Messenger.Broadcast("Key_NetDisconnect");
        }

        /// <summary>
        /// Called when [game server ping].
        /// </summary>
        /// <param name="packet">Packet.</param>
        /// <param name="offset">Offset.</param>
        private void OnGameServerPing(byte[] packet, int offset)
        {
            // Pinging is enabled and tied to the game-server state before parsing.
            _pingEnabled = true;
            CurConnectState = KgNetAgent.ConnectionState.GameServer;
            G2CPing pingReceive = Protocol.Parse<G2CPing>(packet, offset);
            try
            {
                // Convert.ToUInt32 rounds to the nearest whole second, so 100.6 s is sent as 101.
                float curTime = Time.realtimeSinceStartup;
                C2GPing pingSend = new C2GPing()
                {
                    ProtocolType = 108, // player ping
                    ReplyServerTime = pingReceive.Time,
                    ClientTime = Convert.ToUInt32(curTime)//unity时间
                };

                // A failed send is treated like a timeout and disconnects at once.
                if (KgNetAgent.Instance.Send(pingSend))
                {
                    _lastClientPingTime = curTime;
                    Debug.Log(_lastClientPingTime);
                }
                else
                {
                    Disconnect();
                }
            }
            finally
            {
                Protocol.EndParse(pingReceive);
            }
        }
        /// <summary>
        /// Called when [gateway ping].
        /// </summary>
        /// <param name="packet">Packet.</param>
        private void OnGatewayPing(byte[] packet)
        {
            _pingEnabled = true;
            CurConnectState = KgNetAgent.ConnectionState.Gateway;
            // Gateway pings are parsed from offset 0, while game-server pings use the offset they
            // are given.
            G2CPing pingReceive = Protocol.Parse<G2CPing>(packet, 0);
            try
            {
                float curTime = Time.realtimeSinceStartup;
                C2GPing pingSend = new C2GPing()
                {
                    ProtocolType = 42, // player ping
                    ReplyServerTime = pingReceive.Time,
                    ClientTime = Convert.ToUInt32(curTime)//unity时间
                };

                if (KgNetAgent.Instance.Send2GateWay(pingSend))
                {
                    _lastClientPingTime = curTime;
                }
                else
                {
                    Disconnect();
                }
            }
            finally
            {
                Protocol.EndParse(pingReceive);
            }
        }
        /// <summary>
        /// Called when [game server reply ping].
        /// </summary>
        /// <param name="packet">Packet.</param>
        /// <param name="offset">Offset.</param>
        private void OnGameServerReplyPing(byte[] packet, int offset)
        {
            G2CPing pong = Protocol.Parse<G2CPing>(packet, offset);
            try
            {
                float pingTime = Convert.ToSingle(pong.Time);
                // pong.Time is read as whole seconds on the same real-time clock, and half the
                // elapsed time is converted to milliseconds. Example: Time 100 and now 100.3 give
                // 150 ms. The rounding at send time can shift this by up to half a second.
                Ping = (Time.realtimeSinceStartup - pingTime) * 1000.0f / 2.0f;
            }
            finally
            {
                Protocol.EndParse(pong);
            }
        }

        #endregion
    }
}
