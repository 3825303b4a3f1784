using System.Collections.Generic;

namespace Card
{
    /// <summary>
    /// One card of the card table: its look, story, the materials of each star and the set
    /// bonuses (solders) it belongs to.
    /// </summary>
    public class CardInfoSetData
    {
        public int CardId;
        public string Name;
        public PropQuality Qlt;
        public int Rank;
        public string SImg;
        public string BImg;
        public string Introduce;
        public List<CommonMaterialData[]> Materails;
        public ItemIndex m_index;
        public List<int> SolderIds = new List<int>();

        // The set bonuses this card belongs to.
        public List<CardSolderData> GetSolderDataList()
        {
            List<CardSolderData> datas = new List<CardSolderData>();
            for (int i = 0; i < SolderIds.Count; i++)
            {
                CardSolderData data = Singleton<CardMgr>.Instance.GetCardSolderData(SolderIds[i]);
                if (data != null)
                {
                    datas.Add(data);
                }
            }
            return datas;
        }
    }
}
