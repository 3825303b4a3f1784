/*
 * Decides whether one Npc stands in a given set of relations to another. A relation set is three
 * bit masks: must, allow and forbid. ParseRelationSet builds one from a comma-separated string of
 * relation names, and ConvertOldRelation builds one from an older NPC_RELATION flag value. Bit i
 * of a mask is tested by the predicate at ms_arRelationFunc[i]. The static constructor fills that
 * table and the name map through Init, so both exist before any parse or check. CheckRelationSet
 * then needs every must predicate to hold, at least one allow predicate when any are set, and no
 * forbid predicate.
 */
using UnityEngine;
using System.Collections.Generic;
using GalmeNo;

public class NpcRelation
{
	public delegate bool CallbackNpcRelation(Npc npcThis, Npc npcTag);

	// 自身，物件，NPC，侣伴，玩家，隐藏者，冻结者，尸体，同队，同阵营，路人，友方-非敌非同队，同家族，同帮会，同联盟，敌人
	private static CallbackNpcRelation[] ms_arRelationFunc = new CallbackNpcRelation[16];
	/// <summary>
	/// Maps the lower-case names accepted in relation strings to enum values; lookups use the
	/// default comparer, so names are case-sensitive.
	/// </summary>
	private static Dictionary<string, KE_NPC_RELATION> ms_mapRelationName = new Dictionary<string, KE_NPC_RELATION>();

	static NpcRelation()
	{
		Init ();
	}

	/// <summary>
	/// Every slot and key is overwritten on each call, so calling this again after the static
	/// constructor leaves the same contents.
	/// </summary>
	public static void Init()
	{
		GenRelationTable ();
		ms_arRelationFunc[0] = IsSelf;
		ms_arRelationFunc[1] = IsObj;
		ms_arRelationFunc[2] = fnNpc;
		ms_arRelationFunc[3] = fnPartner;
		ms_arRelationFunc[4] = fnPlayer;
		ms_arRelationFunc[5] = fnHide;
		ms_arRelationFunc[6] = fnFreeze;
		ms_arRelationFunc[7] = fnDead;
		ms_arRelationFunc[8] = fnTeam;
		ms_arRelationFunc[9] = fnCamp;
		ms_arRelationFunc[10] = fnWhite;
		ms_arRelationFunc[11] = fnFriend;
		ms_arRelationFunc[12] = fnFamily;
		ms_arRelationFunc[13] = fnTong;
		ms_arRelationFunc[14] = fnUnion;
		ms_arRelationFunc[15] = fnEnemy;
		ms_mapRelationName["self"] = KE_NPC_RELATION.emKNPC_RELATION_SELF;
		ms_mapRelationName["obj"] = KE_NPC_RELATION.emKNPC_RELATION_OBJ;
		ms_mapRelationName["npc"] = KE_NPC_RELATION.emKNPC_RELATION_NPC;
		ms_mapRelationName["partner"] = KE_NPC_RELATION.emKNPC_RELATION_PARTNER;
		ms_mapRelationName["player"] = KE_NPC_RELATION.emKNPC_RELATION_PLAYER;
		ms_mapRelationName["hide"] = KE_NPC_RELATION.emKNPC_RELATION_HIDE;
		ms_mapRelationName["freeze"] = KE_NPC_RELATION.emKNPC_RELATION_FREEZE;
		ms_mapRelationName["dead"] = KE_NPC_RELATION.emKNPC_RELATION_DEAD;
		ms_mapRelationName["team"] = KE_NPC_RELATION.emKNPC_RELATION_TEAM;
		ms_mapRelationName["camp"] = KE_NPC_RELATION.emKNPC_RELATION_CAMP;
		ms_mapRelationName["white"] = KE_NPC_RELATION.emKNPC_RELATION_WHITE;
		ms_mapRelationName["friend"] = KE_NPC_RELATION.emKNPC_RELATION_FRIEND;
		ms_mapRelationName["family"] = KE_NPC_RELATION.emKNPC_RELATION_FAMILY;
		ms_mapRelationName["tong"] = KE_NPC_RELATION.emKNPC_RELATION_TONG;
		ms_mapRelationName["union"] = KE_NPC_RELATION.emKNPC_RELATION_UNION;
		ms_mapRelationName["enemy"] = KE_NPC_RELATION.emKNPC_RELATION_ENEMY;
		
	}
	public static bool IsSelf(Npc npcThis, Npc npcTag)
	{
		return npcThis.id == npcTag.id;
	}

