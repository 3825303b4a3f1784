namespace FendeDex
{
    /// <summary>
    /// The family donation state shown by the contribution page.
    /// </summary>
    public class FamilyDonateData
    {
        public string history;
        public int currentCnt;
        public int maxCnt;
        public int currentContr;
        public int currentMoney;
        public int getMoney;
        public int getContri;
        public int moneyCost;
    }
}
