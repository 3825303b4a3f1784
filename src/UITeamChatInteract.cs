/*
 * Builds a team-recruitment chat message from the current team target. It either posts the message
 * to the recruit channel or passes it to an interaction button. GetChatInfo produces the message
 * text and a team-info link, and both SendChat and OnClickEvent use it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UITeamChatInteract : UIInteractBase
{
    /// <summary>
    /// Opening the panel posts straight to the recruit channel.
    /// </summary>
    public void Open()
    {
        this.SendChat(ChannelType.Recruit);
    }

    public override void Close()
    {
        base.Close();
        base.gameObject.SetActive(false);
    }

    /// <summary>
    /// The clicked object's name carries the button type between its first and second underscores,
    /// and that segment is parsed as an eInteractBtnType. A name with no underscore, or an unknown
    /// type, throws. The message text and link are passed as the event's two arguments, and then
    /// the panel closes.
    /// </summary>
    public void OnClickEvent(GameObject obj)
    {
        string[] array = obj.name.Split(new char[]
        {
            '_'
        });
        eInteractBtnType type = (eInteractBtnType)Enum.Parse(typeof(eInteractBtnType), array[1]);
        ChatInputLinkInfo info = null;
        string text = null;
        this.GetChatInfo(out text, out info);
        InteractBtnManager.Instance.DoBtnEvent(type, new object[]
        {
            text,
            info
        });
        this.Close();
    }

    private void SendChat(ChannelType type)
    {
        // When no target description is chosen, nothing is sent and a screen tip is shown instead.
        if (string.IsNullOrEmpty(TeamMgr.Instance.CurTargetInfo.mSubActDes))
        {
            UIManager.Instance.PushScreenTip("請先選擇隊伍目標");
        }
        else
        {
            ChatInputLinkInfo chatInputLinkInfo = null;
            string text = null;
            this.GetChatInfo(out text, out chatInputLinkInfo);
            string tip = "";
            // tip receives the channel's display name for use in the success message.
            UIChat.getChannelInfo(type, out tip);
            List<ChatInputLinkInfo> list = new List<ChatInputLinkInfo>();
            list.Add(chatInputLinkInfo);
            // The success tip appears only when ChatManager reports that the send went through.
            if (ChatManager.instance.SendChat(type, "", text, list))
            {
                UIManager.Instance.PushScreenTip(string.Format("組隊資訊已發送到{0}頻道", tip));
            }
        }
    }

    private void GetChatInfo(out string text, out ChatInputLinkInfo info)
    {
        info = ChatManager.GetLinkInfo(eChatLinkType.teamInfo, null);
        TeamTargetInfo curTargetInfo = TeamMgr.Instance.CurTargetInfo;
        // With no target description the text is just the bracketed link. Otherwise the text
        // starts empty and the full recruitment line is built below.
        text = ((string.IsNullOrEmpty(curTargetInfo.mSubActDes)) ? string.Format("[{0}]", ChatManager.GetChatLinkDes(info)) : "");
        if (string.IsNullOrEmpty(text))
        {
            string jobNames = "";
            List<int> curTargetFactionNeed = TeamMgr.Instance.CurTargetFactionNeed;
            // A list of zero or five faction entries uses the fixed all-jobs label. Any other list
            // joins the faction names with the list separator, so factions 1 and 3 give their two
            // names separated by it.
            if (curTargetFactionNeed.Count == 0 || curTargetFactionNeed.Count == 5)
            {
                jobNames = "全職業";
            }
            else
            {
                for (int i = 0; i < curTargetFactionNeed.Count; i++)
                {
                    string factionName = FactionSetting.Instance.GetFactionName((byte)curTargetFactionNeed[i]);
                    if (string.IsNullOrEmpty(jobNames))
                    {
                        jobNames = factionName;
                    }
                    else
                    {
                        jobNames = string.Format("{0}、{1}", jobNames, factionName);
                    }
                }
            }
            // The level range reads min-max, for example 30-40.
            string levelRange = string.Format("{0}-{1}", curTargetInfo.mLevelRange.nMin, curTargetInfo.mLevelRange.nMax);
            text = string.Format("{0}組隊中，需求{1}級{2}玩家[{3}]", new object[]
            {
                curTargetInfo.mSubActDes,
                levelRange,
                jobNames,
                ChatManager.GetChatLinkDes(info)
            });
        }
    }
}
