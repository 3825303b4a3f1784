// Stands in for the game server's family pages (not rebuilt; their server side is a script): the
// FamilyCmd requests of the member page's appointments, the buildings' upgrades, the bank's donations
// and bonus, the military house and the family shop, on the state each family and role keeps here
// (Family.cs sends it in the family's base data: the buildings' levels, the family's wood, the role's
// own family money and each member's position and weekly contribution).
// - AppointViceCaptain / DismissViceCaptain / AssignCaptain (member id): the leader's alone; at most
//   two vice captains (nFigure 2); the leader's client is told FamilyProxy.FamilyPositionChange.
// - UpgradeBuilding (index, FamilyBuildingType): the leader's alone; below the building's top level,
//   no building above the hall's level, paid from the family's money and wood (its own copy of the
//   Level tables: the hall 1000 and 100 wood from level 1, the others 50 from level 0, 500 from 1; top 2).
// - ShowDonateInfo / Donate: three donations (the stand-in keeps no days); the first is free, the
//   others cost 20 綁元 (eCurrencyType LINGYU); each gives the family 200 money and the role 10 family
//   money and weekly contribution. Answers FamilyProxy.ShowDonateInfo({...}) and FamilyProxy.Donate().
// - ShowCultivateInfo ([skill]) / Cultivate (skill, use item, times): its own copy of
//   MilitaryHouseCultivate.txt (skills 1 and 2: each time 10 銀幣 and 5 family money for 10 exp, 20
//   exp a level, level 2 needs the military house at level 1); answers FamilyProxy.OnCultivate(skill,
//   done) and FamilyProxy.OnShowCultivateInfo({[skill] = {nCurrentExp, nSkillLevel}}).
// - ShowBankBonusInfo / SetBankBonus (percent, contribution) / GetBonus: the bank's bonus (its copy of
//   BankBonus.txt: from bank level 1, 0, 5 or 10 % of the family's money, shared by the members whose
//   weekly contribution reaches 0, 10 or 50, set by the leader; each member takes it once, in 金幣).
//   Answers FamilyProxy.ShowBankBonusInfo({...}), OnSetBankBonusSuccess() and OnGetBonusSuccess().
// - The family shop is the mall's zone 5 (Shop.cs: ware 5001), sold once the family's shop is built.
using System;
using System.Collections.Generic;

class FamilyEstate
{
    public readonly int[] Levels = { 1, 0, 0, 0, 0 };
    public int Wood;
    public readonly Dictionary<int, int> Figures = new Dictionary<int, int>();
    public readonly List<string> History = new List<string>();
    public int BonusPercent, BonusNeed;
    public readonly List<Role> BonusTaken = new List<Role>();
}

partial class Role
{
    public int FamilyCurrency;
    public int WeeklyContribution;
    public int Donations;
    public readonly Dictionary<int, int[]> MilitarySkills = new Dictionary<int, int[]>();
}

partial class World
{
    public readonly Dictionary<FamilyRecord, FamilyEstate> Estates = new Dictionary<FamilyRecord, FamilyEstate>();
}

partial class Game
{
    const int FamilyShopZone = 3, FamilyShop = 2, FamilyBank = 1;
    // BankBonus.txt's bank level 1: the bonus shares (percent of the family's money) and the weekly contributions they may ask.
    static readonly int[] BonusPercents = { 0, 5, 10 }, BonusNeeds = { 0, 10, 50 };
    const int FigureCaptain = 1, FigureViceCaptain = 2, FigureMember = 5, MaxViceCaptains = 2;
    const int DonateTimes = 3, DonateCost = 20, DonateFamilyMoney = 200, DonateOwnMoney = 10;
    const int CultivateCost = 10, CultivateFamilyCost = 5, CultivateExp = 10, CultivateLevelExp = 20, CultivateTopLevel = 2;
    // The cost of upgrading each building from a level (money, wood), as its Level table says.
    static readonly Dictionary<int, int[]>[] BuildingCosts =
    {
        new Dictionary<int, int[]> { { 1, new[] { 1000, 100 } } },
        BuildingCost(), BuildingCost(), BuildingCost(), BuildingCost(),
    };

    static Dictionary<int, int[]> BuildingCost() { return new Dictionary<int, int[]> { { 0, new[] { 50, 0 } }, { 1, new[] { 500, 0 } } }; }

    FamilyEstate Estate(FamilyRecord f)
    {
        if (!mWorld.Estates.TryGetValue(f, out FamilyEstate e))
            mWorld.Estates[f] = e = new FamilyEstate();
        return e;
    }

