// Stands in for the game server, which is not rebuilt: the profile card a role fills in about
// itself. The script call ProCmd ("EditInfo", field, value), which ProfileCardSetting sends
// for each changed field, keeps the value on the role: "birDay" the birthday as "year-month-day"
// (refused unless it is a date), "sex" (0 not told, 1, 2), "city" the city code (the province's
// code plus the city's number), "title" the own title, "desc" the words. The profile reply
// (PlayerProfile 12 → 232) carries the card from the first change on (bHaveRealData 1): sex, city
// code, birthday (16), title (64), words (128).
using System;

partial class Role
{
    public bool HasCard;
    public byte Sex;
    public uint CityCode;
    public string Birth = "", Label = "", Comment = "";
}

partial class Game
{
    [Script("ProCmd")]
    void ProCmd(object[] args)
    {
        string field = args.Length > 2 && args[0] as string == "EditInfo" ? args[1] as string : null;
        object value = field != null ? args[2] : null;
        bool done = true;
        lock (mWorld.Lock)
        {
            switch (field)
            {
                case "birDay":
                    string[] parts = (value as string ?? "").Split('-');
                    done = parts.Length == 3 && int.TryParse(parts[0], out int y) && int.TryParse(parts[1], out int m) && int.TryParse(parts[2], out int d)
                        && y >= 1 && y <= 9999 && m >= 1 && m <= 12 && d >= 1 && d <= DateTime.DaysInMonth(y, m);
                    if (done)
                        mRole.Birth = (string)value;
                    break;
                case "sex":
                    done = Convert.ToUInt32(value) <= 2;
                    if (done)
                        mRole.Sex = Convert.ToByte(value);
                    break;
                case "city": mRole.CityCode = Convert.ToUInt32(value); break;
                case "title": mRole.Label = value as string ?? ""; break;
                case "desc": mRole.Comment = value as string ?? ""; break;
                default: done = false; break;
            }
            mRole.HasCard |= done;
        }
        Console.WriteLine("[game] ProCmd {0} {1} {2} of '{3}': {4}", args.Length > 0 ? args[0] : "", field, Shown(value), mRole.Name, done ? "kept" : "refused");
        if (!done)
            SendScript("UIManager.Instance.PushScreenTip", "資料有誤");
    }

    /// <summary>The profile card in the profile reply: whether there is one, sex, city code, birthday, title, words.</summary>
    static PacketWriter ProfileCard(PacketWriter w, Role r)
    {
        return w.Byte((byte)(r.HasCard ? 1 : 0)).Byte(r.Sex).UInt(r.CityCode).FixedString(r.Birth, 16).FixedString(r.Label, 64).FixedString(r.Comment, 128);
    }
}
