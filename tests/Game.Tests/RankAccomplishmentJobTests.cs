using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The fight-power rank and the accomplishment window against the stand-in:
    // UIRank's 戰力 menu lists the roles by the stand-in's fight power; the server opens
    // UIAccomplishment by its text protocol, whose player panel leads to the achievements.
    public class RankAccomplishmentJobTests
    {
        // The rows come highest fight power first; the role's own row is among them, its place is
        // "my rank" and its power is the one the stand-in sent at the entry (100 a level at least).
        [Fact]
        public void FightPowerRankListsTheRolesInOrder()
        {
            BootedClient.InWorld("ranker", "Ranker");
            BootedClient.Do("click functions/UIRank");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRank") && BootedClient.Find("03戰力") != null));
            BootedClient.Do("click 03戰力");
            BootedClient.RunUntil(() => BootedClient.Find("01戰力榜") != null);
            BootedClient.Do("click 01戰力榜");
            // The list is the stand-in's answer, in once the role's own row shows a power (a level's list has levels).
            List<UIRankListItem> rows = null;
            Predicate<UIRankListItem> mine = r => r.fields[1].contentItem.mDes.text == Player.me.GetPlayerName();
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIRank/myRank/title").GetComponent<UILabel>().text == "我的戰力"
                && (rows = BootedClient.Find("UIRank/list/grid").GetComponentsInChildren<UIRankListItem>().Where(r => r.gameObject.activeSelf).OrderBy(r => r.gameObject.name).ToList())
                    .Exists(r => mine(r) && int.TryParse(r.fields[3].contentItem.mDes.text, out int power) && power >= 100 * Player.me.GetLevel())));
            var powers = rows.Select(r => int.Parse(r.fields[3].contentItem.mDes.text)).ToList();
            Assert.Equal(powers.OrderByDescending(p => p), powers);
            Assert.Equal((rows.FindIndex(mine) + 1).ToString(), BootedClient.Find("UIRank/myRank/rank").GetComponent<UILabel>().text);
            Assert.True(Player.me.curBattlePoint >= 100);
            Assert.Equal("戰力", BootedClient.Find("UIRank/title").GetComponentsInChildren<UILabel>()[3].text);
            BootedClient.Do("click UIRank/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRank")));
        }

        // The server's text protocol gives the window its UIAccomplishmentData: the player panel
        // counts the finished achievements, with a mark while one can be claimed, and its button
        // opens UIAchieve (where RankAchieveTowerJobTests claims).
        // Opened with no data, the window closes at once.
        [Fact]
        public void AccomplishmentLeadsToTheAchievements()
        {
            BootedClient.InWorld("ranker", "Ranker");
            string me = Player.me.GetNpc().name;
            Assert.True(BootedClient.Server("script " + me + " UIManager.Instance.OpenUITextProto UIAccomplishment title"));
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIAccomplishment") && BootedClient.Find("UIAccomplishment/info") != null && BootedClient.Find("UIAccomplishment/info").activeInHierarchy));
            string finished = Player.me.GetLevel() >= 10 ? "2/2" : "1/2";
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIAccomplishment/info/mAccomplishmentLabelItem/mAccomplishmentLabel").GetComponent<UILabel>().text == finished));
            BootedClient.Do("click UIAccomplishment/info/btnAchieve");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIAchieve") && BootedClient.Find("UIAchieve/achieves/grid/achieve_0") != null));
            Assert.Equal(AchieveManager.Instance.GetAchievementByState(AchiveState.e_CanGet).Count > 0, BootedClient.Find("UIAccomplishment/info/mAccomplishmentLabelItem").GetComponent<UIMainGeneralItem>().mExtObj.activeSelf);
            BootedClient.Do("click UIAchieve/closeBtn");
            BootedClient.Do("click UIAccomplishment/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIAchieve") && !BootedClient.IsOpen("UIAccomplishment")));
            Assert.True(BootedClient.Server("script " + me + " UIManager.Instance.OpenUI UIAccomplishment"));
            BootedClient.RunUntil(() => false, 1);
            Assert.False(BootedClient.IsOpen("UIAccomplishment"));
        }
    }
}
