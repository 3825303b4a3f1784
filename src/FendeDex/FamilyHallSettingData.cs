using System.Collections.Generic;

namespace FendeDex
{
    /// <summary>
    /// The family hall: besides its levels, per hall level the daily upkeep (HallMaintain table),
    /// the member cap and which squads are open (HallMember table).
    /// </summary>
    public class FamilyHallSettingData : FamilyBuildingSettingData
    {
        public class HallDataDetail
        {
            public int maintainMoneyCost;
            public int maxMemberCnt;
            public bool[] groupState = new bool[0];
        }

        private SortedDictionary<int, HallDataDetail> mHallData = new SortedDictionary<int, HallDataDetail>();

        HallDataDetail GetOrAdd(int level)
        {
            HallDataDetail detail;
            if (!mHallData.TryGetValue(level, out detail))
            {
                detail = new HallDataDetail();
                mHallData.Add(level, detail);
            }
            return detail;
        }

        /// <summary>Rows: Level, MaintainMoneyCost.</summary>
        public void LoadMaintain(byte[] data)
        {
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                GetOrAdd(tabFile.GetInteger(i, "Level")).maintainMoneyCost = tabFile.GetInteger(i, "MaintainMoneyCost");
            }
        }

        /// <summary>Rows: Level, MaxMemberCnt, GroupState (one 0/1 a squad, comma separated).</summary>
        public void LoadMember(byte[] data)
        {
            TabFileEx tabFile = new TabFileEx(data);
            for (int i = 2; i <= tabFile.GetHeight(); i++)
            {
                HallDataDetail detail = GetOrAdd(tabFile.GetInteger(i, "Level"));
                detail.maxMemberCnt = tabFile.GetInteger(i, "MaxMemberCnt");
                string[] states = tabFile.GetString(i, "GroupState", "").Split(',');
                detail.groupState = new bool[states.Length];
                for (int j = 0; j < states.Length; j++)
                {
                    detail.groupState[j] = states[j].Trim() == "1";
                }
            }
        }

        public HallDataDetail GetHallData(int level)
        {
            HallDataDetail detail;
            mHallData.TryGetValue(level, out detail);
            return detail;
        }

        /// <summary>The lowest hall level at which the squad (from 0) is open; 0 when none.</summary>
        public int GetGroupMinOpenLevel(int groupIndex)
        {
            foreach (KeyValuePair<int, HallDataDetail> kv in mHallData)
            {
                if (groupIndex >= 0 && groupIndex < kv.Value.groupState.Length && kv.Value.groupState[groupIndex])
                {
                    return kv.Key;
                }
            }
            return 0;
        }
    }
}
