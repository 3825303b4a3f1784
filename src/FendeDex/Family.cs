/*
 * Holds a family's (guild's) client-side state: its settings, funds, building levels and a member
 * table. Members live in a dictionary keyed by id and in an id list that keeps the order they were
 * added. Add and delete update both together. Every summing or filtering method walks the list and
 * looks each id up in the dictionary. Reset empties the members and zeroes the money before new
 * data is filled in.
 */
using System.Collections.Generic;

namespace FendeDex
{
    public class Family
    {
        public int Level
        {
            // Level is read from the first building level.
            get { return BuildingLv[0]; }
        }

        //阵营
        public int Camp { get; set; }

        //族长Id
        public int Captain { get; set; }

        //副族长Id
        public int[] ViceCaptain
        {
            get
            {
                // Members are scanned in the order they were added, and up to two slots are
                // filled; a slot with no vice captain stays 0.
                int[] viceIdArray = new int[2];
                int amount = 0;
                for (int i = 0, length = _mAllMemberIdLst.Count; i < length; i++)
                {
                    FamilyMember curMember = _mAllMember[_mAllMemberIdLst[i]];
                    if (curMember != null && curMember.Position == FamilyPosition.VICE_CAPTAIN)
                    {
                        viceIdArray[amount++] = curMember.Id;
                    }
                }
                return viceIdArray;
            }
        }

        //堂主Id
        public int[] GroupLeaders { get; set; }

        //名字
        private string _Name = "";

        public string Name
        {
            get { return _Name; }
            set
            {
                // Setting the name also writes the local player's NPC family name, so that player
                // object must exist first.
                global::Player.me.GetNpc().FamilyName = value;
                _Name = value;
            }
        }

        //所有帮会成员
        private readonly Dictionary<int, FamilyMember> _mAllMember;

        /// <summary>
        /// Kept in step with _mAllMember: an id present in one must be present in the other, or the
        /// lookups in the loops below fail.
        /// </summary>
        private readonly List<int> _mAllMemberIdLst;

        public int[] BuildingLv;

        //修炼剩余时间
        public int UpgradeRemainTime { get; set; }

        //宣言
        public string Announce { get; set; }

        //数据版本号
        public int DataVersion;
        public string[] GroupTitles;

        //帮会id
        public uint Id;

        //帮会资金
        public int FamilyMoney;

        //帮会木材
        public int FamilyWood;

        //个人资金
        public int SelfMoney;

        //个人贡献
        public int KinOffer { get; set; }

        //是否自动同意所有入族申请
        public int AutoAgreeAllApply;

        //加入珑城时间 用于时间限制是否可以参加商帮
        public int JoinTongTime { get; set; }

        public Family()
        {
            _mAllMember = new Dictionary<int, FamilyMember>();
            _mAllMemberIdLst = new List<int>();
            DataVersion = -1;
            GroupTitles = new string[4];
            GroupLeaders = new int[4];
            // The constructor leaves every building level at 0, while Reset sets them to 1.
            BuildingLv = new int[5];
        }

        //重置帮会
        public void Reset()
        {
            // Reset leaves Camp, Captain, Name, Announce, KinOffer, UpgradeRemainTime,
            // AutoAgreeAllApply and JoinTongTime unchanged.
            _mAllMember.Clear();
            _mAllMemberIdLst.Clear();
            DataVersion = -1;
            SelfMoney = FamilyMoney = FamilyWood = 0;
            Id = 0;
            GroupTitles = new string[4];
            GroupLeaders = new int[4];
            BuildingLv = new[] {1, 1, 1, 1, 1};
        }

        //是否存在成员
        public bool HasMember(int nMemberId)
        {
            return _mAllMember.ContainsKey(nMemberId);
        }

        //根据ID获取成员
        public FamilyMember GetMember(int nMemberId)
        {
            return _mAllMember.GetValue(nMemberId);
        }

        //添加成员
        public FamilyMember AddMember(int nMemberId)
        {
            // An id that is already a member returns the existing entry, and no duplicate goes
            // into the id list.
            if (!_mAllMember.ContainsKey(nMemberId))
            {
                var familyMember = new FamilyMember(nMemberId);
                _mAllMember.Add(nMemberId, familyMember);
                _mAllMemberIdLst.Add(nMemberId);
            }
            return _mAllMember[nMemberId];
        }

        //删除成员
        public int DelMember(int nMemberId)
        {
            // Returns 1 when the member was removed and 0 when the id was not a member.
            if (_mAllMember.ContainsKey(nMemberId))
            {
                _mAllMemberIdLst.Remove(nMemberId);
                _mAllMember.Remove(nMemberId);
                return 1;
            }
            return 0;
        }

        //获取成员数
        public int GetMemberCount()
        {
            return _mAllMember.Count;
        }

        //获取成员ID列表
        public List<int> GetMemberIdLst()
        {
            // This returns the internal list, not a copy; changing it directly puts it out of step
            // with _mAllMember.
            return _mAllMemberIdLst;
        }

        //获取全体成员周贡献
        public int GetWeeklyContribution()
        {
            int res = 0;
            for (int i = 0, length = _mAllMemberIdLst.Count; i < length; i++)
            {
                res += _mAllMember[_mAllMemberIdLst[i]].WeeklyContribution;
            }
            return res;
        }

        //获取个人周贡献总和
        public int GetWeeklyContributionSum()
        {
            int res = 0;
            for (int i = 0, length = _mAllMemberIdLst.Count; i < length; i++)
            {
                res += _mAllMember[_mAllMemberIdLst[i]].WeeklyContributionSum;
            }
            return res;
        }

        //获取小组成员列表
        public List<FamilyMember> GetGroupMembers(int groupIndex)
        {
            var groupMembers = new List<FamilyMember>();
            for (int i = 0, length = _mAllMemberIdLst.Count; i < length; i++)
            {
                FamilyMember familyMember = _mAllMember[_mAllMemberIdLst[i]];
                // Members whose GroupIdx matches are returned in the order they were added.
                if (familyMember != null && familyMember.GroupIdx == groupIndex)
                {
                    groupMembers.Add(familyMember);
                }
            }
            return groupMembers;
        }
    }
}
