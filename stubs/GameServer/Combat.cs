// Stands in for the game server's fight side (not rebuilt). Once a role is in the world it gets its
// skills (s2c_fightskill_extend 224, S2C_ADDSKILL: wLength, wProtocol, skill, level, exp, slot, next
// cast time) and its life (NPC_NORMAL_SYNC 80: id, x, y, direction, camp, allied camp, fight state,
// doing, max life, life in millionths, run speed, sync level), and a monster (NPC_SYNC 78, template
// MonsterTemplate, camp MonsterCamp: camp.txt's monsters, hostile to the players' camp 1) stands near
// it, synced (80) every SyncSeconds and whole again (78) when the client asks for it
// (NPC_REQUEST_COMMAND 3: id). A cast (NPC_SKILL_COMMAND 4: skill, x, y; x -1 names a target npc in y)
// on the monster hits it for the skill's damage, at most its life left (KNPC_SYNC_FLYCHAR 159: npc,
// type, value, other npc); at 0 it dies (NPC_DEATH_SYNC 90), its exp goes to the role (PLAYER_EXP_SYNC 95,
// with PLAYER_LEVELUP 129 for each level it reaches) and a new one stands there RespawnSeconds later.
// A monster that lives bites back (NPC_SKILL_SYNC 93: caster, skill, level, x, y, then 159); at 0 the role
// dies (90) and the server opens UIRevivePanel (script call UIManager.Instance.OpenUITextProto2).
// NPC_REVIVE_COMMAND 6 (1 on the spot, 0 at the camp, the born place) stands the role up again with its
// whole life: NPC_REVIVE_SYNC 138 (id), then 80, and closes UIRevivePanel (script call
// UIManager.Instance.CloseUI). A living monster or role not hit for RestSeconds gets
// its whole life back (80). Size rows: 224 0, 93 18, 159 14, 90 5, 138 5, 80 35. The skills and the
// monster mirror the client's skill.txt and npc.txt rows.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>A fight skill the server knows: its id (a skill.txt row), the damage of a hit and its quick-bar slot.</summary>
class SkillKind
{
    public int Id;
    public int Damage;
    public uint Slot;
}

/// <summary>The monster that stands near a role.</summary>
class Monster
{
    public uint Id;
    public long Life;
    public DateTime LastHit;
    public int X;
    public int Y;
}

partial class Role
{
    public long Life = -1;
    public DateTime LastHit;
    public Monster Monster;
    public long MaxLife { get { return 100L * Level; } }
    public long Exp;
}

partial class Game
{
    const byte C2S_NPC_REQUEST = 3;
    const byte C2S_SKILL = 4;
    const byte C2S_REVIVE = 6;
    const byte s2c_syncnpcnormal = 80;
    const byte s2c_npcdeath = 90;
    const byte s2c_skillcast = 93;
    const byte s2c_playerrevive = 138;
    const byte s2c_npcflychar = 159;
    const byte s2c_fightskill = 224;
    const byte AddSkill = 0;
    const byte HitNormal = 1;
    const byte DoDeath = 10;
    const byte NpcKindNormal = 0;
    const byte MonsterCamp = 2;
    const ushort MonsterTemplate = 2001;
    const long MonsterLife = 100;
    const int RespawnSeconds = 3;
    const int SyncSeconds = 2;
    const int RestSeconds = 3;
    const int BiteSkill = 3;
    const int BiteDamage = 40;
    const byte s2c_playerexp = 95;
    // The monster's level is 1: attrib_level_*.txt's BASE_AWARD_EXP of level 1; a level n needs 100·n² exp (EXP_UPGRADE).
    const int MonsterExp = 20;
    // A monster stands two scene units east of the role; ids of monsters start here.
    const int MonsterOffset = 2 * 128;
    const uint FirstMonsterId = 0x40000000;

    /// <summary>The skills a role has (skill.txt rows: the normal attack's two steps 1 and 4, Sword Wave 2; 3 is the monster's bite).</summary>
    public static readonly List<SkillKind> Skills = new List<SkillKind>
    {
        new SkillKind { Id = 1, Damage = 30, Slot = 1 },
        new SkillKind { Id = 2, Damage = 80, Slot = 2 },
        new SkillKind { Id = 4, Damage = 30 },
    };

    static uint sNextMonster = FirstMonsterId;

