// Stands in for the game server's task scripts, which are not rebuilt: a task whose step is a
// GiveItem target (task 62, Iron for the Smith: one Iron Ore to the Smith). Its dialog option asks
// the client for the item (PLAYER_UISCRIPT_SYNC 103, UISCRIPT_GIFT, the task id as its param and
// the text "Task.GiveItemTag.tbGiveForm", on which TaskManager.OnTaskGiveItem opens the main
// screen's item choice, UIPropSel); the chosen items come back in UiScriptSubmitGift 21 (option,
// count, then count × (x (2), y (2), id (4))). One item of the step's kind is taken and the step is
// done (the task waits at its reply NPC); an empty or wrong choice leaves the task as it was.
using System;

partial class Game
{
    const byte C2S_SUBMITGIFT = 21;
    // enumUISCRIPT_NOTIFY.UISCRIPT_GIFT.
    const byte UiScriptGift = 8;
    const int GiftTask = 62;
    int mGiftTask;

    void AskGift(int id)
    {
        mGiftTask = id;
        byte[] b = System.Text.Encoding.UTF8.GetBytes("Task.GiveItemTag.tbGiveForm");
        Send(new PacketWriter(s2c_playeruiscript).Byte(UiScriptGift).Byte(0).Int(id).Int(0).Long(0)
            .Int(0).Int(0).Int(0).Long(0).UInt(0).FixedString("", 32).Int(b.Length).Bytes(b).Zeros(UiScriptText - b.Length));
    }

    [Protocol(C2S_SUBMITGIFT)]
    void SubmitGift(PacketReader p)
    {
        p.Byte();
        int count = p.Byte();
        lock (mWorld.Lock)
        {
            int id = mGiftTask;
            mGiftTask = 0;
            for (int i = 0; i < count; i++)
            {
                p.UShort();
                p.UShort();
                BagItem item = mRole.FindItem(p.UInt());
                int[] g = id == 0 ? null : FindTask(id).Gift;
                if (g != null && item != null && mRole.Tasks.TryGetValue(id, out int step) && step > 0
                    && item.Kind.Is((byte)g[0], (ushort)g[1], (ushort)g[2], (byte)g[3]) && TakeItem(item.Id, 1))
                {
                    mRole.Tasks[id] = step < FindTask(id).Steps.Length ? step + 1 : -1;
                    Console.WriteLine("[game] '{0}' gives {1} for task {2}", mRole.Name, item.Kind.Name, id);
                    SyncTask(id, false);
                    return;
                }
            }
            Console.WriteLine("[game] '{0}' gives nothing for task {1}", mRole.Name, id);
        }
    }
}
