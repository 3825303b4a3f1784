/// <summary>
/// Cells of the equip room (ITEM_ROOM.EQUIP, row 0), one an equipment position. ItemManager.GetEquipPos
/// maps an equipment detail type to one of them, in the order below. Some positions go by more than one
/// name (the windows', the resource parts' and the mount's), each alias standing beside its position.
/// </summary>
public enum KE_EQUIP_POSITION
{
    equippos_unusable = -1,
    equippos_weapon = 0,
    equippos_armor,
    equippos_ring1,
    equippos_necklace,
    equippos_pendant,
    equippos_boots,
    equippos_belt,
    equippos_helm,
    equippos_cuff,
    equippos_mask,
    wrap_coat,
    wrap_bottoms,
    wrap_belt,
    wrap_boots,
    wrap_helm,
    wrap_back,
    wrap_mask,
    wrap_face,
    equip_horse,
    // the mount's own equipment: saddle, foot, head, body
    EQUIPPOS_RIDE,
    EQUIPPOS_HORSE_FOOT,
    EQUIPPOS_HOOSE_HEAD,
    EQUIPPOS_HORSE_BODY,
    /// <summary>Not a cell: asks the equipment window to pick the position itself.</summary>
    equip_pos_cur_job,

    equip_weapon = equippos_weapon,
    enumEQUIPPOS_WEAPON = equippos_weapon,
    itemtype_weapon = equippos_weapon,
    equipposition_neck = equippos_necklace,
    EQUIPPOS_HEAD = equippos_helm,
    EQUIP_RIDER = equip_horse,

    // positions that show on the model (PlayerItem.Equip2ResourcePart)
    ITEMPART_HAIR = wrap_helm,
    ITEMPART_HEAD = equippos_helm,
    ITEMPART_HANDA = equippos_weapon,
    ITEMPART_FOOT = equippos_boots,
    ITEMPART_BODY = equippos_armor,
    ITEMPART_HORSE = equip_horse,

    // the mount window's names of the mount's equipment, in the same order
    EQUIP_RIDE_CUSHION = EQUIPPOS_RIDE,
    EQUIP_RIDE_RIBBON = EQUIPPOS_HORSE_FOOT,
    EQUIP_RIDE_RING = EQUIPPOS_HOOSE_HEAD,
    EQUIP_RIDE_BELL = EQUIPPOS_HORSE_BODY,
}