    /// <summary>The family's requests of its pages (the FamilyCmd requests FamilyParty.cs leaves).</summary>
    void FamilyPagesCmd(object[] args)
    {
        FamilyRecord f = mRole.Family;
        if (f == null)
            return;
        FamilyEstate e = Estate(f);
        bool leader = f.Captain == mRole.FamilyMemberId;
        switch (args[0] as string)
        {
            case "AppointViceCaptain":
            case "DismissViceCaptain":
            case "AssignCaptain":
                int id = Convert.ToInt32(args[1]);
                if (!leader || id == f.Captain || !f.Members.ContainsKey(id))
                {
                    SystemNotice("沒有此權限");
                    return;
                }
                int figure = FigureMember;
                if (args[0] as string == "AssignCaptain")
                {
                    e.Figures[f.Captain] = FigureMember;
                    f.Captain = id;
                    figure = FigureCaptain;
                }
                else if (args[0] as string == "AppointViceCaptain")
                {
                    int vices = 0;
                    foreach (KeyValuePair<int, int> p in e.Figures)
                        if (p.Value == FigureViceCaptain && f.Members.ContainsKey(p.Key)) vices++;
                    if (vices >= MaxViceCaptains)
                    {
                        SystemNotice("副族長已滿");
                        return;
                    }
                    figure = FigureViceCaptain;
                }
                e.Figures[id] = figure;
                FamilyChanged(f);
                SendScript("FamilyProxy.FamilyPositionChange", id, figure);
                Console.WriteLine("[game] '{0}' makes member {1} of family '{2}' figure {3}", mRole.Name, id, f.Name, figure);
                break;
            case "UpgradeBuilding":
                int b = Convert.ToInt32(args[1]);
                if (b < 0 || b >= e.Levels.Length)
                    return;
                if (!BuildingCosts[b].TryGetValue(e.Levels[b], out int[] cost))
                    SystemNotice("建築已達最高等級");
                else if (!leader)
                    SystemNotice("沒有此權限");
                else if (b > 0 && e.Levels[b] >= e.Levels[0])
                    SystemNotice("建築等級不能超過大廳等級");
                else if (f.Money < cost[0] || e.Wood < cost[1])
                    SystemNotice("家族資金或木材不足，無法升級");
                else
                {
                    f.Money -= cost[0];
                    e.Wood -= cost[1];
                    e.Levels[b]++;
                    e.History.Add(mRole.Name + "將建築升到" + e.Levels[b] + "級");
                    FamilyChanged(f);
                }
                Console.WriteLine("[game] '{0}' upgrades building {1} of family '{2}': level {3}", mRole.Name, b, f.Name, e.Levels[b]);
                break;
            case "ShowDonateInfo":
                SendDonateInfo(e);
                break;
            case "Donate":
                if (mRole.Donations >= DonateTimes)
                    SystemNotice("今日捐獻次數已用完");
                else if (mRole.Donations > 0 && !ChangeMoney(-DonateCost, Currency.BindCoin))
                    SystemNotice("綁元不足，無法捐獻");
                else
                {
                    mRole.Donations++;
                    f.Money += DonateFamilyMoney;
                    mRole.FamilyCurrency += DonateOwnMoney;
                    mRole.WeeklyContribution += DonateOwnMoney;
                    e.History.Add(mRole.Name + "捐獻了" + DonateFamilyMoney + "家族資金");
                    SendScript("FamilyProxy.Donate");
                    FamilyChanged(f);
                    Console.WriteLine("[game] '{0}' donates to family '{1}': {2}", mRole.Name, f.Name, f.Money);
                }
                break;
            case "ShowBankBonusInfo":
                SendBonusInfo(f, e);
                break;
            case "SetBankBonus":
                int percent = Convert.ToInt32(args[1]), need = Convert.ToInt32(args[2]);
                if (!leader)
                    SystemNotice("沒有此權限");
                else if (e.Levels[FamilyBank] < 1 || Array.IndexOf(BonusPercents, percent) < 0 || Array.IndexOf(BonusNeeds, need) < 0)
                    SystemNotice("錢莊沒有此分紅設置");
                else
                {
                    e.BonusPercent = percent;
                    e.BonusNeed = need;
                    SendScript("FamilyProxy.OnSetBankBonusSuccess");
                }
                break;
            case "GetBonus":
                int share = BonusShare(f, e, out int _);
                if (e.BonusTaken.Contains(mRole))
                    SystemNotice("分紅已領取");
                else if (mRole.WeeklyContribution < e.BonusNeed || share <= 0)
                    SystemNotice("沒有可領取的分紅");
                else
                {
                    f.Money -= share;
                    ChangeMoney(share);
                    e.BonusTaken.Add(mRole);
                    SendScript("FamilyProxy.OnGetBonusSuccess");
                    FamilyChanged(f);
                }
                Console.WriteLine("[game] '{0}' takes the bonus of family '{1}': {2}", mRole.Name, f.Name, e.BonusTaken.Contains(mRole) ? share : 0);
                break;
            case "ShowCultivateInfo":
                SendCultivateInfo(args.Length > 1 ? Convert.ToInt32(args[1]) : 0);
                break;
            case "Cultivate":
                int skill = Convert.ToInt32(args[1]), times = Math.Max(1, Convert.ToInt32(args[3]));
                if (skill != 1 && skill != 2)
                    return;
                if (!mRole.MilitarySkills.TryGetValue(skill, out int[] s))
                    mRole.MilitarySkills[skill] = s = new int[2];
                bool done = false;
                for (int i = 0; i < times; i++)
                {
                    string refused = s[0] >= CultivateTopLevel ? "已達最高等級"
                        : s[0] >= 1 && e.Levels[4] < 1 ? "武館等級不足"
                        : mRole.FamilyCurrency < CultivateFamilyCost ? "家族貢獻不足，無法修煉" : null;
                    if (refused == null && !ChangeMoney(-CultivateCost, Currency.BindMoney))
                        refused = "銀幣不足，無法修煉";
                    if (refused != null)
                    {
                        SystemNotice(refused);
                        break;
                    }
                    mRole.FamilyCurrency -= CultivateFamilyCost;
                    if ((s[1] += CultivateExp) >= CultivateLevelExp)
                    {
                        s[0]++;
                        s[1] = 0;
                    }
                    done = true;
                }
                SendScript("FamilyProxy.OnCultivate", skill, done);
                if (done)
                    FamilyChanged(f);
                Console.WriteLine("[game] '{0}' cultivates skill {1}: level {2}, exp {3}", mRole.Name, skill, s[0], s[1]);
                break;
            default:
                FamilySquadCmd(args);
                break;
        }
    }

