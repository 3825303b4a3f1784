/*
 * Routes gateway packets by their first byte to registered handlers and runs the login flow those
 * packets carry: account verification, role list, game-server hand-off, role creation and the
 * login queue. Initialize fills the handler table, and HandleProtocol then dispatches ids 32 to
 * 42, logging any handler exception instead of letting it escape. Failure results open message
 * boxes whose button keys come back to OnRefreshToken or OnServerMaintenance, which the
 * constructor registers. The queue path keeps state across packets: position, wait time, one
 * reused countdown box and the time of the last queue packet.
 */
using System;
using System.Text;
using UnityEngine;

namespace Networking
{
    class KgGatewayProtocolHandler
    {
        /// <summary>
        /// This button key is shared by the queue countdown box and its listener, so a click on
        /// that box reaches OnNotifyPlayerQueue_ClickCancel.
        /// </summary>
        private static string MSG_OnNotifyPlayerQueue_ClickCancel = "MSG_OnNotifyPlayerQueue_ClickCancel";
        public delegate void Handler(byte[] packet);
        /// <summary>
        /// Zero-based queue position from the last queue packet; the countdown text shows it plus
        /// one.
        /// </summary>
        private int mPlayerQueue;
        /// <summary>
        /// Estimated wait from the last queue packet, inserted as-is into the countdown text.
        /// </summary>
        private int mEvaTime = 1;
        /// <summary>
        /// Built on the first queue packet and reused afterwards, so later packets refresh what the
        /// callback reads instead of opening another box.
        /// </summary>
        private UIMsgBox.MsgBoxInfo mMsgBoxInfo;
        /// <summary>
        /// Indexed directly by protocol id; 43 entries let ids up to 42 fit.
        /// </summary>
        private readonly Handler[] _handlers;
        /// <summary>
        /// Stops the cancel listener from being added twice; it is cleared when cancel removes the
        /// listener.
        /// </summary>
        private bool mIsRegistMsg = false;
        /// <summary>
        /// Real time of the last queue packet; the countdown callback compares against it to decide
        /// when to ask the gateway again.
        /// </summary>
        private float mLastQueryTime = 0f;


        public KgGatewayProtocolHandler()
        {
            _handlers = new Handler[43];
            for (int i = 0; i < _handlers.Length; i++)
            {
                _handlers[i] = null;
            }
            // The two failure-box keys are bound once per handler instance, before any packet
            // arrives.
            UIManager.Instance.AddMessageBoxListener("Key_RefreshToken", OnRefreshToken);
            UIManager.Instance.AddMessageBoxListener("ServerMaintenance", OnServerMaintenance);
        }

        public void OnRefreshToken(bool isOk)
        {
            GameClient.Instance.RefreshToken();
        }

        public void OnServerMaintenance(bool isOk)
        {
            GameClient.Instance.OnBackToSelectSever();
        }

        /// <summary>
        /// Throws on a second registration for the same id, so a subscriber must call RemoveHandler
        /// before adding again. The id is not checked against the valid range: a value above 42
        /// fails on the array index, and one below 32 is stored but never dispatched.
        /// </summary>
        public void AddHandler(B2CProto protocolId, Handler handler)
        {
            if (_handlers[(int)protocolId] != null)
            {
                throw new ArgumentException(
                    "Duplicated protocol handler registering.",
                    "protocolId");
            }

            _handlers[(int)protocolId] = handler;
        }

        /// <summary>
        /// Unlike AddHandler, this checks the range first, so only ids 32 to 42 can be cleared;
        /// clearing an empty slot is allowed.
        /// </summary>
        public void RemoveHandler(B2CProto protocolId)
        {
            if (!IsValidProtocol((int)protocolId))
            {
                throw new ArgumentOutOfRangeException(
                    "protocolId",
                    "Invalid protocol id.");
            }

            _handlers[(int)protocolId] = null;
        }

        /// <summary>
        /// Must run once before packets arrive; a second call throws on the first duplicate id.
        /// </summary>
        public void Initialize()
        {
            AddHandler(B2CProto.B2C_ACCOUNT_VERIFY_RESULT, OnAccountVerifyResult);
            AddHandler(B2CProto.B2C_RETURN_ROLE_LIST, OnReceivedRoleList);
            AddHandler(B2CProto.B2C_NOTIFY_PLAYER_LOGIN_GAMESVR, OnNotifyLoginGameServer);
            AddHandler(B2CProto.B2C_CREATE_OR_DELETE_ROLE_RESULT, OnCreateRoleResponse);
            AddHandler(B2CProto.B2C_NOTIFY_PLAYER_QUEUE, OnNotifyPlayerQueue);
        }

