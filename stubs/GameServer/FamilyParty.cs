// Stands in for the game server's family territory and the family party held on it (not rebuilt; their
// server side is a script). FamilyCmd EnterTerritory takes a role of a family to the family map (3001:
// the client's eDungeonMapType.DMT_FAMILY, maplist type "tongmission") and ExitTerritory back to where
// it stood. The party runs on the map: it starts when the first member arrives and lasts PartySeconds.
// The server opens the client's UIFamilyParty there (UIManager.Instance.OpenUITextProto) and answers
// the party's script call FamilyBoiteCmd (sent by the client's sc/lua/FamilyBoiteLua.lua) with script
// calls to the client's FamilyBoite: GetBaseInfo → SetBaseInfo; DoDrink (PartyDrinkCost 金幣, eCurrencyType 3)
// raises the family's drinks → SetDrinkNum to each member on the map; GetCurQuestion → SetQuestion;
// GuessQuestion → SetOnGuess (1 right) and SetParamChange {rightnum}, and SetDice once two are right;
// DoDice (once a party, after two right answers) → SetOnDice, the dice's sum in 金幣.
// The family battle (the territory war of UIFamily's FamilyLordBattle tab) on the cities of
// familybattlemap.txt (the stand-in's own copy: cities 1 and 2 the small blocks that a family declares
// war on, 1 for free, 2 for 500 of the family's money a round, 3 the main city): FamilyCmd
// ShowFamilyBattleCityInfo → FamilyProxy.ShowFamilyBattleCityInfo {city: {OwnerFamilyId, OwnerFamily,
// CompetitiveRound, CompetitiveData {FamilyId, Family}}}; ShowActivityInfo → FamilyProxy.ShowActivityInfo
// (war is declared from 00:00, the battle at 23:59, every day); CompeteCity (the leader, a small block, one
// city a family, three families a city) → FamilyProxy.ShowCompeteCityResult(city, 1), a refusal a system
// line. The tab opens by the time frame "Openfamilybattle", sent at the entry (TimeFrameProxy.OnReceive), with the time frames
// the activity window's week tab shows (nShow 1: the level cap of 60 on the server's day 3, the cross-server boss on day 5).
using System;
using System.Collections.Generic;

class FamilyPartyRecord
{
    public DateTime End;
    public int Drinks;
    public readonly HashSet<Role> Joined = new HashSet<Role>();
    public readonly Dictionary<Role, int> Right = new Dictionary<Role, int>();
    public readonly Dictionary<Role, int> Asked = new Dictionary<Role, int>();
    public readonly HashSet<Role> Rolled = new HashSet<Role>();
}

partial class Role
{
    // Where the role stood before it entered its family's territory.
    public ushort TerritoryBackMap;
    public int TerritoryBackX, TerritoryBackY;
}

partial class World
{
    public readonly Dictionary<FamilyRecord, FamilyPartyRecord> Parties = new Dictionary<FamilyRecord, FamilyPartyRecord>();
    // The families that declared war on each small block, by city.
    public readonly Dictionary<int, List<FamilyRecord>> CityCompetitors = new Dictionary<int, List<FamilyRecord>>();
    public readonly DateTime Started = DateTime.Now;
}

partial class Game
{
    const ushort FamilyMap = 3001;
    const int PartySeconds = 1800, PartyDrinkCost = 10, PartyExpRate = 5, PartyTavernLevel = 1;
    // The party's quiz: the question, its answers, the right one.
    static readonly string[][] PartyQuestions =
    {
        new[] { "家族宴會每次加酒提高多少經驗？", "5%", "10%", "15%", "20%", "5%" },
        new[] { "骰子有幾面？", "4", "6", "8", "12", "6" },
        new[] { "家族的族長稱為？", "族長", "長老", "組長", "成員", "族長" },
    };

    // The cities: id, type (2 a small block), the cost of declaring war a round.
    static readonly int[][] BattleCities = { new[] { 1, 2, 0 }, new[] { 2, 2, 500 }, new[] { 3, 1, 0 } };
    const int CityCompetitorsMax = 3;

