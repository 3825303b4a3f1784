/*
 * Receives string callbacks from the YouMe voice SDK on a Unity GameObject and turns them into UI,
 * audio and anchor lookups. OnEvent splits each event string into event type, error code, channel
 * and user id, then reacts to a successful init or join, leaving, failures and another member
 * turning on their mic. Joining mutes game audio, turns on the speaker and asks IMManager for the
 * anchor list, while a remote mic coming on asks IMManager for that user's anchor info.
 * OnRequestRestApi parses JSON replies and uses the reply's request id to decide whether it holds
 * one anchor's details or the anchor schedule.
 */
using UnityEngine;
using YouMe;

public class YouMeListener : MonoBehaviour {

    /// <summary>
    /// A reply whose requestid equals this value is handled as a single-anchor lookup;
    /// anchorListRequestId below marks a schedule reply, so the two values must differ.
    /// </summary>
    public static int anchorInfoRequestId = -10001;
    public static int anchorListRequestId = -10002;
    public static ulong giftSerialId = 0;
    public static ulong chatToAnchorQuestId = 0;
	void Awake () {
        // Hands the SDK this GameObject's name as its callback target, so renaming the object
        // changes which object the SDK is told about.
        YouMeVoiceAPI.GetInstance().SetCallback(gameObject.name);
	}

    //注释： 当有事件发生时该接口被调用
    public void OnEvent(string strParam)
	{
        // A limit of four parts keeps any commas after the third one inside the user id, e.g.
        // "5,0,room1,u,1" gives user id "u,1".
        string[] strParams = strParam.Split(new char[]{','}, 4);
        if (strParams == null)
        {
            return;
        }
        // The first two fields are integers cast straight to the SDK's event and error enums.
        YouMeEvent eventType = (YouMeEvent)(int.Parse(strParams[0]));
        YouMeErrorCode error = (YouMeErrorCode)(int.Parse(strParams[1]));
        string channelID = strParams[2];
        string strUserID = strParams[3];
        
        switch (eventType)
        {
            case YouMeEvent.YOUME_EVENT_INIT_FAILED:
                // openAnchor is cleared only when the main UI exists.
                if (UIManager.Instance.mUIMain != null)
                {
                    UIManager.Instance.mUIMain.openAnchor = false;
                }                
                Debug.LogError(string.Format("Youme SDK init failed,error code {0}", error));
                break;
            case YouMeEvent.YOUME_EVENT_JOIN_OK://入会成功，可以发布音视频
                {
                    UIManager.Instance.PushScreenTip("您已進入主播房間");//入会成功
                    Debug.Log("YOUME_EVENT_JOIN_OK：" + strParam);
                    //关闭背景音乐
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().TurnOffAudioAndMusic(true);
                    //入房间开启扬声器
                    YouMeVoiceAPI.GetInstance().SetSpeakerMute(false);//开启扬声器
                    // Requesting the anchor list is the last step after a successful join.
                    IMManager.Instance.GetAnchorList();

                    break;
                }
            case YouMeEvent.YOUME_EVENT_LEAVED_ALL:
                {//离开语音频道
                    //打开背景音乐               
                    ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().TurnOffAudioAndMusic(false);
                    break;
                }
            case YouMeEvent.YOUME_EVENT_JOIN_FAILED://入会失败
                {
                    Debug.LogError(string.Format("Youme SDK Join failed,error code {0}", error));
                    break;
                }
            case YouMeEvent.YOUME_EVENT_OTHERS_MIC_ON://成员打开自己的麦克风
                //发现有主播上线
                IMManager.Instance.GetAnchorInfoById(strUserID);
                break;
            // These events need no handling; any event not named here reaches the default branch
            // and is only logged.
            case YouMeEvent.YOUME_EVENT_INIT_OK:
            case YouMeEvent.YOUME_EVENT_LEAVED_ONE:
            case YouMeEvent.YOUME_EVENT_RECONNECTING:
            case YouMeEvent.YOUME_EVENT_RECONNECTED:
            case YouMeEvent.YOUME_EVENT_REC_FAILED:
            case YouMeEvent.YOUME_EVENT_OTHERS_MIC_OFF:
            case YouMeEvent.YOUME_EVENT_OTHERS_SPEAKER_ON:
            case YouMeEvent.YOUME_EVENT_OTHERS_SPEAKER_OFF:
            case YouMeEvent.YOUME_EVENT_OTHERS_VOICE_ON:
            case YouMeEvent.YOUME_EVENT_OTHERS_VOICE_OFF:
            case YouMeEvent.YOUME_EVENT_MY_MIC_LEVEL:
            case YouMeEvent.YOUME_EVENT_MIC_CTR_ON:
            case YouMeEvent.YOUME_EVENT_MIC_CTR_OFF:
            case YouMeEvent.YOUME_EVENT_SPEAKER_CTR_ON:
            case YouMeEvent.YOUME_EVENT_SPEAKER_CTR_OFF:
            case YouMeEvent.YOUME_EVENT_LISTEN_OTHER_ON:
            case YouMeEvent.YOUME_EVENT_LISTEN_OTHER_OFF:
                break;
            default:
                {
                    Debug.Log("OnRequestRestApi:" + strParam);
                    break;
                } 
        }
	}

