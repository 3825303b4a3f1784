/*
 * Pairs a reward type with a list of integer parameters.
 */
using System.Collections.Generic;

    public struct RewardData
    {
        public eRewardType type;
        public List<int> lstParams;
    }
