// Stands in for the game server, which is not rebuilt: the family mail. FamilyCmd SendFamilyMail
// (text, FamilyMailType: 0 every member, 1 the managers, the leader and vice captains) costs the
// sender 100 bound money (Family.SendFamilyMailMoneyCost in sc/lua/Family.lua) and delivers the text
// to the chosen members' mail boxes as ordinary mails, the family's name for the caption; the sender
// is told FamilyProxy.SendFamilyMail, which closes the mail page.
using System;
using System.Collections.Generic;

partial class Game
{
    const int FamilyMailCost = 100;

    void SendFamilyMail(object[] args)
    {
        FamilyRecord f = mRole.Family;
        string text = args[1] as string;
        bool managers = Convert.ToInt32(args[2]) == 1;
        if (f == null || string.IsNullOrEmpty(text) || !ChangeMoney(-FamilyMailCost, Currency.BindMoney))
            return;
        int count = 0;
        foreach (KeyValuePair<int, Role> m in f.Members)
        {
            if (managers && m.Key != f.Captain && !(Estate(f).Figures.TryGetValue(m.Key, out int figure) && figure == FigureViceCaptain))
                continue;
            mWorld.Deliver(m.Value, new Mail { Sender = mRole.Name, Caption = f.Name, Content = text, Level = mRole.Level, Faction = mRole.Faction });
            count++;
        }
        SendScript("FamilyProxy.SendFamilyMail");
        Console.WriteLine("[game] '{0}' mails family '{1}': {2} members", mRole.Name, f.Name, count);
    }
}
