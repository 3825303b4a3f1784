/*
 * Handles fight-skill extension messages from the server and builds the client's fight-skill
 * requests. OnFightSkillExtend parses a packet only as the common header, to read wProtocol. It
 * then passes the same packet and startIndex to a handler that parses it again as the specific
 * message type. Most handlers pair Protocol.Parse with Protocol.EndParse in a finally block, so
 * the parsed object is released on early return or on an exception. Handlers update Player.me's
 * skill list, normal-attack list and skill points, create missiles through SkillCast, and
 * broadcast Messenger events. The Apply methods fill a message, set ProtocolType and the header,
 * send it through KgNetAgent, and log any exception instead of throwing it.
 */
using Networking;
using System;
using System.Collections.Generic;
using UnityEngine;

public class FightSkillProtocol
{
    /// <summary>
    /// Entry point for the fight-skill extension packet; the header object lives only for the
    /// duration of the dispatch.
    /// </summary>
    public static void OnFightSkillExtend(byte[] packet, int startIndex)
    {
        Networking.KfightskillKgProtocolBase header = Protocol.Parse<Networking.KfightskillKgProtocolBase>(packet, startIndex);
        try
        {
            // The ushort is cast straight to the enum, so values with no case, such as 13 to 15,
            // 103 or unknown numbers, match nothing and the packet is dropped silently.
            switch ((KE_FIGHTSKILL_PROTOCOL)header.wProtocol)
            {
                case KE_FIGHTSKILL_PROTOCOL.S2C_ADDSKILL:
                    ProcessS2CAddSkill(packet, startIndex);
                    break;
                case KE_FIGHTSKILL_PROTOCOL.S2C_SKILLPOINT:
                    ProcessS2CSetSkillPoint(packet, startIndex);
                    break;
                case KE_FIGHTSKILL_PROTOCOL.S2C_SETSKILLLEVEL:
                    ProcessS2CSetSkillLevel(packet, startIndex);
                    break;
                case KE_FIGHTSKILL_PROTOCOL.S2C_DELSKILL:
                    ProcessS2CDelSkill(packet, startIndex);
                    break;
                // Value 100 is routed to the result handler, which reads the packet as
                // KfightskillResult.
                case KE_FIGHTSKILL_PROTOCOL.S2C_END:
                    ProcessS2CResult(packet, startIndex);
                    break;
                case KE_FIGHTSKILL_PROTOCOL.S2C_SYNCSKILLCD:
                    Process_S2CSyncSkillCD(packet, startIndex);
                    break;
                case KE_FIGHTSKILL_PROTOCOL.S2C_CREATEMISSILE:
                    ProcessS2CCreateMissile(packet, startIndex);
                    break;
                case KE_FIGHTSKILL_PROTOCOL.S2C_SYNCMISSILE:
                    ProcessS2CSyncMissile(packet, startIndex);
                    break;
                // These protocol values are recognised but deliberately ignored.
                case KE_FIGHTSKILL_PROTOCOL.S2C_SETSKILLEXP:
                case KE_FIGHTSKILL_PROTOCOL.S2C_FORBITSKILL:
                case KE_FIGHTSKILL_PROTOCOL.S2C_FORBITUSESKILL:
                case KE_FIGHTSKILL_PROTOCOL.S2C_CHAINLIGHTTING:
                case KE_FIGHTSKILL_PROTOCOL.S2C_ADDSTEALSKILL:
                case KE_FIGHTSKILL_PROTOCOL.S2C_FIGHTINFO:
                case KE_FIGHTSKILL_PROTOCOL.S2C_SYNCMINMISSILE:
                    break;
            }
        }
        finally
        {
            // Runs after the handler has parsed and released its own object. There is no catch, so
            // a handler's exception still reaches the caller once the header is released.
            Protocol.EndParse<Networking.KfightskillKgProtocolBase>(header);
        }
    }