    /// <summary>
    /// Unlike the other predicates this one accepts null arguments. A dead npcThis is never hostile
    /// to anything; otherwise hostility is whatever CampManager reports for the pair.
    /// </summary>
    public static bool IsEnemy(Npc npcThis, Npc npcTag)
    {
        if (npcThis == null || npcTag == null)
            return false;    //有空

        if (IsSelf(npcThis, npcTag))
            return false;    //自身

        if (npcThis.IsDead())
            return false;

        return CampManager.Instance.DetermineCharacterRelation(npcThis, npcTag) == CharacterRelation.RelationType.Hostile;
    }

    static private bool IsObj(Npc npcThis, Npc npcTag)
    {
        return (npcTag.kind == NpcKind.Dialoger);
    }

    static private bool fnNpc(Npc npcThis, Npc npcTag)
    {
        return (npcTag.kind == NpcKind.Normal);
    }

    static private bool fnPartner(Npc npcThis, Npc npcTag)
    {
        return (npcTag.kind == NpcKind.Partener);
    }

    static private bool fnPlayer(Npc npcThis, Npc npcTag)
    {
        return (npcTag.kind == NpcKind.Player);
    }

    static private bool fnHide(Npc npcThis, Npc npcTag)
    {
        return false;
    }

    static private bool fnFreeze(Npc npcThis, Npc npcTag)
    {
        return false;
    }

    static private bool fnDead(Npc npcThis, Npc npcTag)
    {
        return npcTag.IsDead();
    }

    static private bool fnTeam(Npc npcThis, Npc npcTag)
    {
		return npcThis.teamId == npcTag.teamId;
    }

    static private bool fnCamp(Npc npcThis, Npc npcTag)
    {
        return npcThis.currentCamp == npcTag.currentCamp;
    }

    /// <summary>
    /// Always true, so putting this bit in an allow mask makes the allow stage pass for every pair
    /// that reaches it.
    /// </summary>
    static private bool fnWhite(Npc npcThis, Npc npcTag)
    {
        return true;
    }

    static private bool fnFriend(Npc npcThis, Npc npcTag)
    {
        return true;
    }

    static private bool fnFamily(Npc npcThis, Npc npcTag)
    {
		return npcThis.FamilyId == npcTag.FamilyId;
	}

    static private bool fnTong(Npc npcThis, Npc npcTag)
    {
        return true;
    }

    static private bool fnUnion(Npc npcThis, Npc npcTag)
    {
        return true;
    }

	static private bool fnEnemy(Npc npcThis, Npc npcTag)
    {
        return IsEnemy(npcThis, npcTag);
    }

	/// <summary>
	/// ORs bits into relaset rather than resetting it. A '+' prefix goes to nMustRelation, '-' to
	/// nForbidRelation, and no prefix to nAllowRelation; e.g. "+player,-dead,team" sets player as
	/// must, dead as forbid and team as allow. Returns false only for null or empty input.
	/// </summary>
	static private bool ParseRelationSet(string pszRelationSet, ref KNPC_RELATION_SET relaset)
	{
		if (string.IsNullOrEmpty(pszRelationSet))
			return false;

		string szRelaSet = pszRelationSet;
		string[] aryRelation = szRelaSet.Split(new char[] { ',' });
		for(int i = 0; i < aryRelation.Length; ++i)
		{
			string szRelation = aryRelation[i];
			// Skips empty pieces such as the one after a trailing comma, which also keeps
			// Substring(0, 1) below in range.
			if (string.IsNullOrEmpty(szRelation))
				continue;

			string szOpt = szRelation.Substring(0, 1);
			string szWord = string.Empty;
			
			if (szOpt == "+" || szOpt == "-") // + - 用在 Must & Forbid中。
			{
				szWord = szRelation.Substring(1, szRelation.Length - 1);
			}
			else
			{
				szWord = szRelation; 						// 没有 + - 表示直接允许Allow
			}
			
			// Unknown words are logged and skipped without failing the parse. This covers a bare
			// "+" or "-", which leaves an empty word, and a space after a comma, since words are
			// matched exactly.
			if(!ms_mapRelationName.ContainsKey(szWord))
			{
				Debug.LogError("[ERR]no relation define --> %s"+szWord);
				continue;
			}
			KE_NPC_RELATION eRelation = ms_mapRelationName[szWord];
			
			switch(szOpt)
			{
				case "+":
					relaset.nMustRelation |= 1 << (int)eRelation;
					break;
				case "-":
					relaset.nForbidRelation |= 1 << (int)eRelation;
					break;
				default:
					relaset.nAllowRelation |= 1 << (int)eRelation;
					break;
			}
		}
		// A relation placed in two masks is only logged; the set is still returned as parsed.
		if ((relaset.nMustRelation & relaset.nForbidRelation) > 0
		    || (relaset.nMustRelation & relaset.nAllowRelation) > 0
		    || (relaset.nForbidRelation & relaset.nAllowRelation) > 0)
		{
			Debug.LogError("Relation Redundancies");
		}
		return true;
	}
	
