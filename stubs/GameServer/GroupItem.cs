// Stands in for the game server, which is not rebuilt: combining pieces into an item. The client's
// script call RequestGroupItemCmd ("ApplyGroupItem", row id of its groupitemdata.txt) takes the
// row's pieces from the bag and gives its item; refused when the bag holds too few.
using System;

partial class Game
{
    /// <summary>The rows of the client's groupitemdata.txt: 3 Map Pieces make a Treasure Map.</summary>
    static readonly (int Id, string Piece, int Count, string Made)[] GroupRows = { (1, "Map Piece", 3, "Treasure Map") };

    [Script("RequestGroupItemCmd")]
    void RequestGroupItemCmd(object[] args)
    {
        int id = (int)args[1];
        lock (mWorld.Lock)
        {
            var row = Array.Find(GroupRows, r => r.Id == id);
            ItemKind piece = Kinds.Find(k => k.Name == row.Piece), made = Kinds.Find(k => k.Name == row.Made);
            if ((string)args[0] != "ApplyGroupItem" || piece == null || CountInBag(piece) < row.Count)
            {
                Console.WriteLine("[game] '{0}' combines group {1}: refused", mRole.Name, id);
                return;
            }
            TakeFromBag(piece, row.Count);
            GiveItem(made.Genre, made.Detail, made.Particular, made.Level, 1);
            Console.WriteLine("[game] '{0}' combines {1} {2} into a {3}", mRole.Name, row.Count, row.Piece, row.Made);
        }
    }
}
