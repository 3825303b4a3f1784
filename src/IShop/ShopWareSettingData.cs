namespace IShop
{
    /// <summary>
    /// One ware of the shop table: where it is listed, the item (GDPL), its price and currency,
    /// buy limits, VIP and purchase conditions.
    /// </summary>
    public class ShopWareSettingData
    {
        public enum ConditionEnum
        {
            None = 0,
            WeeklyContributionSum = 1,
            FamilyBuildingLevel = 2,
        }

        public int WareId;
        public byte ZoneType;
        public byte WareType;
        public int WeightValue;
        public ItemIndex GDPL;
        public byte CurrencyType;
        public int OrgPrice;
        public int PersonalMaxCount;
        public int PersonalRefreshType;
        public int ServerMaxCount;
        public int ServerRefreshType;
        public int Recommend;
        public int BindType;
        public ConditionEnum ConditionType;
        public int[] ConditionParams;
        public int DisCountValue;
        public byte NeedVipLvl;
        public byte VipBuyCount;

        // Count bought with one step of the number keyboard.
        public int StackNum = 1;
    }
}