        /// <summary>
        /// The first byte is the protocol id, so a packet must hold at least one byte. A valid id
        /// with no handler is ignored. An invalid id and any handler exception are both logged
        /// here, so one bad packet does not stop later dispatch.
        /// </summary>
        public void HandleProtocol(byte[] packet)
        {
            byte id = packet[0];
            try
            {
                if (IsValidProtocol(id))
                {
                    if (_handlers[id] != null)
                    {
                        _handlers[id](packet);
                    }
                }
                else
                {
                    throw new Exception(String.Format("Invalid gateway protocol {0}", id));
                }
            }
            catch (Exception e)
            {
                Debug.LogErrorFormat("Handle gateway protocol {0} failed.", id);
                Debug.LogException(e);
            }
        }

        /// <summary>
        /// Accepts 32 through 42 inclusive: 32 and 42 pass, 31 and 43 fail.
        /// </summary>
        private bool IsValidProtocol(int protocolId)
        {
            return protocolId > 31
                   && protocolId < 43;
        }

        private void OnAccountVerifyResult(byte[] data)
        {
            // The parsed object comes from a pool and goes back in the finally, so no part of it
            // may be kept after this method returns.
            AccountLoinResponse accountVerifyUpdate = Protocol.Parse<AccountLoinResponse>(data, 0);
            try
            {
                // param carries a tag in bits 16 to 23 and the result below it. Only tag 5 is
                // handled; other packets fall through with no effect. Example: param 0x50008
                // passes the mask and gives verifyResult 8.
                if ((accountVerifyUpdate.param & 0xff0000) == 0x50000)
                {
                    // Clears only bits 16 to 23, so any bits above them stay in verifyResult.
                    int verifyResult = accountVerifyUpdate.param & ~0xff0000;
                    Debug.LogFormat("AccountVerify:{0}", verifyResult);
                    if (verifyResult == 1)
                    {
                        // extraData is decoded as UTF-8 only for the log; without it the log shows
                        // a fixed placeholder.
                        string userId = accountVerifyUpdate.extraData != null
                            ? Encoding.UTF8.GetString(accountVerifyUpdate.extraData)
                            : "internal";
                        Debug.LogFormat("Login authenticate Success: {0}", userId);
                        Messenger.Broadcast("Key_AuthSuccess");
                    }
                    else if (verifyResult == 8)
                    {
                        // Its button key is Key_RefreshToken, so closing the box runs
                        // OnRefreshToken and asks GameClient for a new token.
                        UIManager.Instance.ShowMessageBox("帳號驗證已過期，請重試。", "Key_RefreshToken",
                            eBtnType.Single);
                        string verifyFailedReason = accountVerifyUpdate.extraData != null
                            ? Encoding.UTF8.GetString(accountVerifyUpdate.extraData)
                            : "LOGIN_R_INVALID";
                        Debug.LogErrorFormat("Login authenticate Failed: {0}", verifyFailedReason);
                        // The return still runs the finally, so the object goes back to the pool.
                        return;
                    }
                    else
                    {
                        // Kept when the result matches no case below, so an unknown code still
                        // opens a box.
                        string showStr = "failed";

                        // Each known code maps to a localized string, and some codes share one:
                        // PASSPOD_SYSTEM reuses the password-error text, and ACTIVE and NOT_ACTIVE
                        // show the same message.
                        switch ((AccountLoginResult)verifyResult)
                        {
                            case AccountLoginResult.LOGIN_R_ACCOUNT_OR_PASSWORD_ERROR:
                                showStr = StringsMgr.GetString("G_A_LOGIN_PWD_ERROR");
                                break;
                            case AccountLoginResult.LOGIN_R_PASSPOD_FAILED:
                                showStr = StringsMgr.GetString("G_A_LOGIN_PWD_PWDERROR");
                                break;
                            case AccountLoginResult.LOGIN_R_PASSPOD_USED:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_PASSPOD_USED");
                                break;
                            case AccountLoginResult.LOGIN_R_PASSPOD_EXPIRED:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_PASSPOD_EXPIRED");
                                break;
                            case AccountLoginResult.LOGIN_R_PASSPOD_NOTFOUND:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_PASSPOD_NOTFOUND");
                                break;
                            case AccountLoginResult.LOGIN_R_PASSPOD_SYSTEM:
                                showStr = StringsMgr.GetString("G_A_LOGIN_PWD_ERROR");
                                break;
                            case AccountLoginResult.LOGIN_R_PASSPOD_DISABLE:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_PASSPOD_DISABLE");
                                break;
                            case AccountLoginResult.LOGIN_R_ACCOUNT_EXIST:
                                showStr = StringsMgr.GetString("G_A_LOGIN_PWD_ADMINERROR");
                                break;
                            case AccountLoginResult.LOGIN_R_FREEZE:
                                showStr = StringsMgr.GetString("G_LOGIN_RESULT_FREEZE");
                                break;
                            case AccountLoginResult.LOGIN_R_INVALID_PROTO:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_INVALID_PROTO");
                                break;
                            case AccountLoginResult.LOGIN_R_INVALID_PROTOCOLVERSION:
                                showStr = StringsMgr.GetString("G_LOGIN_RESULT_INVALID_PROTOCOLVERSION");
                                break;
                            case AccountLoginResult.LOGIN_R_FAILED:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_FAILED");
                                break;
                            case AccountLoginResult.LOGIN_R_TIMEOUT:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_TIMEOUT");
                                break;
                            case AccountLoginResult.LOGIN_R_SMS_LOCK:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_SMS_LOCK");
                                break;
                            case AccountLoginResult.LOGIN_R_ACTIVE:
                            case AccountLoginResult.LOGIN_R_NOT_ACTIVE:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_ACTIVE");
                                break;
                            case AccountLoginResult.LOGIN_R_KICKOUT_OLDACC:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_KICKOUT_OLDACC");
                                break;
                            case AccountLoginResult.LOGIN_R_ACC_IN_GATEWAY:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_ACC_IN_GATEWAY");
                                break;
                            case AccountLoginResult.LOGIN_R_CDKEY:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_CDKEY");
                                break;
                            case AccountLoginResult.LOGIN_R_ACTIVE_CODE_NOT_EXIST:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_ACTIVE_CODE_NOT_EXIST");
                                break;
                            case AccountLoginResult.LOGIN_R_ACTIVE_CODE_ALREADY_USED:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_ACTIVE_CODE_ALREADY_USED");
                                break;
                            case AccountLoginResult.LOGIN_R_LIMIT_ACCOUNT:
                                showStr = StringsMgr.GetString("G_A_LOGIN_R_LIMIT_ACCOUNT");
                                break;
                            case AccountLoginResult.LOGIN_R_SYSTEM_MAINTENANCE:
                                showStr = StringsMgr.GetString("G_LOGIN_RESULT_MAINTENANCE");
                                break;
                            default:
                                break;
                        }

                        // Every other failure shares the ServerMaintenance key, so dismissing the
                        // box sends the player back to server selection through
                        // OnServerMaintenance.
                        UIManager.Instance.ShowMessageBox(showStr, "ServerMaintenance", eBtnType.Single);
                    }
                }
            }
            finally
            {
                Protocol.EndParse(accountVerifyUpdate);
            }
        }