	/// <summary>
	/// With null or empty input the masks stay as created, and a set whose masks are all zero
	/// passes every pair in CheckRelationSet.
	/// </summary>
	public static KNPC_RELATION_SET ParseRelationSet(string pszRelationSet)
	{
		KNPC_RELATION_SET relaset = new KNPC_RELATION_SET();
		ParseRelationSet(pszRelationSet, ref relaset);
		return relaset;
	}
	
	//* @brief 将 垃圾的旧关系集，转化成新关系集
	private static KNPC_RELATION_SET ConvertOldRelation(NPC_RELATION nRelation)
	{
		KNPC_RELATION_SET relaset = new KNPC_RELATION_SET();
		// relation_all maps to an empty set, which passes every pair.
		if (nRelation == NPC_RELATION.relation_all)
			return relaset;
		else if (nRelation == (NPC_RELATION)13)
		{
			// Bits 4 and 16 allow the predicates at indices 2 and 4 (Normal and Player kinds), and
			// bit 1 forbids index 0, the same npc.
			relaset.nAllowRelation |= 4 | 16;
			relaset.nForbidRelation |= 1;
			return relaset;
		}
        // Dead, hidden and dialog-kind targets are forbidden unless the old flags opt them in.
        if ((nRelation & NPC_RELATION.relation_dead) == 0)
        {
            relaset.nForbidRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_DEAD;
        }
        if ((nRelation & NPC_RELATION.relation_self) != 0)
        {
            relaset.nAllowRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_SELF;
        }
        if ((nRelation & NPC_RELATION.relation_hide) == 0)
        {
            relaset.nForbidRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_HIDE;
        }
        if ((nRelation & NPC_RELATION.relation_ally) != 0)
        {
            relaset.nAllowRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_CAMP;
            relaset.nAllowRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_WHITE;
            
            relaset.nForbidRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_PARTNER;
            relaset.nForbidRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_ENEMY;
        }
        if ((nRelation & NPC_RELATION.relation_nonpc) != 0)
        {
            relaset.nMustRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_PLAYER;
        }
        if ((nRelation & NPC_RELATION.relation_enemy) != 0)
        {
            // Runs after the relation_ally block so that, when both flags are set, the enemy bit
            // is taken out of the forbid mask and ends up allowed.
            relaset.nAllowRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_ENEMY;
            relaset.nForbidRelation &= ~(1 << (int)KE_NPC_RELATION.emKNPC_RELATION_ENEMY);
        }
        if ((nRelation & NPC_RELATION.relation_dialog) == 0)
        {
            relaset.nForbidRelation |= 1 << (int)KE_NPC_RELATION.emKNPC_RELATION_OBJ;
        }
        return relaset;
	}
	
	/// <summary>
	/// @brief  检查两个NPC关系类型。
	/// </summary>
	/// <param name="npcThis">Npc this.</param>
	/// <param name="npcTag">Npc tag.</param>
	/// <param name="relation">Relation.</param>
	public static bool CheckRelationSet(Npc npcThis, Npc npcTag, NPC_RELATION relation)
	{
		return CheckRelationSet(npcThis, npcTag, ConvertOldRelation(relation));
	}
	
    /// <summary>
    /// Stages run in the order must, allow (skipped when its mask is zero), then forbid, and the
    /// first failing stage returns false.
    /// </summary>
    public static bool CheckRelationSet(Npc npcThis, Npc npcTag, KNPC_RELATION_SET relaset)
	{
		// 检查必须的关系
		if (!CheckRelation(npcThis, npcTag, relaset.nMustRelation, 1))
		{
			return false;
		}
		// 检查允许的关系
		if (relaset.nAllowRelation != 0 && !CheckRelation(npcThis, npcTag, relaset.nAllowRelation, 2))
		{
			return false;
		}
		// 检查排除的关系
		if(!CheckRelation(npcThis, npcTag, relaset.nForbidRelation, 3))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Mode 1 (must) fails on the first selected predicate that is false and passes an empty mask.
	/// Mode 2 (allow) passes on the first true predicate and fails if none is true. Mode 3 (forbid)
	/// fails on the first true predicate. Only the low 16 bits are examined.
	/// </summary>
	private static bool CheckRelation(Npc npcThis, Npc npcTag, int nRelationS, int nMode)
	{
		for (int i = 0; i < 16; ++i)
		{
			if (((1 << i) & nRelationS) != 0)
			{
				if (ms_arRelationFunc[i](npcThis, npcTag))
				{
					if(nMode == 2)
					{
						return true;
					}
					if(nMode == 3)
					{
						return false;
					}
				}
				else
				{
					if(nMode == 1)
					{
						return false;
					}
				}
			}
		}
		if(nMode == 2)
		{
			return false;
		}
		return true;
	}
	private static void GenRelationTable()
	{
	}

}
