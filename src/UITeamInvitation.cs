/*
 * Invite panel that lists players the captain can invite, grouped by a search type picked from
 * buttons on the left. Open builds those type buttons once, then RefreshSearchPlayerList collects
 * candidates for the current type into mSearchPlayerList. One UITeamInvitationItem row is built
 * per candidate, after which the list is cleared. Invite times are kept per name, so each row asks
 * CanInvite when it is built and calls InvitePlayer when clicked.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class UITeamInvitation : MonoBehaviour
{
    public List<eShowSearchPlayerType> mSearchTypeList = new List<eShowSearchPlayerType>();
    public UIGrid mSearchTypeGrid;
    public UIButton mSearchTypeTmp;

    public UIScrollView mSearchPlayerView;
    public UIGrid mSearchPlayerGrid;
    public UITeamInvitationItem mSearchPlayerTmp;

    public UILabel mNoPlayerTips;

    /// <summary>
    /// The starting type must appear in mSearchTypeList, because OnClickEvent looks up its button
    /// in mSearchTypeBtns.
    /// </summary>
    private eShowSearchPlayerType mCurSearchType = eShowSearchPlayerType.Around;
    private List<Team.PlayerBaseInfo> mSearchPlayerList = new List<Team.PlayerBaseInfo>();
    /// <summary>
    /// Last invite time per player name; each new invite overwrites the entry.
    /// </summary>
    private Dictionary<string, float> mSearchPlayerInvitTime = new Dictionary<string, float>();

    private Dictionary<eShowSearchPlayerType, UIButton> mSearchTypeBtns = new Dictionary<eShowSearchPlayerType, UIButton>();

    private bool mInit;

    public void Open()
    {
        gameObject.SetActive(true);
        if (!mInit)
            Init();
        RefreshSearchPlayerList();
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }

    public void InvitePlayer(string playerName)
    {
        // The time is stored before the request is sent, so rows built later already show the
        // player as invited.
        mSearchPlayerInvitTime[playerName] = Time.time;
        ProtocolFuns.JoinTeam(playerName, 0);
    }

    //是否可以邀请
    public bool CanInvite(string playerName)
    {
        float invitTime;
        mSearchPlayerInvitTime.TryGetValue(playerName, out invitTime);
        // A player may be invited again only after more than 10 seconds. For example, invited at
        // t=50: at t=58 the gap is 8, so no; at t=61 it is 11, so yes.
        return (Time.time - invitTime > 10.0f);
    }
    public void OnClickEvent(GameObject obj)
    {
        string[] names = obj.name.Split('_');
        // The button name is "type_<member>", set in InitCallBack, so the part after the
        // underscore parses back to the type.
        eShowSearchPlayerType searchType = (eShowSearchPlayerType)System.Enum.Parse(typeof(eShowSearchPlayerType), names[1]);
        // Clicking the type that is already selected does nothing. Otherwise the old button is
        // drawn unselected, the new one selected, and the list is rebuilt.
        if (mCurSearchType != searchType)
        {
            SetSearchBtn(mSearchTypeBtns[mCurSearchType], mCurSearchType, false);
            mCurSearchType = searchType;
            SetSearchBtn(mSearchTypeBtns[mCurSearchType], mCurSearchType, true);
            RefreshSearchPlayerList();
        }
    }

    void Init()
    {
        if (!mInit)
        {
            mInit = true;
            //初始化左侧类型按钮
            UIHelper.InitItem<UIButton>(mSearchTypeGrid.transform, mSearchTypeTmp, mSearchTypeList.Count, InitCallBack);
            mSearchTypeGrid.Reposition();
        }
    }
    void InitCallBack(UIButton btn, int index)
    {
        if (index >= 0 && index < mSearchTypeList.Count)
        {
            eShowSearchPlayerType type = mSearchTypeList[index];
            SetSearchBtn(btn, type, type == mCurSearchType);
            // The name must match the format parsed in OnClickEvent, and the button is stored so
            // later selection changes can find it.
            btn.name = string.Format("type_{0}", type);
            mSearchTypeBtns[type] = btn;
        }
    }

    void RefreshSearchPlayerList()
    {
        mSearchPlayerList.Clear();
        //根据不同搜索条件搜索
        if (mCurSearchType == eShowSearchPlayerType.Around)
        {
            IEnumerator<KeyValuePair<uint, Npc>> it = NpcSet.instance.Npcs.GetEnumerator();
            while (it.MoveNext())
            {
                // Nearby candidates are scene NPCs of player kind that have no team state.
                if (it.Current.Value.kind == NpcKind.Player &&
                    it.Current.Value.teamState == enumPLAYER_TEAM_STATE.emPLAYER_TEAM_STATE_NONE)
                {
                    Team.PlayerBaseInfo info = new Team.PlayerBaseInfo();
                    Npc player = it.Current.Value;
                    info.mPlayerName = player.name;
                    info.mPlayerLvl = player.level;
                    info.mPlayerFaction = player.factionId;
                    info.mTitleLvl = player.honorLevel;
                    mSearchPlayerList.Add(info);
                }                             
            }
        }
        else if (mCurSearchType == eShowSearchPlayerType.Friend)
        {
            List<Relations.KRelationList.RoleRelation> lst = Relations.KRelationList.Instance.GetRelationByType(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
            for (int i = 0; i < lst.Count; ++i)
            {
                // Only entries with nRole 0 that are online and not already teammates are listed.
                if (lst[i].nRole == 0)
                {
                    Relations.KRelationInfo info = lst[i].info;
                    if (info.nOnline > 0 && TeamMgr.Instance.GetTeammate(info.szRelation) == null)
                    {
                        Team.PlayerBaseInfo itemInfo = new Team.PlayerBaseInfo();
                        itemInfo.mPlayerName = info.szRelation;
                        itemInfo.mPlayerLvl = info.wLevel;
                        itemInfo.mTitleLvl = info.byTitle;
                        itemInfo.mPlayerFaction = info.byFaction;
                        mSearchPlayerList.Add(itemInfo); 
                    }
                }
            }
        }
        else if (mCurSearchType == eShowSearchPlayerType.Kin)
        {
            FendeDex.Family family = FendeDex.FamilyManager.Instance.SelfFamily;
            // Without a family, meaning an Id of 0 or less, no candidates are added and the tip
            // reads "你還沒有家族".
            if (family.Id > 0)
            {
                List<int> memberIds = family.GetMemberIdLst();
                for (int i = 0; i < memberIds.Count; ++i)
                {
                    FendeDex.FamilyMember member = family.GetMember(memberIds[i]);
                    if (member.Online > 0 && TeamMgr.Instance.GetTeammate(member.Name)==null)
                    {
                        Team.PlayerBaseInfo info = new Team.PlayerBaseInfo();
                        info.mPlayerName = member.Name;
                        info.mPlayerLvl = member.Level;
                        info.mTitleLvl = member.ABTitleLevel;
                        info.mPlayerFaction = member.Faction;
                        mSearchPlayerList.Add(info);
                    }
                }
            } 
        }
        // Any other type, such as Tong, has no branch above, so it shows an empty list and the tip
        // keeps its previous text.
        ShowNoPlayerTips(mSearchPlayerList.Count == 0);
        UIHelper.InitItem<UITeamInvitationItem>(mSearchPlayerGrid.transform, mSearchPlayerTmp, mSearchPlayerList.Count, SearchPlayerListCallBack);
        mSearchPlayerGrid.Reposition();
        mSearchPlayerView.ResetPosition();
        // The rows are already built from the list during InitItem, so clearing it here only drops
        // the candidate data.
        mSearchPlayerList.Clear();
    }

    void ShowNoPlayerTips(bool show)
    {
        if (mNoPlayerTips)
        {
            if (show)
            {
                if(mCurSearchType == eShowSearchPlayerType.Around)
                    mNoPlayerTips.text = "附近還沒有可邀請的玩家";
                else if(mCurSearchType == eShowSearchPlayerType.Friend)
                    mNoPlayerTips.text = "你還沒有線上好友可邀請";
                else if(mCurSearchType == eShowSearchPlayerType.Kin)
                    mNoPlayerTips.text = FendeDex.FamilyManager.Instance.SelfFamily.Id>0?"你還沒有線上家族成員可邀請":"你還沒有家族";            
            }
            // The label's parent is what is shown or hidden, so the tip's background appears with
            // it.
            mNoPlayerTips.transform.parent.gameObject.SetActive(show);
        }
    }

    void SearchPlayerListCallBack(UITeamInvitationItem item, int index)
    {
        if (index >= 0 && index < mSearchPlayerList.Count)
        {
            item.Init(mSearchPlayerList[index]);
        }
    }

    void SetSearchBtn(UIButton btn,eShowSearchPlayerType type,bool sel)
    {
        UILabel lbl = btn.transform.GetChild(0).GetComponent<UILabel>();
        string typeStr = GetSearchTypeStr(type);

        // The sprite marks the selection, and the label text is rewritten on every call.
        btn.normalSprite = sel ? "shaixuan1" : "shaixuan2";
        lbl.text = typeStr;
    }

    string GetSearchTypeStr(eShowSearchPlayerType type)
    {
        switch (type)
        {
            case eShowSearchPlayerType.Around:
                return "附近玩家";
            case eShowSearchPlayerType.Friend:
                // The space between the two characters is part of the shown label text.
                return "好" + " " + "友";
            case eShowSearchPlayerType.Kin:
                return "家" + " " + "族";
            case eShowSearchPlayerType.Tong:
                return "幫" + " " + "會";
        }
        // Any type without a case gets an empty label.
        return "";
    }
}
