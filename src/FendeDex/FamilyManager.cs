/*
 * Keeps one shared record of the player's family and his member id in it, and sends family
 * requests as server-script calls. Two inputs update the record: a binary game-server packet,
 * which fixes the member id and family id and resets the family on a change, and a Lua table,
 * which fills the family fields and member list. Both end by calling FamilyProxy.FamilyDataChange.
 * The request methods only send; nothing in them changes SelfFamily.
 */
using System;
using System.Collections;
using LuaInterface;
using Networking;

namespace FendeDex
{
    /// <summary>
    /// The player's family. Requests go to the server script "FamilyCmd" (the first argument names
    /// the request); the server answers through the Lua scripts, which hand the family data to
    /// FamilyProxy and ProcessFamilyBase. The game server's family packet (s2c_family) tells which
    /// member of which family the player is.
    /// </summary>
    public class FamilyManager
    {
        /// <summary>
        /// The single instance; the constructor is private, so this is where the shared Family
        /// lives.
        /// </summary>
        public static FamilyManager Instance = new FamilyManager();

        /// <summary>
        /// Times left of a repeated cultivation (FamilyProxy counts it down).
        /// </summary>
        public static int CultivateTimes;

        private const string ServerScript = "FamilyCmd";

        private FamilyManager()
        {
            SelfFamily = new Family();
        }

        public Family SelfFamily { get; private set; }

        // The player's member id in his family; 0 when he has none.
        public int FamilyMemberId { get; private set; }

        /// <summary>
        /// null when the player has no member id; otherwise whatever SelfFamily.GetMember returns
        /// for it.
        /// </summary>
        public FamilyMember SelfMember
        {
            get { return FamilyMemberId != 0 ? SelfFamily.GetMember(FamilyMemberId) : null; }
        }

        public FamilyPosition SelfPosition
        {
            // Visitor stands in for every case without a member record, including having no
            // family.
            get
            {
                FamilyMember member = SelfMember;
                return member != null ? member.Position : FamilyPosition.Visitor;
            }
        }

        #region receive

        /// <summary>
        /// The family packet of the game server: the variable-length head, a sub-protocol byte
        /// (1: the player's family member id, 0 when he left, and the family id).
        /// </summary>
        private class FAMILY_SELF_SYNC : VariableLengthKgProtocol
        {
            /// <summary>
            /// Only sub-protocol 1 is acted on in OnGameserverProtocol.
            /// </summary>
            public byte bySubProtocol;
            public int nMemberId;
            public uint dwFamilyId;

            /// <summary>
            /// Fields are unpacked in packet order after the head: byte, int, uint; changing the
            /// order misreads every field after it.
            /// </summary>
            protected override void Decode(PacketDecoder pd)
            {
                base.Decode(pd);
                bySubProtocol = pd.UnpackByte();
                nMemberId = pd.UnpackInt();
                dwFamilyId = pd.UnpackUInt();
            }
        }

        public static void OnGameserverProtocol(byte[] packet, int offset)
        {
            FAMILY_SELF_SYNC proto = Protocol.Parse<FAMILY_SELF_SYNC>(packet, offset);
            // EndParse sits in finally so the parsed packet is ended even on early return or an
            // exception.
            try
            {
                if (proto.bySubProtocol != 1)
                {
                    return;
                }
                // The test reads the old family id before it is overwritten below, so leaving
                // (member id 0) or moving to another family clears the old members and data; with
                // the same family id the data stays.
                if (proto.nMemberId == 0 || proto.dwFamilyId != Instance.SelfFamily.Id)
                {
                    Instance.SelfFamily.Reset();
                }
                Instance.FamilyMemberId = proto.nMemberId;
                Instance.SelfFamily.Id = proto.dwFamilyId;
                // Listeners are notified even when only the ids changed.
                FamilyProxy.FamilyDataChange();
            }
            finally
            {
                Protocol.EndParse(proto);
            }
        }

