namespace IPointShop
{
    /// <summary>
    /// The point shop's layout, kept as the "pointshopStructure" table gives it.
    /// </summary>
    public class PointShopSettingMgr : Singleton<PointShopSettingMgr>
    {
        TabFileEx mBase;

        public void LoadBase(byte[] data)
        {
            mBase = new TabFileEx(data);
        }
    }
}
