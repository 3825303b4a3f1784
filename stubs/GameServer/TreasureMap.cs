// Stands in for the game server's treasure maps (not rebuilt): a Treasure Map used from the
// bag is handed in, and what it leads to is drawn (result 0: 100 money; 1: 2 Small Potions) and
// sent to the client's script receiver TaskProxy.TreasureMapResult (the map's item id, the result),
// which opens UITreasureMap on that result.
using System;

partial class Game
{
    static readonly Random sTreasureRandom = new Random();

    public static bool IsTreasureMap(ItemKind kind) { return kind.Genre == 17 && kind.Detail == 7; }

    void UseTreasureMap(BagItem map)
    {
        int result = sTreasureRandom.Next(2);
        uint id = map.Id;
        TakeItem(id, 1);
        if (result == 0)
            ChangeMoney(100, Currency.Money);
        else
            GiveItem(17, 1, 1, 1, 2);
        Send(new PacketWriter(s2c_useitem_result).Byte(1).Int(0));
        SendScript("TaskProxy.TreasureMapResult", (int)id, result);
        Console.WriteLine("[game] '{0}' hands in a treasure map: result {1}", mRole.Name, result);
    }
}