    /// <summary>After the sync: the role's skills, its life, and a monster beside it.</summary>
    void SyncFight()
    {
        lock (mWorld.Lock)
        {
            if (mRole.Life <= 0)
                mRole.Life = mRole.MaxLife;
            foreach (SkillKind s in Skills)
                Send(new PacketWriter(s2c_fightskill).UShort(4 + 20).UShort(AddSkill).Int(s.Id).Int(SkillLevel(s.Id)).Int(0).UInt(s.Slot).UInt(0));
            if (mRole.Monster == null || mRole.Monster.Life <= 0)
                mRole.Monster = new Monster { Id = sNextMonster++, Life = MonsterLife, X = mRole.X + MonsterOffset, Y = mRole.Y };
            SyncMonster(mRole.Monster);
            Send(NormalSync(mRole.Id, mRole.X, mRole.Y, mRole.Camp, mRole.Life, mRole.MaxLife));
            if (mSyncingMonster)
                return;
            mSyncingMonster = true;
        }
        KeepMonsterSynced();
    }

    bool mSyncingMonster;

    /// <summary>The client drops an npc it has not heard of for a while: the living monster is synced (80) every SyncSeconds while the role is online.</summary>
    async void KeepMonsterSynced()
    {
        Role role = mRole;
        while (true)
        {
            await Task.Delay(SyncSeconds * 1000);
            lock (mWorld.Lock)
            {
                if (mWorld.FindOnline(role.Name) != this)
                    return;
                Monster m = role.Monster;
                // A connection closed in between ends the loop.
                try
                {
                    if (m != null && m.Life > 0)
                    {
                        if (Rested(m.LastHit))
                            m.Life = MonsterLife;
                        Send(NormalSync(m.Id, m.X, m.Y, MonsterCamp, m.Life, MonsterLife));
                    }
                    if (role.Life > 0 && role.Life < role.MaxLife && Rested(role.LastHit))
                    {
                        role.Life = role.MaxLife;
                        Send(NormalSync(role.Id, role.X, role.Y, role.Camp, role.Life, role.MaxLife));
                    }
                }
                catch (Exception) { return; }
            }
        }
    }

    static bool Rested(DateTime lastHit) { return DateTime.UtcNow - lastHit > TimeSpan.FromSeconds(RestSeconds); }

    /// <summary>NPC_NORMAL_SYNC of a standing npc with its life.</summary>
    static PacketWriter NormalSync(uint id, int x, int y, byte camp, long life, long maxLife)
    {
        return new PacketWriter(s2c_syncnpcnormal).UInt(id).Int(x).Int(y).Byte(0).Byte(camp).Int(0).Byte(0).Byte(DoStand)
            .Long(maxLife).UInt((uint)(life * 1000 * 1000 / maxLife)).Byte(0).Byte(0);
    }

    void SyncMonster(Monster m)
    {
        Send(new PacketWriter(s2c_syncnpc)
            .UInt(m.Id).Byte(0).Byte(NpcKindNormal).Byte(0).UShort(MonsterTemplate).UShort(1)
            .Int(m.X).Int(m.Y).Long(m.Life).Long(MonsterLife).Int(0).Int(0)
            .FixedString("Grey Wolf", 32).Int(0).Byte(0).Byte(DoStand).Byte(0).Byte(MonsterCamp).Byte(MonsterCamp)
            .Int(0).Int(0).Int(0).Int(0).FixedString("", 32).Byte(0).Byte(0).Byte(0));
    }

    /// <summary>NPC_REQUEST_COMMAND (id): the client has dropped an npc it is still synced; the role's living monster is synced again.</summary>
    [Protocol(C2S_NPC_REQUEST)]
    void NpcRequest(PacketReader p)
    {
        uint id = p.UInt();
        lock (mWorld.Lock)
            if (mRole.Monster != null && mRole.Monster.Id == id && mRole.Monster.Life > 0)
                SyncMonster(mRole.Monster);
    }

