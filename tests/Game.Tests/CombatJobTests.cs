using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The combat job against the game server stand-in: the role's skills on the main screen's skill
    // buttons, the monster beside the role, its hits, the role's death and revive.
    public class CombatJobTests
    {
        // Sword Wave put in a quick-bar slot in the skill window, as a player does (the server adds
        // skills with no slot).
        internal static void SwordWaveInSlot(int slot)
        {
            if (FightSkillShortCut.Instance.GetSkillIdBySlot(slot) == 2)
                return;
            BootedClient.Do("click UISkill");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("position/list1/grid/temp(Clone)/name") != null));
            BootedClient.Do("click ps_" + slot);
            BootedClient.Do("click select_2");
            Assert.Equal(2, FightSkillShortCut.Instance.GetSkillIdBySlot(slot));
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISkill")));
        }

        // The skill buttons of the main screen's fight state, with Sword Wave in slot 2, the role
        // rested to its whole life and the nearest enemy (the stand-in's monster, 100 life) once it
        // stands there.
        internal static Npc Fight(int slot = 2)
        {
            BootedClient.InWorld("fighter", "Fighter");
            SwordWaveInSlot(slot);
            Npc me = Player.me.GetNpc(), wolf = null;
            Assert.True(BootedClient.RunUntil(() => (wolf = Player.me.FindNearestEnemy()) != null && wolf.currentLife == wolf.currentLifeMax
                && me.currentLife == me.currentLifeMax));
            if (!UIMain.Instance.mSkillBtnParent.activeSelf)
                BootedClient.Do("click fight");
            return wolf;
        }

        internal static void LeaveFight()
        {
            BootedClient.Do("click fight");
            Assert.False(UIMain.Instance.mSkillBtnParent.activeSelf);
        }

        // Sword Wave (slot 2) hits the monster for 80; pressed again while it cools down it is
        // refused; Strike (slot 1) takes the 20 left and the monster dies, and its exp shows in
        // the main screen's exp tip.
        [Fact]
        public void MonsterIsKilledWithASkill()
        {
            Npc wolf = Fight();
            uint id = wolf.id;
            BootedClient.Do("click skill_2");
            Assert.True(BootedClient.RunUntil(() => wolf.currentLife == 20));
            Assert.False(Player.me.CheckCooldown(2));
            BootedClient.Do("click skill_2");
            BootedClient.Frames(30);
            Assert.Equal(20, wolf.currentLife);
            BootedClient.Do("click skill_1");
            Assert.True(BootedClient.RunUntil(() => NpcSet.instance.GetNpc(id) == null || NpcSet.instance.GetNpc(id).IsDead()));
            // The tips take their pool's items in turn (UIExpTips): an earlier exp tip leaves this one on a clone of "tip".
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("expTips/root")?.GetComponentsInChildren<UILabel>().Any(l => l.text == "經驗 +20") == true));
            LeaveFight();
        }

        // Auto fight, started as an auto path's arrival starts it, takes the nearest enemy for its
        // target and strikes it with the normal attack.
        [Fact]
        public void AutoFightStrikesTheNearestEnemy()
        {
            Npc wolf = Fight();
            AutoPath.CBFight(0);
            Assert.True(BootedClient.RunUntil(() => wolf.currentLife < wolf.currentLifeMax));
            Assert.Same(wolf, Player.me.target);
            AutoFight.instance.StopFight();
            LeaveFight();
        }

        // UIAutoFight opens from the main screen with the quick-bar skills to tick: Sword Wave
        // (slot 2) ticked and saved, auto fight opens with it (80 of the monster's 100 life). A potion
        // above the role's level is refused on the potion page.
        [Fact]
        public void AutoFightWindowTicksTheSkillThatAutoFightCasts()
        {
            BootedClient.InWorld("fighter", "Fighter");
            SwordWaveInSlot(2);
            BootedClient.Do("click UIAutoFight");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIAutoFight") && BootedClient.Find("autoSkill_1") != null));
            UIToggle sword = BootedClient.Find("autoSkill_1/toggle").GetComponent<UIToggle>();
            if (!sword.value)
                BootedClient.Do("click autoSkill_1/toggle");
            BootedClient.Do("click saveBtn");
            Assert.Equal(1, AutoFight.GetSkillList(1));
            BootedClient.Do("click PagingButton_2");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIToggle_1") != null));
            BootedClient.Do("click UIToggle_1");
            Assert.False(BootedClient.Find("UIToggle_1").GetComponent<UIToggle>().value);
            Assert.Equal(0, AutoMedicine.GetMedicineId());
            BootedClient.Do("click UIAutoFight/closeBtn");
            Npc wolf = Fight();
            AutoFight.instance.StartFight();
            Assert.True(BootedClient.RunUntil(() => wolf.currentLife < wolf.currentLifeMax));
            Assert.Equal(20, wolf.currentLife);
            AutoFight.instance.StopFight();
            AutoFight.SetSkillList(1, 0);
            Assert.True(BootedClient.RunUntil(() => Player.me.CheckCooldown(2)));
            LeaveFight();
        }

        // UISkill opens from the main screen on its skill tab and lists the learned skill that is no
        // normal attack; with a slot chosen, the skill's select button puts it in that slot.
        [Fact]
        public void SkillWindowListsTheSkillsAndSetsASlot()
        {
            BootedClient.InWorld("fighter", "Fighter");
            BootedClient.Do("click UISkill");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("position/list1/grid/temp(Clone)/name") != null));
            Assert.Equal("Sword Wave", BootedClient.Find("position/list1/grid/temp(Clone)/name").GetComponent<UILabel>().text);
            BootedClient.Do("click ps_3");
            BootedClient.Do("click select_2");
            Assert.Equal(2, FightSkillShortCut.Instance.GetSkillIdBySlot(3));
            Assert.Equal(-1, FightSkillShortCut.Instance.GetSkillIdBySlot(2));
            BootedClient.Do("click ps_2");
            BootedClient.Do("click select_2");
            Assert.Equal(2, FightSkillShortCut.Instance.GetSkillIdBySlot(2));
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISkill")));
        }

        // The skill window's point page: a point a level, spent on Sword Wave (the faction table's
        // route skill) a level at a time; one more with no point left (or at its max level) is
        // refused by the stand-in, and the reset gives the points back.
        [Fact]
        public void SkillPointsRaiseASkillAndReset()
        {
            BootedClient.InWorld("fighter", "Fighter");
            BootedClient.Do("click UISkill");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("point/active/grid/skl_2") != null));
            NpcSkill skills = Player.me.GetNpc().skillList;
            BootedClient.Do("click btnReset");
            Assert.True(BootedClient.RunUntil(() => skills.GetSkillLevel(2) == 1 && Player.me.GetRemainSkillPoint() == Player.me.GetLevel()));
            BootedClient.Do("click skl_2");
            BootedClient.Do("click btnUp");
            Assert.True(BootedClient.RunUntil(() => skills.GetSkillLevel(2) == 2));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("point/active/grid/skl_2/lv").GetComponent<UILabel>().text == "2/3"));
            while (Player.me.GetRemainSkillPoint() > 0 && skills.GetSkillLevel(2) < 3)
            {
                int level = skills.GetSkillLevel(2);
                BootedClient.Do("click btnUp");
                Assert.True(BootedClient.RunUntil(() => skills.GetSkillLevel(2) == level + 1));
            }
            int spent = skills.GetSkillLevel(2), left = Player.me.GetRemainSkillPoint();
            Assert.Null(BootedClient.Find("point/active/grid/skl_2/up"));
            BootedClient.Do("click btnUp");
            BootedClient.Frames(30);
            Assert.Equal(spent, skills.GetSkillLevel(2));
            Assert.Equal(left, Player.me.GetRemainSkillPoint());
            BootedClient.Do("click btnReset");
            Assert.True(BootedClient.RunUntil(() => skills.GetSkillLevel(2) == 1 && Player.me.GetRemainSkillPoint() == Player.me.GetLevel()));
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISkill")));
        }

        // Strikes on the monster, with auto potions off, until it has bitten the role to death:
        // UIRevivePanel opens; a revive on the spot closes it and the role stands with its whole life.
        [Fact]
        public void RoleDiesAndRevives()
        {
            Fight();
            Npc me = Player.me.GetNpc();
            bool drinks = AutoMedicine.GetAutoMedicine();
            if (drinks)
                AutoMedicine.SetAutoMedicine();
            for (int i = 0; i < 4 && !BootedClient.IsOpen("UIRevivePanel"); ++i)
            {
                int skill = FightSkillShortCut.Instance.GetSkillIdBySlot(1);
                BootedClient.RunUntil(() => Player.me.CheckCooldown(skill));
                var life = me.currentLife;
                BootedClient.Do("click skill_1");
                // The monster bites back; the panel opens once a bite has killed the role.
                BootedClient.RunUntil(() => BootedClient.IsOpen("UIRevivePanel") || (me.currentLife < life && !me.IsDead()));
            }
            Assert.True(BootedClient.IsOpen("UIRevivePanel"));
            Assert.True(me.IsDead());
            BootedClient.Do("click situBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRevivePanel") && !me.IsDead() && me.currentLife == me.currentLifeMax));
            if (drinks)
                AutoMedicine.SetAutoMedicine();
            LeaveFight();
        }
    }
}