    void SendDonateInfo(FamilyEstate e)
    {
        SendScript("FamilyProxy.ShowDonateInfo", new Dictionary<string, object>
        {
            { "tbHistory", new List<object>(e.History) }, { "nCurrentCount", mRole.Donations }, { "nMaxCount", DonateTimes },
            { "nFamilyCurrency", mRole.FamilyCurrency }, { "nFamilyMoney", mRole.Family.Money }, { "nMoney", DonateFamilyMoney },
            { "nCurrency", DonateOwnMoney }, { "nMoneyCost", mRole.Donations == 0 ? 0 : DonateCost },
        });
    }

    /// <summary>The bonus share of each member whose weekly contribution reaches the bank's need: the set part of the family's money.</summary>
    int BonusShare(FamilyRecord f, FamilyEstate e, out int members)
    {
        members = 0;
        foreach (Role m in f.Members.Values)
            if (m.WeeklyContribution >= e.BonusNeed) members++;
        return f.Money * e.BonusPercent / 100 / Math.Max(1, members);
    }

    void SendBonusInfo(FamilyRecord f, FamilyEstate e)
    {
        int share = BonusShare(f, e, out int members);
        if (e.BonusTaken.Contains(mRole))
            share = 0;
        SendScript("FamilyProxy.ShowBankBonusInfo", new Dictionary<string, object>
        {
            { "nBankLevel", e.Levels[FamilyBank] }, { "nMoney", f.Money }, { "nMaxBonusPercent", e.Levels[FamilyBank] > 0 ? BonusPercents[^1] : 0 },
            { "nBonusPercent", e.BonusPercent }, { "nBonusWeeklyContributionNeed", e.BonusNeed }, { "nBonus", f.Money * e.BonusPercent / 100 },
            { "nBonusMemberCount", members }, { "nBonusPerMember", share }, { "nLastWeekBonus", 0 }, { "nLastWeekMoney", 0 },
            { "nLastWeekBonusMemberCount", 0 }, { "nLastWeekBonusPerMember", 0 },
        });
    }

    void SendCultivateInfo(int skill)
    {
        Dictionary<int, object> skills = new Dictionary<int, object>();
        foreach (KeyValuePair<int, int[]> s in mRole.MilitarySkills)
            if (skill == 0 || s.Key == skill)
                skills[s.Key] = new Dictionary<string, object> { { "nSkillLevel", s.Value[0] }, { "nCurrentExp", s.Value[1] } };
        SendScript("FamilyProxy.OnShowCultivateInfo", skills);
    }

    /// <summary>A ware of the family shop (zone 3, warelist.txt's condition 2) is sold to a member of a family whose shop is built.</summary>
    bool FamilyShopOpen(Ware w)
    {
        return w.Zone != FamilyShopZone || (mRole.Family != null && Estate(mRole.Family).Levels[FamilyShop] >= 1);
    }

    /// <summary>The buildings' levels for the family's base data.</summary>
    List<object> EstateLevels(FamilyRecord f) { return new List<object>(Array.ConvertAll(Estate(f).Levels, l => (object)l)); }

    /// <summary>The members of the family's base data with their positions and weekly contributions.</summary>
    Dictionary<int, object> EstateMembers(FamilyRecord f, Dictionary<int, object> members)
    {
        foreach (KeyValuePair<int, object> m in members)
        {
            Dictionary<string, object> t = (Dictionary<string, object>)m.Value;
            if (m.Key != f.Captain && Estate(f).Figures.TryGetValue(m.Key, out int figure))
                t["nFigure"] = figure;
            t["nWeeklyContribution"] = t["nWeeklyContributionSum"] = f.Members[m.Key].WeeklyContribution;
        }
        return members;
    }
}