        /// <summary>
        /// Reads the fixed header by hand instead of through Protocol.Parse, leaving the role
        /// records unread for ChooseRoleState.
        /// </summary>
        private void OnReceivedRoleList(byte[] data)
        {
            Debug.Log("OnReceivedRoleList");
            int offset = 1; // Skip protocol type.
            // Header layout: byte 0 is the id, bytes 1 to 4 the hints mask, 5 to 8 the clock, byte
            // 9 the flag and byte 10 the role count, so role data starts at offset 11.
            // BitConverter reads in the platform's byte order.
            UInt32 hintsMask = BitConverter.ToUInt32(data, offset);
            offset += sizeof(UInt32); // Skip hints mask.
            UInt32 clock = BitConverter.ToUInt32(data, offset);
            offset += sizeof(UInt32); // Skip clock.
            bool showDestroyDlg = BitConverter.ToBoolean(data, offset);
            offset++; // Skip showDestroyDlg.
            // A single byte, so the count ranges from 0 to 255.
            Byte count = data[offset];
            offset++; // Skip role count.

            Debug.Log("role count = " + count);

            ChooseRoleState.characterListData = new CharactersListData();
            // The packet array itself is stored, not a copy, together with the offset where the
            // role records begin.
            ChooseRoleState.characterListData.raw = data;
            ChooseRoleState.characterListData.initialOffset = offset;
            ChooseRoleState.characterListData.count = count;

            // The data is set before the state change, so it is in place when ChooseRoleState is
            // entered.
            StateManager.Instance.ChangeState("ChooseRoleState");
        }

