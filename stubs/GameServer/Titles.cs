// Stands in for the game server's ability titles (not rebuilt): the script AbilityTitleCmd with
// ApplyUpGrade (the title level the client shows) raises the role's title level by one, up to the
// highest level of the client's abilitytitle table that the stand-in knows (3), and answers on
// s2c_synplayer_extend (230) with wProtocol 2 (emPLAYER_S2C_NPC_HONOR_LEVEL): npc id, level; then the
// server script call ClientProxy.UpdateABTitle, which applies the level's attributes (abilitymagic) and
// refreshes the open title window.
using System;

partial class Role
{
    public int TitleLevel;
}

partial class Game
{
    const ushort PlayerS2CHonorLevel = 2;
    const int TitleMaxLevel = 3;

    [Script("AbilityTitleCmd")]
    void AbilityTitleCmd(object[] args)
    {
        int level;
        lock (mWorld.Lock)
        {
            if (args[0] as string != "ApplyUpGrade" || (int)args[1] != mRole.TitleLevel || mRole.TitleLevel >= TitleMaxLevel)
            {
                Console.WriteLine("[game] AbilityTitleCmd {0} of '{1}' refused", string.Join(", ", args), mRole.Name);
                return;
            }
            level = ++mRole.TitleLevel;
        }
        Console.WriteLine("[game] title of '{0}' at level {1}", mRole.Name, level);
        SendVariable(PlayerExtendReply(PlayerS2CHonorLevel).UInt(mRole.Id).Byte((byte)level));
        SendScript("ClientProxy.UpdateABTitle");
    }
}