    /// <summary>NPC_SKILL_COMMAND: a known skill on the role's monster hits it; the monster bites back while it lives.</summary>
    [Protocol(C2S_SKILL)]
    void CastSkill(PacketReader p)
    {
        int skillId = p.Int(), x = p.Int(), y = p.Int();
        lock (mWorld.Lock)
        {
            SkillKind skill = Skills.Find(s => s.Id == skillId);
            Monster m = mRole.Monster;
            if (skill == null || mRole.Life <= 0 || m == null || m.Life <= 0 || (x == -1 && (uint)y != m.Id))
            {
                Console.WriteLine("[game] '{0}' casts skill {1} at ({2}, {3}): no hit", mRole.Name, skillId, x, y);
                return;
            }
            long damage = Math.Min(skill.Damage, m.Life);
            m.Life -= damage;
            m.LastHit = DateTime.UtcNow;
            WearWeapon();
            Console.WriteLine("[game] '{0}' hits monster {1} with skill {2} for {3}, {4} life left", mRole.Name, m.Id, skillId, damage, m.Life);
            Send(new PacketWriter(s2c_npcflychar).UInt(m.Id).Byte(HitNormal).Int((int)damage).UInt(mRole.Id));
            if (m.Life <= 0)
            {
                Send(new PacketWriter(s2c_npcdeath).UInt(m.Id));
                MonsterKilled();
                AwardExp(MonsterExp);
                Role role = mRole;
                Task.Delay(RespawnSeconds * 1000).ContinueWith(_ => { if (role.Monster == m && mWorld.FindOnline(role.Name) == this) SyncFight(); });
                return;
            }
            damage = Math.Min(BiteDamage, mRole.Life);
            mRole.Life -= damage;
            mRole.LastHit = DateTime.UtcNow;
            Send(new PacketWriter(s2c_skillcast).UInt(m.Id).UInt(BiteSkill).Byte(1).Int(-1).Int((int)mRole.Id));
            Send(new PacketWriter(s2c_npcflychar).UInt(mRole.Id).Byte(HitNormal).Int((int)damage).UInt(m.Id));
            if (mRole.Life > 0)
                return;
            Console.WriteLine("[game] '{0}' is killed by monster {1}", mRole.Name, m.Id);
            Send(new PacketWriter(s2c_npcdeath).UInt(mRole.Id));
        }
        SendScript("UIManager.Instance.OpenUITextProto2", "UIRevivePanel", new Dictionary<string, object>
            { { "btnLocalState", 1 }, { "btnHomeState", 1 }, { "nLocalCost", 0 }, { "nRemoteCost", 0 } });
    }

    /// <summary>The kill's exp: the levels it reaches (PLAYER_LEVELUP 129 each, the new whole life 80), then PLAYER_EXP_SYNC 95 (exp, change, bonus percent).</summary>
    void AwardExp(int exp)
    {
        long left = mRole.Exp + exp;
        int level = mRole.Level;
        while (left >= 100L * level * level)
            left -= 100L * level * level++;
        if (level > mRole.Level)
        {
            LevelTo(level);
            Send(NormalSync(mRole.Id, mRole.X, mRole.Y, mRole.Camp, mRole.Life, mRole.MaxLife));
        }
        // A level-up starts the exp at 0 (the client's Player.LevelUp); what is left over is synced.
        mRole.Exp = left;
        Console.WriteLine("[game] '{0}' gets {1} exp: {2}", mRole.Name, exp, mRole.Exp);
        Send(new PacketWriter(s2c_playerexp).Long(mRole.Exp).Int(exp).Int(0));
    }

    /// <summary>NPC_REVIVE_COMMAND: a dead role stands again with its whole life, on the spot (1) or at the born place (0).</summary>
    [Protocol(C2S_REVIVE)]
    void Revive(PacketReader p)
    {
        byte onTheSpot = p.Byte();
        lock (mWorld.Lock)
        {
            if (mRole.Life > 0)
            {
                Console.WriteLine("[game] '{0}' asks to revive, alive: refused", mRole.Name);
                return;
            }
            mRole.Life = mRole.MaxLife;
            if (onTheSpot == 0)
            {
                mRole.X = Role.BornX;
                mRole.Y = Role.BornY;
            }
            Console.WriteLine("[game] '{0}' revives {1}", mRole.Name, onTheSpot == 1 ? "on the spot" : "at the camp");
            Send(new PacketWriter(s2c_playerrevive).UInt(mRole.Id));
            Send(NormalSync(mRole.Id, mRole.X, mRole.Y, mRole.Camp, mRole.Life, mRole.MaxLife));
        }
        SendScript("UIManager.Instance.CloseUI", "UIRevivePanel", true);
        SyncPosition();
    }
}