        private void OnNotifyLoginGameServer(byte[] packet)
        {
            NotifyPlayerLogin notify = Protocol.Parse<NotifyPlayerLogin>(packet, 0);
            try
            {
                LoginServerResult result = (LoginServerResult)notify.result;
                if (result == LoginServerResult.ROLE_LOGIN_RESULT_SUCCESS)
                {
                    // The token is saved on the net agent before the connection starts.
                    KgNetAgent.Instance.GameServerToken = notify.guid;
                    // A non-empty domain wins; otherwise the numeric address from the packet is
                    // turned into its text form for the connect call.
                    if (string.IsNullOrEmpty(notify.domain))
                    {
                        System.Net.IPAddress ipAddr = new System.Net.IPAddress(notify.ipAddr);
                        string ip = ipAddr.ToString();
                        KgNetAgent.Instance.ConnectGameServer(ip, notify.port, false);
                    }
                    else
                    {
                        KgNetAgent.Instance.ConnectGameServer(notify.domain, notify.port, false);
                    }
                }
                else
                {
                    // Connect tips close on every failure, including result 6, which then returns
                    // without any message box.
                    UIManager.Instance.CloseConnectTips();
                    string showStr = "failed";
                    if (result == LoginServerResult.ROLE_LOGIN_RESULT_MAINTENANCE)
                    {
                        showStr = StringsMgr.GetString("G_LOGIN_RESULT_MAINTENANCE");
                    }
                    else if (result == LoginServerResult.ROLE_LOGIN_RESULT_IS_FULL)
                    {
                        showStr = StringsMgr.GetString("G_LOGIN_RESULT_IS_FULL");
                    }
                    else
                    {
                        // Codes 6 and 7 are compared as raw numbers: 6 ends quietly, and 7 shows a
                        // fixed English text instead of a localized one.
                        if (notify.result == 6)
                        {
                            return;
                        }
                        if (notify.result == 7)
                        {
                            showStr = "protocol version error";
                        }
                        else
                        {
                            showStr = StringsMgr.GetString("G_LOGIN_RESULT_UNKNOWN");
                        }

                    }
                
                    // Uses the ServerMaintenance key like the verify failures, so dismissing the
                    // box returns to server selection.
                    UIManager.Instance.ShowMessageBox(showStr, "ServerMaintenance", eBtnType.Single);
                }
            }
            finally
            {
                Protocol.EndParse(notify);
            }
        }

        private void OnCreateRoleResponse(byte[] packet)
        {
            NewDelRoleResponse response = Protocol.Parse<NewDelRoleResponse>(packet, 0);
            try
            {
                // Any non-zero bSucceeded counts as success. Listeners get the pooled object,
                // which goes back to the pool in the finally right after the broadcast, so they
                // must copy what they need.
                if (response.bSucceeded > 0)
                {
                    Messenger<NewDelRoleResponse>.Broadcast("PlayerCreateRole", response);
                }
                else
                {
                    byte failReason = response.cFailReason;
                    switch ((CreateRoleFailReason)failReason)
                    {
                        // Role-limit failures show nothing.
                        case CreateRoleFailReason.FAIL_REASON_OVER_MAX_ROLE_PER_GATEWAY:
                        case CreateRoleFailReason.FAIL_REASON_OVER_MAX_ROLE_PER_ZONE:
                            break;
                        case CreateRoleFailReason.FAIL_REASON_NAME_FILTER:
                            // No callback key is given, so no listener from this class is tied to
                            // this box.
                            UIManager.Instance.ShowMessageBox(
                                StringsMgr.GetString("G_STR_PLAYERNAME_FILTER"),
                                "", eBtnType.Both);
                            break;
                        case CreateRoleFailReason.FAIL_REASON_NAME_EXIST:
                            UIManager.Instance.ShowMessageBox(
                                StringsMgr.GetString("G_STR_PLAYERNAME_EXIST"),
                                "", eBtnType.Both);
                            break;
                        default:
                            break;
                    }
                }
            }
            finally
            {
                Protocol.EndParse(response);
            }
        }

