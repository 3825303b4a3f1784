/*
 * Runs one TCP connection that first goes to a gateway and then to a game server, and records
 * which one it is on in NetConnectionState. ConnectGateway and ConnectGameServer resolve a host,
 * reopen the shared NetClient and set a Wait state. When the client reports that the connect has
 * finished, OnNetClientConnectEnd turns that Wait state into Gateway or GameServer and sends the
 * matching sign-in message (SignIn or Login). FixedUpdate pumps the client on every physics step.
 * Each received packet goes to the gateway handler or the game-server handler, depending on the
 * current state. Send and Send2GateWay serialize into one shared buffer and refuse to send unless
 * the state matches the target.
 */
using UnityEngine;
using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace Networking
{
    class KgNetAgent : MonoBehaviour
    {
        public enum ConnectionState
        {
            Idle,
            Gateway,
            GameServer,
            WaitGateway,
            WaitGameServer
        }

        /// <summary>
        /// Set by the first Awake; any later instance disables itself and throws in its own Awake,
        /// so this always refers to the first agent.
        /// </summary>
        public static KgNetAgent Instance = null;

        /// <summary>
        /// Host and port of the last game-server connect request, kept so ReconnectGameServer can
        /// repeat it.
        /// </summary>
        private string mGameServerIp;
        private int mGameServerPort;

        private float mConnectServerTime;

        /// <summary>
        /// Scratch buffer of UInt16.MaxValue bytes, allocated once in Awake and reused by every
        /// Send and Send2GateWay, so a protocol must serialize within that length.
        /// </summary>
        private byte[] _protocolBuffer;

        public ConnectionState NetConnectionState { get; private set; }

        public string Channel { get; set; }

        public string Token { get; set; }

        public KgGuid GameServerToken { get; set; }

        public KgGameServerProtocolHandler GameServerProtocolHandler { get; private set; }

        public KgGatewayProtocolHandler GatewayProtocolHandler { get; private set; }

        public NetClient NetClient { get; private set; }

        /// <summary>
        /// With exChangeServer false, the call is refused while a game-server connection is pending
        /// or up; with true it goes ahead, which allows a switch away from a live game-server
        /// session. It returns true once the connect has started, and the outcome arrives later
        /// through OnNetClientConnectEnd.
        /// </summary>
        public bool ConnectGameServer(String hostname, int port,bool exChangeServer = false)
        {

            if (!exChangeServer)
            {
                if (NetConnectionState == ConnectionState.WaitGameServer || NetConnectionState == ConnectionState.GameServer)
                {
                    Debug.LogError("Invalid connection state.");
                    return false;
                }
            }
            // Resolves synchronously on the calling thread, and only the first returned address is
            // used.
            IPAddress[] addresse = Dns.GetHostAddresses(hostname);
            NetClient.Close();

            NetClient.Connect(addresse[0], port);
            // The state is set after Connect starts; the ConnectEnd callback, raised from a later
            // FixedUpdate, finds WaitGameServer and moves it on to GameServer.
            NetConnectionState = ConnectionState.WaitGameServer;
            mGameServerIp = hostname;
            mGameServerPort = port;
            mConnectServerTime = Time.time;
            return true;
        }
        
        /// <summary>
        /// Refused only while on the gateway or waiting for it, so this can be called from Idle or
        /// from either game-server state; the old connection is closed before the new connect
        /// begins.
        /// </summary>
        public bool ConnectGateway(String hostname, int port)
        {
            if (NetConnectionState == ConnectionState.Gateway || NetConnectionState == ConnectionState.WaitGateway)
            {
                Debug.LogError("Invalid connection state.");
                return false;
            }
            IPAddress[] addresse = Dns.GetHostAddresses(hostname);
            NetClient.Close();

            NetClient.Connect(addresse[0], port);
            NetConnectionState = ConnectionState.WaitGateway;
            return true;
        }

        public bool IsConnecting()
        {
            return NetClient.IsConnecting();
        }

        public bool IsConnected()
        {
            return NetClient.IsConnected();
        }

        /// <summary>
        /// Close first sets the state to Idle, so the state check in ConnectGameServer passes; the
        /// host and port stored by the last ConnectGameServer are then reused.
        /// </summary>
        public bool ReconnectGameServer()
        {
            this.Close();
            return ConnectGameServer(mGameServerIp, mGameServerPort);
        }

        public void Close()
        {
            NetClient.Close();
            NetConnectionState = ConnectionState.Idle;
        }

        /// <summary>
        /// Throws on null; otherwise sends only in the GameServer state and returns false with a
        /// log line in any other state. NetClient only queues the bytes here, and they reach the
        /// socket in a later FixedUpdate.
        /// </summary>
        public bool Send(Protocol proto)
        {
            if (proto == null)
            {
                throw new ArgumentNullException("proto", "Proto can't be null");
            }
            if (NetConnectionState == ConnectionState.GameServer)
            {
                // Serialize writes from offset 0 and returns the byte count, which becomes the
                // send length.
                int size = proto.Serialize(_protocolBuffer, 0);
                NetClient.Send(_protocolBuffer, size);
                return true;
            }
            else
            {
                Debug.LogError("Should Send GameServer Protocol!!!");
            }
            return false;
        }

        /// <summary>
        /// Follows the same rules as Send, but requires the Gateway state.
        /// </summary>
        public bool Send2GateWay(Protocol proto)
        {
            if (proto == null)
            {
                throw new ArgumentNullException("proto", "Proto can't be null");
            }
            if (NetConnectionState == ConnectionState.Gateway)
            {
                int size = proto.Serialize(_protocolBuffer, 0);
                NetClient.Send(_protocolBuffer, size);
                return true;
            }
            else
            {
                Debug.LogError("Should Send GateWay Protocol!!!");
            }
            return false;
        }

        /// <summary>
        /// Connect completion, socket reads and writes, and every event callback below all happen
        /// inside this call, so they run on Unity's main thread at the fixed timestep.
        /// </summary>
        void FixedUpdate()
        {

            NetClient.FixedUpdate();
         
        }

        /// <summary>
        /// Called once the connection reaches GameServer, and does nothing without GameServerToken.
        /// The reconnect tip is shown unless openIap is set, and openIap is cleared either way.
        /// </summary>
        private void Login()
        {
            if (GameServerToken == null)
            {
                Debug.LogError("Invalid gameserver token.");
                return;
            }
            if (!GameClient.Instance.openIap)
            {
                UIManager.Instance.ShowConnectTips(StringsMgr.GetString("G_RECONNETMSG_4"));
            }
            GameClient.Instance.openIap = false;

            // Falls back to "unknown" when the device reports no identifier.
            string deviceid = SystemInfo.deviceUniqueIdentifier;
            if (string.IsNullOrEmpty(deviceid))
            {
                deviceid = "unknown";
            }

            LogicLogin loginGameServer = new LogicLogin
            {
                Guid = GameServerToken,
                ProtocolType = 66,
                GameServerVersion = 123,
                ClientIdentify = 1,
                PlatId = (byte)Application.platform,
                DeviceID = deviceid,
                mac = GameClient.Instance.GetMacAddress(),
                desc = GameClient.Instance.getDeviceDescription()
            };

            // When GameClient flags a reconnect, GameServerVersion is sent as a different fixed
            // value instead of 123.
            if (GameClient.Instance.bReconnect)
            {
                loginGameServer.GameServerVersion = 0xDE;
            }

            Send(loginGameServer);
        }

        /// <summary>
        /// Called once the connection reaches Gateway. It logs and sends nothing when Token is null
        /// or empty, which leaves the connection open in the Gateway state.
        /// </summary>
        private void SignIn()
        {

            if (string.IsNullOrEmpty(Token))
            {
                Debug.LogError("Invalid token.");
                return;
            }

            string deviceid = SystemInfo.deviceUniqueIdentifier;
            if (string.IsNullOrEmpty(deviceid))
            {
                deviceid = "unknown";
            }

            LoginAccountInfo loginGateWayInfo = new LoginAccountInfo
            {
                ProtocolType = 32,
                Channel = Channel,
                Token = Token,
                UserId = Global.UserId,
                AppKey = Global.AppKey,
                Version = GameData.Instance.mVersion,
                SdkVersion = Global.SdkVersion,
                DeviceId = deviceid,
                GameChannel = GameData.Instance.channelCode,
                RechargeChannel = Global.ReChargeChannel,
                Account = Global.Account,
                ExtraData = Global.ExtraData,
                BishopProtocolVersion = 3,
                GameServerProtocolVersion = 57
            };

            Send2GateWay(loginGateWayInfo);
        }

        /// <summary>
        /// The event handlers are subscribed here, before any Connect can be called, so no connect
        /// result or packet is raised without a listener.
        /// </summary>
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            else
            {
                enabled = false;
                throw new Exception("Duplicated KgNetAgent instance.");
            }

            _protocolBuffer = new byte[UInt16.MaxValue];

            NetClient = new KgNetClient();
            NetConnectionState = ConnectionState.Idle;
            NetClient.PacketReceived += OnNetPacketReceived;
            NetClient.ConnectEnd += OnNetClientConnectEnd;
            NetClient.Disconnected += OnNetDisconnected;

            GatewayProtocolHandler = new KgGatewayProtocolHandler();
            GatewayProtocolHandler.Initialize();

            GameServerProtocolHandler = new KgGameServerProtocolHandler();
            GameServerProtocolHandler.Initialize();
        }

        /// <summary>
        /// The broadcast comes before Close, so listeners still see Gateway or GameServer as the
        /// state; afterwards the state is Idle.
        /// </summary>
        private void OnNetDisconnected(object sender, DisconnectedEventArgs e)
        {
            Messenger.Broadcast("Key_NetDisconnect");
            this.Close();
        }

        /// <summary>
        /// Every connect result is broadcast first. A failure closes back to Idle. A success moves
        /// the Wait state on to its sign-in step, and a success in any other state, for example
        /// Idle after a Close, is reported to GameClient as a failed reconnect.
        /// </summary>
        private void OnNetClientConnectEnd(object sender, ConnectEndEventArgs e)
        {
            Messenger<ConnectEndEventArgs>.Broadcast("Key_NetConnect", e);
            if (!e.Connected)
            {
                if (NetConnectionState == ConnectionState.WaitGateway)
                {
                    Debug.LogError("Connect gateway failed.");
                }
                else if (NetConnectionState == ConnectionState.WaitGameServer)
                {
                    Debug.LogError("Connect gameserver failed.");
                }
                this.Close();
                return;
            }
            switch (NetConnectionState)
            {
                case ConnectionState.WaitGateway:
                    NetConnectionState = ConnectionState.Gateway;
                    SignIn();
                    break;
                case ConnectionState.WaitGameServer:
                    NetConnectionState = ConnectionState.GameServer;
                    Login();
                    break;
                default:
                    GameClient.Instance.ReconnectFailed();
                    break;
            }
        }

        /// <summary>
        /// Packets that arrive in Idle or in a Wait state are dropped.
        /// </summary>
        private void OnNetPacketReceived(object sender, PacketReceivedEventArgs e)
        {
            if (NetConnectionState == ConnectionState.Gateway)
            {
                GatewayProtocolDispatcher(e);
            }
            else if (NetConnectionState == ConnectionState.GameServer)
            {
                GameServerProtocolDispatcher (e);
            }
        }
		
        /// <summary>
        /// Exceptions from the handler are logged and not rethrown, so one bad message does not
        /// stop NetClient from parsing the frames that follow in the same call.
        /// </summary>
        private void GameServerProtocolDispatcher(PacketReceivedEventArgs e)
        {
            if (e.PacketSize <= 0)
            {
                throw new Exception("Invalid gameserver packet.");
            }

            try
            {
                GameServerProtocolHandler.HandleProtocol(e.PacketData,e.PacketSize);
            }
            catch (Exception ex)
            {
                Debug.LogError("Handle gameserver packet failed.");
                Debug.LogException(ex);
            }
        }

        /// <summary>
        /// Unlike the game-server path, only the array is passed on; it comes from ArrayPool and
        /// may be longer than PacketSize.
        /// </summary>
        private void GatewayProtocolDispatcher(PacketReceivedEventArgs e)
        {
            if (e.PacketSize <= 0)
            {
                Debug.LogError("Invalid gateway packet.");
                return;
            }

            try
            {
                GatewayProtocolHandler.HandleProtocol(e.PacketData);
            }
            catch (Exception ex)
            {
                Debug.LogError("Handle gateway packet failed.");
                Debug.LogException(ex);
            }
        }
    }
}
