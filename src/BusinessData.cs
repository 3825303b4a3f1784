/*
 * Plain data records for daily material stages: each stage row has a type, and its type holds the
 * VIP purchase rows, the display flags, the model asset names and a map template id.
 */
using System.Collections.Generic;
using UnityEngine;

public struct MaterialData
{
    public int id;
    public int type;
    public string name;
    public int needLevel;
    public int recommendBp;
}

public struct MaterialType
{
    public int type;
    public string name;
    public int needLevel;
    /// <summary>
    /// Each entry ties a VIP level to a currency, a cost and a count of times; the list may hold
    /// rows for several levels.
    /// </summary>
    public List<MaterialVip> vipReq;
    public string modelAbName;
    public string modelResName;
    public List<int> showVip;
    public bool showMonthCard;
    public bool showLifeCard;
    public int showLittleDemon;
    public int mapTempId;
}

public struct MaterialVip
{
    public int vipLevel;
    public eCurrencyType type;
    public int cost;
    public int times;
}

/// <summary>
/// Pairs an id with the list of rewards granted.
/// </summary>
public struct MaterialAward // 通关每日关卡附加奖励
{
    public int id;
    public List<RewardData> awardList;
}

public struct MaterialTask // 每日关卡任务
{
    public int enter;
    public int buy;
}