    /// <summary>The family's requests that Family.cs leaves to this file; the rest go to FamilyPages.cs.</summary>
    void FamilyTerritoryCmd(object[] args)
    {
        FamilyRecord f = mRole.Family;
        switch (args[0] as string)
        {
            case "EnterTerritory":
                if (f == null || mRole.MapId == FamilyMap)
                    break;
                mRole.TerritoryBackMap = mRole.MapId;
                mRole.TerritoryBackX = mRole.X;
                mRole.TerritoryBackY = mRole.Y;
                ChangeWorld(FamilyMap, Role.BornX, Role.BornY);
                FamilyPartyRecord party = Party(f, true);
                party.Joined.Add(mRole);
                SendScript("UIManager.Instance.OpenUITextProto", "UIFamilyParty", null);
                PartyToOthers(f, g => g.SendScript("FamilyBoite.Instance.SetParamChange", new Dictionary<string, object> { { "playernum", party.Joined.Count } }));
                break;
            case "ExitTerritory":
                if (mRole.MapId != FamilyMap)
                    break;
                LeaveParty();
                ChangeWorld(mRole.TerritoryBackMap, mRole.TerritoryBackX, mRole.TerritoryBackY);
                SendScript("UIManager.Instance.CloseUI", "UIFamilyParty", true);
                break;
            case "ShowActivityInfo":
                Dictionary<string, object> At(int hour, int min) => new Dictionary<string, object> { { "hour", hour }, { "min", min } };
                SendScript("FamilyProxy.ShowActivityInfo", new Dictionary<string, object>
                {
                    { "GCNow", DateTimeOffset.Now.ToUnixTimeSeconds() }, { "CompetitionTime", At(0, 0) }, { "BattleBeginTime", At(23, 59) },
                    { "BattleEndTime", At(23, 59) }, { "Week", new List<object> { 0, 1, 2, 3, 4, 5, 6 } },
                });
                break;
            case "ShowFamilyBattleCityInfo":
                SendCities();
                break;
            case "CompeteCity":
                int[] city = Array.Find(BattleCities, c => c[0] == Convert.ToInt32(args[1]));
                List<FamilyRecord> competitors = city == null ? null : Competitors(city[0]);
                int round = Math.Max(1, Convert.ToInt32(args[2]));
                string refusal = f == null || f.Captain != mRole.FamilyMemberId ? "只有族長可以宣戰"
                    : city == null || city[1] != 2 ? "此城不可宣戰"
                    : Array.Exists(BattleCities, c => Competitors(c[0]).Contains(f)) ? "家族已經宣戰"
                    : competitors.Count >= CityCompetitorsMax ? "宣戰家族已滿"
                    : f.Money < city[2] * round ? "家族資金不足" : null;
                if (refusal != null)
                {
                    SystemNotice(refusal);
                    break;
                }
                competitors.Add(f);
                if (city[2] > 0)
                {
                    f.Money -= city[2] * round;
                    FamilyChanged(f);
                }
                SendScript("FamilyProxy.ShowCompeteCityResult", city[0], 1);
                Console.WriteLine("[game] family '{0}' declares war on city {1}", f.Name, city[0]);
                break;
            default: FamilyPagesCmd(args); break;
        }
    }

    List<FamilyRecord> Competitors(int city)
    {
        if (!mWorld.CityCompetitors.TryGetValue(city, out List<FamilyRecord> list))
            mWorld.CityCompetitors[city] = list = new List<FamilyRecord>();
        list.RemoveAll(x => !mWorld.Families.Contains(x));
        return list;
    }

    /// <summary>The cities as FamilyProxy.ShowFamilyBattleCityInfo reads them (no city has an owner: the battle is not run).</summary>
    void SendCities()
    {
        Dictionary<int, object> cities = new Dictionary<int, object>();
        foreach (int[] c in BattleCities)
        {
            List<object> data = Competitors(c[0]).ConvertAll(x => (object)new Dictionary<string, object> { { "FamilyId", (int)x.Id }, { "Family", x.Name } });
            cities[c[0]] = new Dictionary<string, object> { { "OwnerFamilyId", 0 }, { "OwnerFamily", "" }, { "CompetitiveRound", 1 }, { "CompetitiveData", data } };
        }
        SendScript("FamilyProxy.ShowFamilyBattleCityInfo", cities);
    }

    /// <summary>The time frames (TimeFrameProxy.OnReceive, in one batch and the closing one): the family battle is open from the server's start.</summary>
    void SyncTimeFrames()
    {
        Dictionary<string, object> battle = new Dictionary<string, object>
        {
            { "nId", 1 }, { "szName", "家族爭奪戰" }, { "szTexName", "" }, { "nTimeFrame", 0 }, { "nTimeFrameTime", 0 },
            { "szClassName", "Openfamilybattle" }, { "szDesc", "" }, { "nShow", 0 }, { "nPriority", 0 },
        };
        int start = (int)new DateTimeOffset(mWorld.Started).ToUnixTimeSeconds();
        SendScript("TimeFrameProxy.OnReceive", new Dictionary<int, object> { { 1, battle }, { 2, WeekFrame(2, "等級上限開放至60級", 3, "OpenLevel60") },
            { 3, WeekFrame(3, "跨服首領開放", 5, "OpenCrossBoss") } }, 1, start);
        SendScript("TimeFrameProxy.OnReceive", new Dictionary<int, object>(), -1, start);
    }