    /// <summary>
    /// Turns a server missile-creation message into a MissileGenerateInfo and passes it to
    /// SkillCast.CreateMissile.
    /// </summary>
    public static void ProcessS2CCreateMissile(byte[] packet, int startIndex)
    {
        Networking.KfightskillKgCreateMissile data = Protocol.Parse<Networking.KfightskillKgCreateMissile>(packet, startIndex);
        try
        {
            // An unknown launcher ends the handler with no missile; the finally block still
            // releases the packet.
            Npc launcher = NpcSet.instance.GetNpc(data.dwLauncherId);
            if (launcher == null)
                return;

            MissileGenerateInfo info = new MissileGenerateInfo(data.nSkillId, data.dwLauncherId, data.nSkillLevel);
            // A null refSkill means the skill id and level gave no usable skill, so no missile is
            // created.
            if (info.refSkill == null)
                return;

            // The server's 2D map point becomes a Unity position on the current map. The server Y
            // lands on the Unity z axis, which is why nSrcY takes srcPos.z.
            Vector3 srcPos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, data.nSrcX, data.nSrcY);
            info.nSrcX = srcPos.x;
            info.nSrcY = srcPos.z;
            // A negative nDesX selects the int CMD_PARAM with nDesY. Otherwise both values are
            // converted as a destination point; for example, nDesX = -1 and nDesY = 42 give
            // CMD_PARAM(42).
            if (data.nDesX < 0)
            {
                info.param = new CMD_PARAM(data.nDesY);
            }
            else
            {
                Vector3 desPos = GameUtils.ServerToUnityPosition(LevelManager.currentMapId, data.nDesX, data.nDesY);
                info.param = new CMD_PARAM(desPos);
            }
            info.vDirection = GameUtils.ServerToUnityDirection(data.nDir);
            info.nWaitTime = data.nWaitTime;
            SkillCast.CreateMissile(info);
        }
        finally
        {
            Protocol.EndParse<Networking.KfightskillKgCreateMissile>(data);
        }
    }

    public static void ProcessS2CSyncMinMissile(byte[] packet, int startIndex)
    {
    }

    /// <summary>
    /// Hands the whole decoded message to a SkillCast.CreateMissile overload; no coordinate
    /// conversion happens in this method.
    /// </summary>
    public static void ProcessS2CSyncMissile(byte[] packet, int startIndex)
    {
        Networking.KfightskillKgSyncMissile data = Protocol.Parse<Networking.KfightskillKgSyncMissile>(packet, startIndex);
        try
        {
            SkillCast.CreateMissile(data);
        }
        finally
        {
            Protocol.EndParse<Networking.KfightskillKgSyncMissile>(data);
        }
    }

    public static void ProcessS2CResult(byte[] packet, int startIndex)
    {
        Networking.KfightskillResult data = Protocol.Parse<Networking.KfightskillResult>(packet, startIndex);
        try
        {
            // byType is read as a KE_FIGHTSKILL_RESULT; both listed cases take no action.
            switch ((KE_FIGHTSKILL_RESULT)data.byType)
            {
                case KE_FIGHTSKILL_RESULT.emFIGHTSKILL_RESETPOTENTIAL:
                    break;
                case KE_FIGHTSKILL_RESULT.emFIGHTSKILL_RESETSKILLPOINT:
                    break;
            }
        }
        finally
        {
            Protocol.EndParse<Networking.KfightskillResult>(data);
        }
    }

    public static void Process_S2CSyncSkillCD(byte[] packet, int startIndex)
    {
        Networking.KfightskillSetSkillCD data = Protocol.Parse<Networking.KfightskillSetSkillCD>(packet, startIndex);
        try
        {
            // Applies the server's cooldown change to the local player's own NPC skill list.
            Player.me.GetNpc().skillList.DecreaseSkillCD(data.nSkillId, data.dwDecreaseCD);
        }
        finally
        {
            Protocol.EndParse<Networking.KfightskillSetSkillCD>(data);
        }
    }

    #region  倚碧怜/尺紫彪
    /// <summary>
    /// The skill is added with exp 0 at slot NONE; the packet's nSkillExp, nSlot, bTemp and
    /// dwNextCastTime are not used here.
    /// </summary>
    public static void ProcessS2CAddSkill(byte[] packet, int startIndex)
    {
        Networking.KfightskillKgAddskill data = Protocol.Parse<Networking.KfightskillKgAddskill>(packet, startIndex);
        try
        {
            Player.me.GetNpc().skillList.AddSkill(data.nSkillId, data.nSkillLevel, 0, NpcSkill.ENPCFIGHTSKILL_SLOTINDEX.emKNPCFIGHTSKILL_TYPE_NONE);
            FightSkillTemplate skillTemplate = FightSkillManager.instance.GetOriginalTemplate(data.nSkillId);
            // Only missile, instant-missile, melee and passive-state skills update the
            // normal-attack list and trigger the broadcasts. Skills of other types are added to
            // the skill list without any event.
            if (skillTemplate != null && (skillTemplate.eSkillType == KE_SKILL_TYPE.emKSKILL_TYPE_MISSILE || skillTemplate.eSkillType == KE_SKILL_TYPE.emKSKILL_TYPE_INSTANTMISSILE || skillTemplate.eSkillType == KE_SKILL_TYPE.emKSKILL_TYPE_MELEE || skillTemplate.eSkillType == KE_SKILL_TYPE.emKSKILL_TYPE_PASSIVITYSTATE))
            {
                if (skillTemplate.IsNormalAttack())
                {
                    // The Contains check keeps the list free of duplicates, and Sort keeps it in
                    // ascending order after each insert.
                    if (!Player.me.normalSkills.Contains(data.nSkillId))
                    {
                        Player.me.normalSkills.Add(data.nSkillId);
                        Player.me.normalSkills.Sort();
                    }
                }

                // Listeners receive both a general change event and the skill id with its new
                // level.
                Messenger.Broadcast("Key_OnSkillChange");
                Messenger<int, int>.Broadcast("Key_ChangeSkillLv", data.nSkillId, data.nSkillLevel);
            }
        }
        finally
        {
            Protocol.EndParse<Networking.KfightskillKgAddskill>(data);
        }
    }
    #endregion

    #region  倚紫掲方潤定議侭囚峪涙.
    public static void ProcessS2CSetSkillPoint(byte[] packet, int startIndex)
    {
        Networking.KfightskillKgSkillPoint data = Protocol.Parse<Networking.KfightskillKgSkillPoint>(packet, startIndex);
        try
        {
            // Replaces the stored remaining skill points with the server's value rather than
            // adding to it.
            Player.me.SetRemainSkillPoint(data.skillPoint);
        }
        finally
        {
            Protocol.EndParse<Networking.KfightskillKgSkillPoint>(data);
        }
    }
    #endregion

    public static void ProcessS2CSetSkillLevel(byte[] packet, int startIndex)
    {
        Networking.KfightskillKgSetSkillLevel data = Protocol.Parse<Networking.KfightskillKgSetSkillLevel>(packet, startIndex);
        try
        {
            Player.me.GetNpc().skillList.SetSkillLevel(data.skillId, data.skillLevel);
        }
        finally
        {
            Protocol.EndParse<Networking.KfightskillKgSetSkillLevel>(data);
        }
    }

    #region  Çл»¼¼ÄÜÑ¡ÏîÂ·ÏßµÄÏûÏ¢
    /// <summary>
    /// A skillId of zero or less returns without sending anything; routeId defaults to 1.
    /// </summary>
    public static void ApplyC2SAddSkillPoint(int skillId, int routeId = 1)
    {
        if (skillId <= 0)
            return;

        try
        {
            KfightskillKgAddSkillPoint send = new KfightskillKgAddSkillPoint();

            // All fight-skill requests in this class use ProtocolType 182; the aura change below
            // uses a different message type with 107.
            send.ProtocolType = 182;
            // 12 = 2 (wLength) + 2 (wProtocol) + 4 (routeId) + 4 (skillId), the sizes of ushort,
            // ushort, int and int.
            send.wLength = 12;
            // The cast to byte keeps the value 101 intact, since all request values in the enum
            // are below 256.
            send.wProtocol = (byte)KE_FIGHTSKILL_PROTOCOL.C2S_ADDSKILLPOINT;
            send.routeId = routeId;
            send.skillId = skillId;

            KgNetAgent.Instance.Send(send);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
    #endregion

    #region  ÇëÇó½«ËùÓÐÊÖ¹¤·ÖÅä¼¼ÄÜµãÆÕÉ¨³É×Ô¶¯·ÖÅäµã
    public static void ApplyC2SResetSkillPoint()
    {
        try
        {
            KfightskillKgProtocolBase send = new KfightskillKgProtocolBase();

            send.ProtocolType = 182;
            // Only the two ushort header fields are sent: 2 + 2 = 4 bytes.
            send.wLength = 4;
            send.wProtocol = (byte)KE_FIGHTSKILL_PROTOCOL.C2S_RESETSKILLPOINT;

            KgNetAgent.Instance.Send(send);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
    #endregion

    #region  ÇëÇóÏ´ÔÀ
    public static void ApplyC2SResetPotentialPoint()
    {
        try
        {
            KfightskillKgProtocolBase send = new KfightskillKgProtocolBase();

            send.ProtocolType = 182;
            send.wLength = 4;
            // A header-only request carrying C2S_SELECTROUTE (102).
            send.wProtocol = (byte)KE_FIGHTSKILL_PROTOCOL.C2S_SELECTROUTE;

            KgNetAgent.Instance.Send(send);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
    #endregion

    #region  Çл»»¾â
    /// <summary>
    /// Sends a SKILL_CHANGEAURASKILL_COMMAND with the chosen skill id; it has no wLength or
    /// wProtocol to fill.
    /// </summary>
    public static void ApplyC2SChangeAuraSkill(int skillId)
    {
        try
        {
            SKILL_CHANGEAURASKILL_COMMAND send = new SKILL_CHANGEAURASKILL_COMMAND();

            send.ProtocolType = 107;
            send.AuraSkill = skillId;

            KgNetAgent.Instance.Send(send);            
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }
    #endregion

    #region ɾ³ý¼¼ÄÜ. v1.05.07.2013.1 ÔöÌí¡£
    /// <summary>
    /// Removes the skill from the local player's NPC and from the normal-attack list. Only
    /// Key_OnSkillChange is broadcast, not Key_ChangeSkillLv.
    /// </summary>
    public static void ProcessS2CDelSkill(byte[] packet, int startIndex)
    {
        Networking.KfightskillKgDelSkill data = Protocol.Parse<Networking.KfightskillKgDelSkill>(packet, startIndex);
        Player.me.GetNpc().skillList.RemoveSkill(data.skillId);

        // Remove drops only the first match; the add path never inserts duplicates, so one removal
        // clears the id.
        if (Player.me.normalSkills.Contains(data.skillId))
        {
            Player.me.normalSkills.Remove(data.skillId);
            Player.me.normalSkills.Sort();
        }

        Messenger.Broadcast("Key_OnSkillChange");
    }
    #endregion

    /// <summary>
    /// The values must equal the wire numbers, because wProtocol is cast directly to this enum.
    /// Server messages use 0 to 100, client requests start at 101, and S2C_RUNATTACK (103) sits
    /// inside the request range.
    /// </summary>
    private enum KE_FIGHTSKILL_PROTOCOL
    {
        //------------------------------------------
        //Çé¿öÍ¨Öª
        //------------------------------------------
        S2C_ADDSKILL = 0,           //Ôö¼Ó¼¼ÄÜ
        S2C_DELSKILL = 1,           //É¾³ý¼¼ÄÜ
        S2C_SETSKILLLEVEL = 2,      //ÉèÖÃ¼¼ÄÜµÈ¼¶
        S2C_SETSKILLEXP = 3,        //ÉèÖÃ¼¼ÄÜ¾­Ñé
        S2C_FORBITSKILL = 4,        //½ûÓÃ/½â½û¼¼ÄÜ
        S2C_FORBITUSESKILL = 5,     //½ûÓÃ/½â½û¼¼ÄÜ
        S2C_SKILLPOINT = 6,         //µ±Ç°¿É·ÖÅä¼¼ÄÜµãÊý
        S2C_CHAINLIGHTTING = 7,     // ÄÚ¹¦¼¼ÄÜç¯È¾ Âö³å Í¨Öª
        S2C_ADDSTEALSKILL = 8,      // Ôö¼Ó ¶¼»áÕÐ¶ÁÊõ ¼¼ÄÜ
        S2C_FIGHTINFO = 9,
        S2C_CREATEMISSILE = 10,     //´´½¨µ¼µ¯
        S2C_SYNCMINMISSILE = 11,    //Í¬²½Ä©ÓÒµ¼µ¯
        S2C_SYNCMISSILE = 12,       //Í¬²½µ¼µ¯
        S2C_REQUESTMISSILEFAIL = 13,
        S2C_SETSKILLUSENUM = 14,
        S2C_SHAREDAMAGE = 15,
        S2C_SYNCSKILLCD = 16,
        S2C_END = 100,

        //------------------------------------------
        //ÓÃ»§ÐÐÎª
        //------------------------------------------
        C2S_ADDSKILLPOINT = 101,    //Ôö¼Ó¼¼ÄÜµã
        C2S_SELECTROUTE = 102,
        S2C_RUNATTACK = 103,
        C2S_REQUESTMISSILE = 104,

        C2S_RESETSKILLPOINT = 105,
    }

    /// <summary>
    /// byType values in KfightskillResult, compared after a direct cast from the byte.
    /// </summary>
    private enum KE_FIGHTSKILL_RESULT
    {
        emFIGHTSKILL_RESETPOTENTIAL = 0, //ÇëÇóÏ´ÔÀ
        emFIGHTSKILL_RESETSKILLPOINT=1,
    }
}
