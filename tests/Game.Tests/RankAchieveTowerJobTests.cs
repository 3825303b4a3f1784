using System.Linq;
using Xunit;

namespace Game.Tests
{
    // Ranks, achievements and a tower as a player opens them from the main screen
    // against the stand-in: UIRank on the level rank (rank_menu 2), which the stand-in's web side lists
    // from its roles; UIAchieve; UIEndlessTower.
    public class RankAchieveTowerJobTests
    {
        // The rows come in the stand-in's order, highest level first, numbered from 1; the player's
        // own row is among them and its place is the window's "my rank".
        [Fact]
        public void LevelRankListsTheRolesInOrder()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIRank");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRank") && BootedClient.Find("UIRank/list/grid/00/field(Clone)") != null));
            var rows = BootedClient.Find("UIRank/list/grid").GetComponentsInChildren<UIRankListItem>().Where(r => r.gameObject.activeSelf).OrderBy(r => r.gameObject.name).ToList();
            Assert.NotEmpty(rows);
            var levels = rows.Select(r => int.Parse(r.fields[3].contentItem.mDes.text)).ToList();
            Assert.Equal(levels.OrderByDescending(l => l), levels);
            int mine = rows.FindIndex(r => r.fields[1].contentItem.mDes.text == Player.me.GetPlayerName());
            Assert.True(mine >= 0);
            Assert.Equal((mine + 1).ToString(), BootedClient.Find("UIRank/myRank/rank").GetComponent<UILabel>().text);
            Assert.Equal("名次", BootedClient.Find("UIRank/title").GetComponentsInChildren<UILabel>()[0].text);
            BootedClient.Do("click UIRank/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRank")));
        }
            // Achievements: UIAchieve lists the level achievements with the stand-in's progress;
        // the finished one (level 1) is claimed and its potion lands in the bag; the unfinished one
        // (level 10) shows its count, has no claim button, and the client sends no claim for it.
        [Fact]
        public void FinishedAchievementIsClaimedAndUnfinishedNot()
        {
            BootedClient.InWorld();
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            int potions = ItemManager.instance.GetItemNumInBag(potion);
            BootedClient.Do("click functions/UIAchieve");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIAchieve") && BootedClient.Find("UIAchieve/achieves/grid/achieve_1/slider/count") != null));
            Assert.Equal(Player.me.GetLevel() + "/10", BootedClient.Find("UIAchieve/achieves/grid/achieve_1/slider/count").GetComponent<UILabel>().text);
            Assert.Null(BootedClient.Find("GetBtn_2"));
            AchieveManager.Instance.GetAchieveMent(2);
            BootedClient.Do("click UIAchieve/achieves/grid/achieve_0/GetBtn_1");
            Assert.True(BootedClient.RunUntil(() => AchieveManager.Instance.GetAchievementState(1) == AchiveState.e_HasGet));
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(potion) == potions + 1));
            Assert.Equal(AchiveState.e_NoGet, AchieveManager.Instance.GetAchievementState(2));
            BootedClient.Do("click UIAchieve/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIAchieve")));
        }
            // The endless tower: UIEndlessTower shows the next floor; asking for the daily award
        // before any challenge is refused by the client with its tip; the challenge closes the window
        // and the stand-in's floor reached comes back as the task value the window reads; the daily
        // award of that floor is then claimed once (task value 3), and the close button closes.
        [Fact]
        public void TowerFloorIsEntered()
        {
            BootedClient.InWorld();
            int floor = Player.me.GetTaskValue(EndlessTowerMgr.TaskGroupId, 1);
            BootedClient.Do("click functions/UIEndlessTower");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIEndlessTower")));
            Assert.Equal(string.Format("第{0}層", floor + 1), BootedClient.Find("UIEndlessTower/floor/desc").GetComponent<UILabel>().text);
            BootedClient.Do("click UIEndlessTower/GetReward");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == "還未挑戰過當前層級！")));
            BootedClient.Do("click UIEndlessTower/beginFight");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEndlessTower") && Player.me.GetTaskValue(EndlessTowerMgr.TaskGroupId, 1) == floor + 1));
            BootedClient.Do("click functions/UIEndlessTower");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIEndlessTower") && BootedClient.Find("UIEndlessTower/daily/rewards/grid/0") != null));
            BootedClient.Do("click UIEndlessTower/GetReward");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(EndlessTowerMgr.TaskGroupId, 3) == 1 && BootedClient.Find("UIEndlessTower/GetReward/label").GetComponent<UILabel>().text == "已領取"));
            BootedClient.Do("click UIEndlessTower/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIEndlessTower")));
        }

        // The lock monster tower: before wave 2 is reached its award can't be claimed (the
        // button is off); two challenges reach it (task values 4438), and the claim gives its potions.
        [Fact]
        public void LockMonsterTowerAwardIsClaimedOnceReached()
        {
            BootedClient.InWorld();
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            Assert.True(Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId, 1) == 0);
            BootedClient.Do("click functions/UILockMonsterTower");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UILockMonsterTower")));
            Assert.False(BootedClient.Find("UILockMonsterTower/GetReward").GetComponent<UIButton>().isEnabled);
            for (int wave = 1; wave <= 2; wave++)
            {
                if (wave > 1)
                    BootedClient.Do("click functions/UILockMonsterTower");
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UILockMonsterTower")));
                Assert.Equal(string.Format("第{0}波", wave), BootedClient.Find("UILockMonsterTower/floor/desc").GetComponent<UILabel>().text);
                BootedClient.Do("click UILockMonsterTower/beginFight");
                Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UILockMonsterTower") && Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId, 1) == wave));
            }
            int potions = ItemManager.instance.GetItemNumInBag(potion);
            BootedClient.Do("click functions/UILockMonsterTower");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UILockMonsterTower") && BootedClient.Find("UILockMonsterTower/GetReward_1") != null));
            BootedClient.Do("click UILockMonsterTower/GetReward_1");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(LockMonsterTowerMgr.TaskGroupId2, 1) == 1 && ItemManager.instance.GetItemNumInBag(potion) == potions + 2));
            BootedClient.Do("click UILockMonsterTower/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UILockMonsterTower")));
        }

        // WuHuiGu: the panel asks for the role's score as it opens (WuiHuiGuCMD GetScore) and
        // shows the stand-in's answer with the lord's next time; leaving closes it.
        [Fact]
        public void WuHuiGuScoreIsShownAndLeft()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIWuHuiGu");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWuHuiGu") && BootedClient.Find("UIWuHuiGu/score").GetComponent<UILabel>().text.Contains("領主刷新時間")));
            Assert.StartsWith("擊敗敵人：0\n\n擊殺小兵：", BootedClient.Find("UIWuHuiGu/score").GetComponent<UILabel>().text);
            BootedClient.Do("click UIWuHuiGu/leaveBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWuHuiGu")));
        }

        // The world boss: UIWorldBoss lists the bosses of WorldBoss.txt with the stand-in's
        // states (WorldBossCmd GetBossState; the level-90 one lives, as no role here can kill it), shows
        // the one chosen, and goes to one: the window closes
        // and the auto path heads for the boss's place (stopped here again). The personal boss and a small
        // boss are entered from their tabs (a small boss above the role's level is refused); the transmit
        // window brings the role back.
        [Fact]
        public void WorldBossIsListedAndGoneTo()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIWorldBoss");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWorldBoss") && BootedClient.Find("UIWorldBoss/worldboss/left/grid/tableBtn_2/state") != null));
            Assert.Contains("已刷新", BootedClient.Find("UIWorldBoss/worldboss/left/grid/tableBtn_2/state").GetComponent<UILabel>().text);
            BootedClient.Do("click UIWorldBoss/worldboss/left/grid/tableBtn_2");
            Assert.Equal("90", BootedClient.Find("UIWorldBoss/worldboss/title/level").GetComponent<UILabel>().text);
            BootedClient.Do("click UIWorldBoss/worldboss/left/grid/tableBtn_1");
            BootedClient.Do("click UIWorldBoss/worldboss/enterWar");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWorldBoss")));
            Assert.True(AutoPath.gotoPos != null && AutoPath.gotoPos.mapId == 1101 && AutoPath.gotoPos.posX == 10 && AutoPath.gotoPos.posY == 45);
            PlayerManager.Instance.OnClickStopMainPlayerAI();

            // The personal boss's tab: its entries today, entered for its cost (SingleWorldBossCmd ApplyIn) on map 1102.
            int entries = Player.me.GetTaskValue(3193, 100);
            BootedClient.Do("click functions/UIWorldBoss");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWorldBoss")));
            BootedClient.Do("click type_2_" + eFunctionType.SingleWorldBoss);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWorldBoss/single/limit/count/num")?.GetComponent<UILabel>().text == (2 - entries) + "/2"));
            BootedClient.Do("click UIWorldBoss/single/enterWar");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1102 && !LevelManager.playerNewWorld && Player.me.GetTaskValue(3193, 100) == entries + 1));

            // The small bosses' tab: the level-90 one is refused to this role; the level-1 one is entered.
            entries = Player.me.GetTaskValue(3119, 12);
            BootedClient.Do("click functions/UIWorldBoss");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWorldBoss")));
            BootedClient.Do("click type_3_" + eFunctionType.eFT_WorldBossSmall);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWorldBoss/smallboss/bosses/grid/BossItem_1") != null));
            BootedClient.Do("click TabItem_90/toggle");
            BootedClient.Do("click UIWorldBoss/smallboss/enterWar");
            Assert.True(BootedClient.RunUntil(() => System.Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text.Contains("等級不足，無法進入"))));
            BootedClient.Do("click functions/UIWorldBoss");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWorldBoss")));
            BootedClient.Do("click type_3_" + eFunctionType.eFT_WorldBossSmall);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWorldBoss/smallboss/dayCount/num")?.GetComponent<UILabel>().text == (3 - entries) + "/3"
                && BootedClient.Find("UIWorldBoss/smallboss/title/level").GetComponent<UILabel>().text == "1"));
            BootedClient.Do("click UIWorldBoss/smallboss/enterWar");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(3119, 12) == entries + 1 && !LevelManager.playerNewWorld));
            PlayerManager.Instance.OnClickStopMainPlayerAI();
            BootedClient.BackToTheStartMap();
        }

        // XuanWuTai: entered from the activity list (activity 4's go), the stand-in starts
        // it (XuanWuTaiMgr S2CStart: the role against floor 1's guardian, UIXuanWuTai on its start
        // page); after the countdown the floors are fought and the settlement shows the floors won
        // with the award, which lands in the bag.
        [Fact]
        public void XuanWuTaiIsEnteredAndSettled()
        {
            BootedClient.InWorld();
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            int potions = ItemManager.instance.GetItemNumInBag(potion);
            BootedClient.GoToActivity(10);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIXuanWuTai") && BootedClient.Find("UIXuanWuTai/exhibit") != null));
            Assert.Equal("目前是第1層，准備開戰！", BootedClient.Find("UIXuanWuTai/tips/label").GetComponent<UILabel>().text);
            Assert.Equal(Player.me.GetPlayerName(), BootedClient.Find("UIXuanWuTai/exhibit/members/player_0/show/name").GetComponent<UILabel>().text);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIXuanWuTai/settlement") != null));
            int floors = Player.me.GetLevel();
            Assert.Contains(string.Format("達到[ac0909]{0}[-]層", floors), BootedClient.Find("UIXuanWuTai/settlement/desc").GetComponent<UILabel>().text);
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(potion) == potions + floors));
            BootedClient.Do("click UIXuanWuTai/settlement/okBtn");
            if (BootedClient.IsOpen("UIActivity"))
                BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIXuanWuTai") && !BootedClient.IsOpen("UIActivity")));
        }

        // The little demon: the server gives it (console "demon ROLE 1": push message 1,
        // UIDemonGot); when its time is out, push message 2 opens UIDemonTimeOut with its renewal
        // cost, and renewing it (LittleDemonCmd ApplyReNewTime) costs 10 金幣 and gives it again.
        [Fact]
        public void LittleDemonIsGotAndRenewed()
        {
            BootedClient.InWorld();
            Assert.True(BootedClient.Server("demon " + Player.me.GetPlayerName() + " 1"));
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIDemonGot") && BootedClient.Find("UIDemonGot/title/label") != null));
            Assert.Equal("小惡魔", BootedClient.Find("UIDemonGot/title/label").GetComponent<UILabel>().text);
            BootedClient.Do("click UIDemonGot/OKButton");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIDemonTimeOut") && BootedClient.Find("UIDemonTimeOut/cost") != null));
            Assert.EndsWith("10", BootedClient.Find("UIDemonTimeOut/cost").GetComponent<UILabel>().text);
            int coins = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            BootedClient.Do("click UIDemonTimeOut/btnOk");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIDemonGot") && Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == coins - 10));
            BootedClient.Do("click UIDemonGot/OKButton");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIDemonGot")));
        }

        // HongMeng: UIHongmengAmulet lists the stand-in's HongMeng monsters left by map and
        // line (HongMengCmd ApplyNpcList), a map with none by its next refresh time; a line's go takes
        // the role to its map (UseUnlimitedTrans); the transmit window brings it back.
        [Fact]
        public void HongMengLineIsEntered()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIHongmengAmulet");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIHongmengAmulet") && BootedClient.Find("UIHongmengAmulet/scroll/grid/item(Clone)/hongmeng_1102_1") != null));
            var rows = BootedClient.Find("UIHongmengAmulet/scroll/grid").GetComponentsInChildren<UIHongmengAmuletItem>();
            Assert.Contains(rows, r => r.placeName.text == "新手村" && r.labelUILabel.text == "下次刷新：" && r.numberUILabel.text == "08:00");
            BootedClient.Do("click UIHongmengAmulet/scroll/grid/item(Clone)/hongmeng_1102_1");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIHongmengAmulet") && LevelManager.currentMapId == 1102 && !LevelManager.playerNewWorld));
            BootedClient.BackToTheStartMap();
        }
    }
}