    /// <summary>A time frame the activity window's week tab shows (nShow 1): it opens on that day of the server (from 1) at 10:00.</summary>
    static Dictionary<string, object> WeekFrame(int id, string name, int day, string className)
    {
        return new Dictionary<string, object>
        {
            { "nId", id }, { "szName", name }, { "szTexName", "" }, { "nTimeFrame", day }, { "nTimeFrameTime", 1000 },
            { "szClassName", className }, { "szDesc", name }, { "nShow", 1 }, { "nPriority", 0 },
        };
    }

    /// <summary>The role leaves its family's party (it goes off the family map).</summary>
    void LeaveParty()
    {
        FamilyPartyRecord party = mRole.Family == null ? null : Party(mRole.Family, false);
        if (party == null || !party.Joined.Remove(mRole))
            return;
        PartyToOthers(mRole.Family, g => g.SendScript("FamilyBoite.Instance.SetParamChange", new Dictionary<string, object> { { "playernum", party.Joined.Count } }));
    }

    /// <summary>The family's running party; a new one when none runs and start is set.</summary>
    FamilyPartyRecord Party(FamilyRecord f, bool start)
    {
        if (mWorld.Parties.TryGetValue(f, out FamilyPartyRecord party) && party.End > DateTime.Now)
            return party;
        if (!start)
            return null;
        party = new FamilyPartyRecord { End = DateTime.Now.AddSeconds(PartySeconds) };
        mWorld.Parties[f] = party;
        return party;
    }

    void PartyToOthers(FamilyRecord f, Action<Game> send)
    {
        foreach (Game g in mWorld.Online)
            if (g != this && g.mRole.Family == f && g.mRole.MapId == FamilyMap)
                send(g);
    }

    [Script("FamilyBoiteCmd")]
    void FamilyBoiteCmd(object[] args)
    {
        lock (mWorld.Lock)
        {
            FamilyPartyRecord party = mRole.Family == null || mRole.MapId != FamilyMap ? null : Party(mRole.Family, false);
            if (party == null)
            {
                SystemNotice("家族宴會只在家族領地舉行");
                return;
            }
            party.Right.TryGetValue(mRole, out int right);
            party.Asked.TryGetValue(mRole, out int asked);
            switch (args[0] as string)
            {
                case "GetBaseInfo":
                    SendScript("FamilyBoite.Instance.SetBaseInfo", (int)(party.End - DateTime.Now).TotalSeconds, party.Drinks, party.Joined.Count,
                        PartyTavernLevel, 3, PartyDrinkCost, PartyExpRate, right, right >= 2 && !party.Rolled.Contains(mRole) ? 1 : 0);
                    if (asked < PartyQuestions.Length)
                        SendQuestion(asked);
                    break;
                case "DoDrink":
                    if (!ChangeMoney(-PartyDrinkCost))
                    {
                        SystemNotice("金幣不足，無法加酒");
                        break;
                    }
                    party.Drinks++;
                    SendScript("FamilyBoite.Instance.SetDrinkNum", party.Drinks);
                    PartyToOthers(mRole.Family, g => g.SendScript("FamilyBoite.Instance.SetDrinkNum", party.Drinks));
                    Console.WriteLine("[game] '{0}' adds a drink to the party of '{1}': {2}", mRole.Name, mRole.Family.Name, party.Drinks);
                    break;
                case "GetCurQuestion":
                    if (asked >= PartyQuestions.Length)
                        SystemNotice("本次宴會的題目已經答完");
                    else
                        SendQuestion(asked);
                    break;
                case "GuessQuestion":
                    if (asked >= PartyQuestions.Length)
                        break;
                    bool isRight = Convert.ToString(args[1]) == PartyQuestions[asked][5];
                    party.Asked[mRole] = asked + 1;
                    if (isRight)
                        party.Right[mRole] = ++right;
                    SendScript("FamilyBoite.Instance.SetOnGuess", isRight ? 1 : 0);
                    SendScript("FamilyBoite.Instance.SetParamChange", new Dictionary<string, object> { { "rightnum", right } });
                    if (isRight && right == 2)
                        SendScript("FamilyBoite.Instance.SetDice");
                    break;
                case "DoDice":
                    if (right < 2 || !party.Rolled.Add(mRole))
                        break;
                    Random random = new Random();
                    int one = random.Next(1, 7), two = random.Next(1, 7), three = random.Next(1, 7);
                    SendScript("FamilyBoite.Instance.SetOnDice", one, two, three);
                    ChangeMoney(one + two + three);
                    Console.WriteLine("[game] '{0}' rolls {1} {2} {3} at the party", mRole.Name, one, two, three);
                    break;
            }
        }
    }

    void SendQuestion(int index)
    {
        string[] q = PartyQuestions[index];
        SendScript("FamilyBoite.Instance.SetQuestion", new List<object> { q[1], q[2], q[3], q[4] }, index + 1, 0, q[0]);
    }
}