        /// <summary>
        /// The family base data from the Lua scripts: the family's fields, then "tbMember", each
        /// member's table under its member id. Lua numbers arrive as double.
        /// </summary>
        public void ProcessFamilyBase(object obj)
        {
            LuaTable t = obj as LuaTable;
            if (t == null)
            {
                // Anything that is not a LuaTable is ignored, and listeners are not notified.
                return;
            }

            Family family = SelfFamily;
            // Number turns missing keys into 0, so a missing nFamilyId sets Id to 0.
            family.Id = (uint)Number(t["nFamilyId"]);
            family.Name = (string)t["szName"] ?? "";
            family.Camp = Number(t["nCamp"]);
            family.Captain = Number(t["nCaptain"]);
            family.Announce = (string)t["szAnnounce"] ?? "";
            family.FamilyMoney = Number(t["nFamilyMoney"]);
            family.FamilyWood = Number(t["nFamilyWood"]);
            family.SelfMoney = Number(t["nSelfMoney"]);
            family.KinOffer = Number(t["nKinOffer"]);
            family.AutoAgreeAllApply = Number(t["nAutoAgree"]);
            family.JoinTongTime = Number(t["nJoinTime"]);
            family.UpgradeRemainTime = Number(t["nUpgradeRemainTime"]);
            family.DataVersion = Number(t["nDataVersion"]);
            // Lua arrays start at 1; FillInts copies at most target.Length entries and leaves the
            // array untouched when the table is missing.
            FillInts(t["tbBuildingLv"] as LuaTable, family.BuildingLv);
            FillInts(t["tbGroupLeaders"] as LuaTable, family.GroupLeaders);
            LuaTable titles = t["tbGroupTitles"] as LuaTable;
            // Entries that are not strings become null titles, and a missing table keeps the old
            // titles.
            for (int i = 0; titles != null && i < family.GroupTitles.Length; i++)
            {
                family.GroupTitles[i] = titles[i + 1] as string;
            }

            LuaTable members = t["tbMember"] as LuaTable;
            if (members != null)
            {
                foreach (DictionaryEntry d in members)
                {
                    LuaTable m = d.Value as LuaTable;
                    if (m == null)
                    {
                        continue;
                    }
                    // Table keys arrive as Lua numbers, so the member id is passed through Number.
                    FamilyMember member = family.AddMember(Number(d.Key));
                    member.PlayerId = Number(m["nPlayerId"]);
                    member.Name = (string)m["szName"] ?? "";
                    member.Level = Number(m["nLevel"]);
                    member.Faction = Number(m["nFaction"]);
                    member.Position = (FamilyPosition)Number(m["nFigure"]);
                    member.GroupIdx = Number(m["nGroup"]);
                    member.Online = Number(m["nOnline"]);
                    // Read as double and cast to long so times beyond the int range aren't cut
                    // down to 32 bits.
                    member.LastLogoutTime = (long)NumberD(m["nLastLogoutTime"]);
                    member.WeeklyContribution = Number(m["nWeeklyContribution"]);
                    member.WeeklyContributionSum = Number(m["nWeeklyContributionSum"]);
                    member.ABTitleLevel = Number(m["nABTitleLevel"]);
                    member.seekInfo = Number(m["nSeekInfo"]);
                    member.BankBouns = Number(m["nBankBonus"]);
                }
                // The base data lists every member: one it leaves out has left the family.
                foreach (int id in family.GetMemberIdLst().ToArray())
                    if (members[id] == null) family.DelMember(id);
            }

            FamilyProxy.FamilyDataChange();
        }

        private static double NumberD(object value)
        {
            return value == null ? 0 : Convert.ToDouble(value);
        }

        /// <summary>
        /// The cast truncates toward zero: 3.9 becomes 3 and -2.5 becomes -2.
        /// </summary>
        private static int Number(object value)
        {
            return (int)NumberD(value);
        }

        /// <summary>
        /// Element i is taken from Lua index i + 1; a missing entry becomes 0.
        /// </summary>
        private static void FillInts(LuaTable t, int[] target)
        {
            for (int i = 0; t != null && i < target.Length; i++)
            {
                target[i] = Number(t[i + 1]);
            }
        }

        #endregion

        #region query

        /// <summary>
        /// True only when the player has a member id and FamilyProxy lists at least one skill that
        /// can be upgraded.
        /// </summary>
        public bool HasMilitarySkillUpgrage()
        {
            return FamilyMemberId != 0 && FamilyProxy.mCanUpgradeSkillIds.Count > 0;
        }

        #endregion

        #region requests

        /// <summary>
        /// Puts the request name before the arguments: Call("AppointGroupLeader", 12, 2) sends
        /// ["AppointGroupLeader", 12, 2] to FamilyCmd, and a call with no arguments sends just the
        /// name.
        /// </summary>
        private static void Call(string request, params object[] args)
        {
            object[] values = new object[args.Length + 1];
            values[0] = request;
            Array.Copy(args, 0, values, 1, args.Length);
            RemoteProcedureCall.CallServerScript(ServerScript, values);
        }

