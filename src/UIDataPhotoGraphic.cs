using System;

#if DUPLICATE_DEFINITION // a shorter enum of this name; ePhtotoOption.cs holds the one whose members the callers use
public enum ePhtotoOption
{
    // 玩家
    eOp_Player = 0,
    // 玩家坐骑
    eOp_PlayerMount = 1,
    // 玩家宠物
    eOp_PlayerPet = 2,
}
#endif

public class UIDataPhotoGraphic : UIData
{
    public int param;
    public UIDataPhotoGraphic(int param)
    {
        this.param = param;
    }

    // 默认全显示
    private static int HideMask = Int32.MaxValue;
    public static void SetMask(ePhtotoOption option, bool hide)
    {
        if (hide)
        {
            HideMask &= ~(1 << (int)option);
        }
        else
        {
            HideMask |= (1 << (int)option);
        }
    }

    public static bool IsHide(Npc npc)
    {
        // The local player is never hidden.
        return (!npc.IsMainPlayer() && IsHide(npc.kind));
    }

    public static bool IsHide(NpcKind kind)
    {
        int opCode = 0;
        if (kind == NpcKind.Player)
        {
            opCode = (1 << (int)ePhtotoOption.Player);
        }
        else if (kind == NpcKind.Pet)
        {
            opCode = (1 << (int)ePhtotoOption.Pet);
        }
        else
        {
            // Every kind other than Player and Pet is an NPC.
            opCode = (1 << (int)ePhtotoOption.Npc);
        }

        return (HideMask & opCode) == 0;
    }
}