    //获取正在排班中的主播信息
    public void OnRequestRestApi(string strParam) {
        Debug.Log("OnRequestRestApi:" + strParam);
        /*
         * strParam格式：{\"error\":0,\"requestid\":-1,\"result\":\"\"}
         * error- 表示结果，0表示成功结果
         * requestId - 通过 RequestRestApi 传入的requestId;
         * result - 服务器返回的内容
        */
        JsonData heJson = JsonMapper.ToObject(strParam);
        // ToJson yields the error's JSON text, such as "0", which is then parsed as an integer.
        string strError = heJson["error"].ToJson();
        YouMeErrorCode error = (YouMeErrorCode)int.Parse(strError);
        // Any failure is reported as no anchor online and resets the anchor panel, whichever
        // request it answered.
        if (error != YouMeErrorCode.YOUME_SUCCESS){
            UIManager.Instance.PushScreenTip("對不起，當前沒有主播線上");
            UIManager.Instance.mUIMain.SetAnchorInfo("休息中", false);
            return;
        }
        // The result is itself JSON text nested in the reply, so it is parsed a second time below.
        string strResult = (string)heJson["result"];//根据id查询到的主播信息
        int requestId = int.Parse(heJson["requestid"].ToJson());
        Debug.Log("requestId:" + requestId);
        Debug.Log("result:" + strResult);

        //此处处理接口返回值
        if (requestId == anchorInfoRequestId){
            // An empty result means the requested anchor is offline, so the panel is reset to
            // resting.
            if (string.IsNullOrEmpty(strResult)) {
                UIManager.Instance.PushScreenTip("當前主播不線上");
                //清除掉当前头像
                UIManager.Instance.mUIMain.SetAnchorInfo("休息中", false);
                return;
            }
            JsonData sheResult = JsonMapper.ToObject(strResult);
            string nickName = (string)sheResult["Nickname"];
            IMManager.curAnchorName = nickName;
            if (UIManager.Instance.mUIMain != null){
                // The name is wrapped in a colour markup pair before display.
                UIManager.Instance.mUIMain.SetAnchorInfo(string.Format("[E407FB]主播:{0}[-]", nickName), true);
            }
        }
        else if (requestId == anchorListRequestId){
            if (string.IsNullOrEmpty(strResult)) {
                UIManager.Instance.PushScreenTip("今日排班已結束");
                return;
            }
            JsonData shePlan = JsonMapper.ToObject(strResult);
            JsonData sheJson_1 = shePlan["Sche"];//json对象   创建用户对象列表
            // The list is cleared before Sche is checked, so a reply without a schedule leaves it
            // empty.
            IMManager.Instance.lisAnchorInfo.Clear();
            if (sheJson_1 == null) {
                UIManager.Instance.PushScreenTip("當前沒有主播線上,點擊離開房間");
                UIManager.Instance.mUIMain.SetAnchorInfo("休息中", false);
                return;
            }            
            // Each schedule entry becomes one AnchorInfo whose four fields are read as strings.
            for (int i = 0; i < sheJson_1.Count; i++) {
                JsonData latestJson = sheJson_1[i];
                IMManager.AnchorInfo info = new IMManager.AnchorInfo();
                info.anchorId = (string)latestJson["AnchorID"];
                info.beginTime = (string)latestJson["BeginTime"];
                info.endTime = (string)latestJson["EndTime"];
                info.GameId = (string)latestJson["GameID"];
                IMManager.Instance.lisAnchorInfo.Add(info);
            }
            // Runs once, after every schedule entry has been added.
            IMManager.Instance.getAnchorInfo();
        }
    }

    public void OnMemberChange(string strParam)
    {
    }
}