        /// <summary>
        /// Each wrapper just sends its request and returns; any result reaches the client later
        /// through ProcessFamilyBase or the Lua side.
        /// </summary>
        public void ShowFamilyList(int page) { Call("ShowFamilyList", page); }
        public void ShowSelfFamilyInfo() { Call("ShowSelfFamilyInfo"); }
        public void ShowApplications() { Call("ShowApplications"); }
        public void ShowInvite() { Call("ShowInvite"); }
        public void ShowHistory() { Call("ShowHistory"); }
        public void ShowDonateInfo() { Call("ShowDonateInfo"); }
        public void ShowBankBonusInfo() { Call("ShowBankBonusInfo"); }
        public void ShowActivityInfo() { Call("ShowActivityInfo"); }
        public void ShowFamilyBattleCityInfo() { Call("ShowFamilyBattleCityInfo"); }
        public void GetFamilyBattleLordInfo() { Call("GetFamilyBattleLordInfo"); }
        public void ShowCultivateInfo() { Call("ShowCultivateInfo"); }
        /// <summary>
        /// With a skill id, the server gets it as a second argument after the request name.
        /// </summary>
        public void ShowCultivateInfo(int skillId) { Call("ShowCultivateInfo", skillId); }

        public void CreateFamily(string name, string announce) { Call("CreateFamily", name, announce); }
        public void ApplyFamily(uint familyId) { Call("ApplyFamily", familyId); }
        public void ReplyApplication(int playerId, int agree) { Call("ReplyApplication", playerId, agree); }
        public void AutoAgreeAllApply(int agree) { Call("AutoAgreeAllApply", agree); }
        public void InvitePlayer(string name) { Call("InvitePlayer", name); }
        public void ReplyInvite(uint familyId, int agree) { Call("ReplyInvite", familyId, agree); }
        public void QuitFamily() { Call("QuitFamily"); }
        public void DissolveFamily() { Call("DissolveFamily"); }
        public void ExpelMember(int memberId) { Call("ExpelMember", memberId); }
        public void AssignCaptain(int memberId) { Call("AssignCaptain", memberId); }
        public void AppointViceCaptain(int memberId) { Call("AppointViceCaptain", memberId); }
        public void DismissViceCaptain(int memberId) { Call("DismissViceCaptain", memberId); }
        public void AppointGroupLeader(int memberId, int groupIndex) { Call("AppointGroupLeader", memberId, groupIndex); }
        public void DismissGroupLeader(int memberId, int groupIndex) { Call("DismissGroupLeader", memberId, groupIndex); }
        public void InviteGroupMember(string name) { Call("InviteGroupMember", name); }
        public void ReplyGroupInvite(int inviterMemberId, int agree) { Call("ReplyGroupInvite", inviterMemberId, agree); }
        public void ExpelGroupMember(int memberId) { Call("ExpelGroupMember", memberId); }
        public void QuitGroup() { Call("QuitGroup"); }
        public void ChangeGroupName(string name) { Call("ChangeGroupName", name); }
        public void PublishAnnounce(string announce) { Call("PublishAnnounce", announce); }
        public void SendFamilyMail(string text, int mailType) { Call("SendFamilyMail", text, mailType); }
        public void UpgradeBuilding(int building) { Call("UpgradeBuilding", building); }
        public void Donate() { Call("Donate"); }
        public void SetBankBonus(int percent, int contribution) { Call("SetBankBonus", percent, contribution); }
        public void GetBonus() { Call("GetBonus"); }
        /// <summary>
        /// Passes state as a bool and times as given; CultivateTimes is not set here.
        /// </summary>
        public void Cultivate(int skillId, bool state, int times) { Call("Cultivate", skillId, state, times); }
        public void CallRequestTrans(int level, int playerId) { Call("CallRequestTrans", level, playerId); }
        public void AcceptSummon(uint playerId) { Call("AcceptSummon", playerId); }
        public void EnterTerritory() { Call("EnterTerritory"); }
        public void ExitTerritory() { Call("ExitTerritory"); }
        public void CompeteCity(int cityId, int round) { Call("CompeteCity", cityId, round); }
        public void EnterFamilyBattleCity(int cityId) { Call("EnterFamilyBattleCity", cityId); }

        #endregion
    }
}
