using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One VIP level of the VIP table: the experience it needs, its icons, rewards, price, and the
/// model or effect and picture the VIP window shows for it.
/// </summary>
public class VipLevelInfo
{
    public int vipLv;
    public int needMoney;
    public string vipMainUIIcon;
    public string mVipUIDescIcon;
    public OpenSystemManager.eShowType nShowType;
    public List<CommonMaterialData> RewardList;
    public int mCurPriceType;
    public int mCurPrice;
    public int mDiscountPriceType;
    public int mDiscountPrice;
    public string abName;
    public string resName;
    public string effectAbName;
    public string effectResName;
    public string bindObjName;
    public Vector3 bindOffset;
    public byte DisplayIconLevel;
    public Vector3 picOffset;
    public int picScale;
}
