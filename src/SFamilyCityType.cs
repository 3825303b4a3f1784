/// <summary>
/// Kinds of territory war city (FamilyBattleMapData.mCityType). Families bid for the level 1 cities,
/// the small blocks (type 2); the bigger cities are fought for from them.
/// </summary>
public enum SFamilyCityType
{
    FAMILY_CITY_LV1 = 2,    // 小块
}