        private void OnNotifyPlayerQueue(byte[] packet)
        {
            QueueInfo info = Protocol.Parse<QueueInfo>(packet, 0);
            try
            {
                // Copied into fields before EndParse returns the object to the pool; the countdown
                // reads these fields later.
                mEvaTime = info.queueWaitTime;
                mPlayerQueue = info.queueIndex;
            }
            finally
            {
                Protocol.EndParse(info);
            }

            // Called after the finally, so it works only from the copied fields.
            ShowMessageBox();
        }

        void ShowMessageBox()
        {
            if (!mIsRegistMsg)
            {
                UIManager.Instance.AddMessageBoxListener(MSG_OnNotifyPlayerQueue_ClickCancel,
                    OnNotifyPlayerQueue_ClickCancel);
                mIsRegistMsg = true;
            }
            
            // Each queue packet resets the query timer, pushing the next QueryQueue at least 10 s
            // later.
            mLastQueryTime = Time.realtimeSinceStartup;

            // The first packet builds and shows the box; later packets only update the fields the
            // callback reads.
            if (mMsgBoxInfo == null)
            {
                mMsgBoxInfo = new UIMsgBox.MsgBoxInfo();

                mMsgBoxInfo.callback = MSG_OnNotifyPlayerQueue_ClickCancel;
                mMsgBoxInfo.content = "";
                mMsgBoxInfo.msgType = eMessageType.CountDown;
                mMsgBoxInfo.totalCountDownTime = 720000;
                mMsgBoxInfo.intervarTime = 1f;
                // The content callback rebuilds the text from mPlayerQueue and mEvaTime, so the
                // box shows fresh numbers without being rebuilt.
                mMsgBoxInfo.contentCallback = OnCententCallback;
                mMsgBoxInfo.titleStr = StringsMgr.GetString("Login_Queue");
                mMsgBoxInfo.okBtnStr = StringsMgr.GetString("G_STR_CANCEL");
                mMsgBoxInfo.type = eBtnType.Single;
                mMsgBoxInfo.figerDefault = false;
                UIManager.Instance.ShowMessageBox(mMsgBoxInfo);
            }
            else
            {
                // If the callback has been cleared, it is reattached and the same box is shown
                // again; otherwise nothing is redrawn here.
                if (mMsgBoxInfo.contentCallback == null)
                {
                    mMsgBoxInfo.contentCallback = OnCententCallback;
                    UIManager.Instance.ShowMessageBox(mMsgBoxInfo);
                }
            }
        }

        void OnCententCallback(float time, ref string content, ref string strOk, ref string strCancel)
        {
            // Position is shown one-based: queueIndex 0 appears as 1.
            content = string.Format(StringsMgr.GetString("G_STR_PLAYER_QUEUE_INFO"), mPlayerQueue + 1, mEvaTime);

            // mLastQueryTime changes only in ShowMessageBox, so after 10 s without a queue packet
            // each callback sends another query until the next packet resets the timer. Example:
            // last packet at 100 s, so a callback at 110.5 s sends a query.
            if (Time.realtimeSinceStartup > mLastQueryTime+10)
            {
                QueryQueue();
            }
        }
        
        void QueryQueue()
        {
            KgProtocol queryQueueState = new KgProtocol();
            // A header-only gateway packet, since KgProtocol encodes just the type byte, here 41.
            queryQueueState.ProtocolType = 41;
            KgNetAgent.Instance.Send2GateWay(queryQueueState);
        }

        void OnNotifyPlayerQueue_ClickCancel(bool ok)
        {
            // The listener is removed and the flag cleared, so the next queue packet registers it
            // again.
            UIManager.Instance.RemoveMessageBoxListener(MSG_OnNotifyPlayerQueue_ClickCancel,
                OnNotifyPlayerQueue_ClickCancel);
            mIsRegistMsg = false;
            // If UIChooseRoleEx is not open, cancel only unregisters and does not change state.
            UIChooseRoleEx ui = UIManager.Instance.GetUIByName("UIChooseRoleEx") as UIChooseRoleEx;
            if (ui != null)
            {
                ui.Return2LoginState();
            }
        }
    }
}
