// Stands in for the YouMe voice SDK (YouMeVoiceAPI): one voice channel at a time, run in this process.
// Events go, as the SDK sends them, to OnEvent("event,error,channel,user") and OnRequestRestApi(json) of
// the object named in SetCallback, on the next frame. There is no anchor schedule server here, so a
// REST request answers with an empty result.
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace YouMe
{
    public enum YouMeEvent
    {
        YOUME_EVENT_INIT_OK,
        YOUME_EVENT_INIT_FAILED,
        YOUME_EVENT_JOIN_OK,
        YOUME_EVENT_JOIN_FAILED,
        YOUME_EVENT_LEAVED_ONE,
        YOUME_EVENT_LEAVED_ALL,
        YOUME_EVENT_RECONNECTING,
        YOUME_EVENT_RECONNECTED,
        YOUME_EVENT_REC_FAILED,
        YOUME_EVENT_OTHERS_MIC_ON,
        YOUME_EVENT_OTHERS_MIC_OFF,
        YOUME_EVENT_OTHERS_SPEAKER_ON,
        YOUME_EVENT_OTHERS_SPEAKER_OFF,
        YOUME_EVENT_OTHERS_VOICE_ON,
        YOUME_EVENT_OTHERS_VOICE_OFF,
        YOUME_EVENT_MY_MIC_LEVEL,
        YOUME_EVENT_MIC_CTR_ON,
        YOUME_EVENT_MIC_CTR_OFF,
        YOUME_EVENT_SPEAKER_CTR_ON,
        YOUME_EVENT_SPEAKER_CTR_OFF,
        YOUME_EVENT_LISTEN_OTHER_ON,
        YOUME_EVENT_LISTEN_OTHER_OFF,
    }

    public enum YouMeErrorCode
    {
        YOUME_SUCCESS = 0,
        YOUME_ERROR_INVALID_PARAM = -2,
        YOUME_ERROR_NOT_INIT = -3,
        YOUME_ERROR_WRONG_STATE = -5,
    }

    public sealed class YouMeVoiceAPI
    {
        private static readonly YouMeVoiceAPI instance = new YouMeVoiceAPI();
        private string callbackObject;
        private bool initialized;
        private string channelID;
        private string userID;

        public static YouMeVoiceAPI GetInstance()
        {
            return instance;
        }

        /// <summary>Names the object whose OnEvent and OnRequestRestApi get the SDK's events.</summary>
        public void SetCallback(string objectName)
        {
            callbackObject = objectName;
        }

        public YouMeErrorCode Init(string appKey, string appSecret)
        {
            if (string.IsNullOrEmpty(appKey))
                return YouMeErrorCode.YOUME_ERROR_INVALID_PARAM;
            initialized = true;
            SendEvent(YouMeEvent.YOUME_EVENT_INIT_OK, YouMeErrorCode.YOUME_SUCCESS, "", "");
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        /// <summary>Joins one channel; JOIN_OK follows on the next frame.</summary>
        public YouMeErrorCode JoinChannelSingleMode(string userID, string channelID)
        {
            if (!initialized)
                return YouMeErrorCode.YOUME_ERROR_NOT_INIT;
            if (string.IsNullOrEmpty(userID) || string.IsNullOrEmpty(channelID))
                return YouMeErrorCode.YOUME_ERROR_INVALID_PARAM;
            if (this.channelID != null)
                return YouMeErrorCode.YOUME_ERROR_WRONG_STATE;
            this.userID = userID;
            this.channelID = channelID;
            SendEvent(YouMeEvent.YOUME_EVENT_JOIN_OK, YouMeErrorCode.YOUME_SUCCESS, channelID, userID);
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        public string GetChannelID()
        {
            return channelID;
        }

        /// <summary>There is no sound out here.</summary>
        public void SetSpeakerMute(bool mute)
        {
        }

        /// <summary>Answers through OnRequestRestApi with the request's id; no schedule server is here, so the result is empty.</summary>
        public YouMeErrorCode RequestRestApi(string command, string queryBody, ref int requestID)
        {
            if (!initialized)
                return YouMeErrorCode.YOUME_ERROR_NOT_INIT;
            JObject answer = new JObject();
            answer["error"] = (int)YouMeErrorCode.YOUME_SUCCESS;
            answer["requestid"] = requestID;
            answer["result"] = "";
            Send("OnRequestRestApi", answer.ToString(Newtonsoft.Json.Formatting.None));
            return YouMeErrorCode.YOUME_SUCCESS;
        }

        private void SendEvent(YouMeEvent evt, YouMeErrorCode error, string channel, string user)
        {
            Send("OnEvent", string.Format("{0},{1},{2},{3}", (int)evt, (int)error, channel, user));
        }

        private void Send(string method, string param)
        {
            string target = callbackObject;
            SdkPump.Answer(delegate
            {
                GameObject listener = target == null ? null : GameObject.Find(target);
                if (listener != null)
                    listener.SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
            });
        }
    }
}
