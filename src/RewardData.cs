using System.Collections.Generic;
using GameFramework;

    /// <summary>
    /// How lstParams is read depends on type.
    /// </summary>
    public struct RewardData
    {
        public eRewardType type;
        public List<int> lstParams;
    }
