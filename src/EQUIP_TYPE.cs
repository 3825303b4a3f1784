/// <summary>
/// Detail types of the mount's equipment pieces (GodRideManager.GetDetailType), numbered on from
/// ITEM_EQUIP_DETAILTYPE.equip_detailnum, in the order of the mount's equipment positions.
/// </summary>
public enum EQUIP_TYPE
{
    DETAIL_EQUIP_QI = ITEM_EQUIP_DETAILTYPE.equip_detailnum + 1,  // 骑具
    DETAIL_EQUIP_HORSE_FOOT,                                    // 马蹄
    DETAIL_EQUIP_HORSE_TOU,                                     // 马头
    DETAIL_EQUIP_HORSE_BODY,                                    // 马身
}
