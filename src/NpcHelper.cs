/*
 * Static checks on NPC kind and relation that classify a target as an enemy, a dialog partner or a
 * collection point.
 */
using System;


public class NpcHelper
{
    public static bool IsEnemy(Npc player, Npc npc)
    {
        if (player == null || npc == null)
        {
            return false;
        }

        // An NPC of Normal kind counts as an enemy whatever NpcRelation says. Null on either side
        // gives false.
        return NpcRelation.IsEnemy(player, npc) || npc.kind == NpcKind.Normal;
    }

    public static bool NpcCanDialog(Npc npc)
    {
        if (npc == null)
        {
            return false;
        }

        return npc.kind == NpcKind.Dialoger || npc.kind == NpcKind.DialogerPeace;
    }

    public static bool IsCollectionNpc(Npc npc)
    {
        if (NpcHelper.NpcCanDialog(npc))
        {
            if (npc.templateData != null)
            {
                // A dialog NPC qualifies through its collection flag or an exact, case-sensitive
                // class name match.
                if (npc.templateData.bIsCollection || npc.templateData.szClassName.Equals("withprocesstagnpc"))
                {
                    return true;
                }
            }
            return false;
        }
        return false;
    }
}
