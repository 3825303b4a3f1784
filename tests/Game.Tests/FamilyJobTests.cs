using System;
using System.Linq;
using FendeDex;
using UnityEngine;
using Xunit;
using static Game.Tests.FamilySteps;

namespace Game.Tests
{
    // The family job against the stand-in's families: the family window opens from the main screen's
    // button on the stand-in's list; a family name the stand-in already has is refused with its tip;
    // the role creates a family and leads it; a second role in its own process applies from its list
    // and the leader accepts it on the applications page; the member page lists both, and the second
    // role quits from it.
    public class FamilyJobTests
    {
        [Fact]
        public void FamilyIsCreatedAndASecondRoleJoins()
        {
            BootedClient.InWorld();
            using var second = new SecondPlayer("familymate");
            second.EnterWorld("familymate", "Kinsman14");
            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFamily") && Label("family/list/scroll/grid/Item_0/name") == "天下會"));

            // A taken name: the stand-in refuses it and says so on the system channel.
            Create("天下會");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text.Contains("家族名「天下會」已被使用"))));
            Assert.False(FamilyHelper.HaveFamily());

            Create("試煉堂");
            Assert.True(BootedClient.RunUntil(() => FamilyHelper.CheckSelfPosition(FamilyPosition.CAPTAIN) && Label("family/main/leader") != ""));
            Assert.Equal("試煉堂", Label("family/main/name"));
            Assert.Equal("大廳 1級", Label("family/main/buildings/b_0/des"));

            // The new family on the second role's list.
            second.Do("click functions/UIFamily");
            Assert.True(second.Shows("family/list/scroll/grid", "試煉堂"));
            string[] shown = second.Output.Split('\n');
            int row = Array.FindLastIndex(shown, l => l.Contains("試煉堂"));
            int applications = FendeDex.UIFamilyApplicationPage.dataCnt;
            second.Do("click family/list/scroll/grid/" + shown[Array.FindLastIndex(shown, row, l => l.Contains("Item_"))].Trim().Split(' ')[0]);
            second.Do("click family/list/join");
            BootedClient.RunUntil(() => FendeDex.UIFamilyApplicationPage.dataCnt > applications);
            BootedClient.Do("click family/main/pages/tabs/0");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/applications/scroll/grid/row_0/name") == "Kinsman14"));
            BootedClient.Do("click family/main/pages/applications/allacp");
            Assert.True(BootedClient.RunUntil(() => FamilyManager.Instance.SelfFamily.GetMemberIdLst().Count == 2));
            // The second role's window shows its family's pages once opened again.
            second.Do("click UIFamily/baseWindow/closeBtn");
            second.Do("wait 10");
            second.Do("click functions/UIFamily");
            Assert.True(second.Shows("family/main/members", "2/2/30"));

            // The member page lists both; the second role quits from its own member page.
            BootedClient.Do("click family/main/pages/tabs/1");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/members/scroll/grid/Item_1/name") == "Kinsman14"));
            foreach (string line in new[] { "click family/main/pages/tabs/1", "wait 30", "click family/main/pages/members/quit", "wait 20", "click okBtn" })
                second.Do(line);
            Assert.True(BootedClient.RunUntil(() => FamilyManager.Instance.SelfFamily.GetMemberIdLst().Count == 1 && Label("family/main/pages/members/scroll/grid/Item_1/name") == null));

            // The leader invites it back (the player menu's FamilyInvite calls this); asked twice, the stand-in
            // refuses; the second role's list page lists the invitation and it accepts it.
            FamilyManager.Instance.InvitePlayer("Kinsman14");
            FamilyManager.Instance.InvitePlayer("Kinsman14");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text.Contains("已經邀請過該玩家"))));
            foreach (string line in new[] { "click UIFamily/baseWindow/closeBtn", "wait 10", "click functions/UIFamily", "wait 30", "click family/list/invited" })
                second.Do(line);
            Assert.True(second.Shows("family/list/invitedList/scroll/grid/Item_0", "name  label \"試煉堂\""));
            second.Do("click family/list/invitedList/scroll/grid/Item_0/accept");
            Assert.True(BootedClient.RunUntil(() => FamilyManager.Instance.SelfFamily.GetMemberIdLst().Count == 2));

            // Raised 5 levels above the leader, the member is asked for a transmit (the player menu's 請求傳功
            // calls this); it agrees on its count-down box and the leader gains the stand-in's exp.
            FamilyMember kin = FamilyManager.Instance.SelfFamily.GetMemberIdLst().Select(FamilyManager.Instance.SelfFamily.GetMember).First(m => m.Name == "Kinsman14");
            int level = Player.me.GetLevel();
            long exp = Player.me.GetExp();
            // The systems that its level opens close the boxes open then (UISystemOpentips).
            Assert.True(BootedClient.Server("level Kinsman14 " + (level + 5)) && second.WaitFor("UISystemOpentips opened"));
            // The leader's member page shows its new level.
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/members/scroll/grid/Item_1/level") == (level + 5).ToString()));
            FamilyManager.Instance.CallRequestTrans(level + 5, kin.PlayerId);
            Assert.True(second.Shows("MsgBox", "向你傳功，是否接受？"));
            second.Do("click okBtn");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetExp() == exp + 50 * level));

            // The family's history tells what the stand-in did for it; another family is listed.
            BootedClient.Do("click family/main/showHistory");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/history/label")?.Contains("Kinsman14離開了家族") == true));
            BootedClient.Do("click family/main/history/closeHistory");
            BootedClient.Do("click family/main/otherFamilys");
            Assert.True(BootedClient.RunUntil(() => Enumerable.Range(0, 3).Any(i => Label("family/main/otherFamilyList/scroll/grid/Item_" + i + "/name") == "天下會")));
            BootedClient.Do("click family/main/otherFamilyList/close");

            // The member's summon (the stand-in's console sends it) to its map, 1101, asks through the box; its OK
            // takes the leader there from 1102.
            BootedClient.Do("click UITransmit");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITransmit/options/item_2") != null));
            BootedClient.Do("click UITransmit/options/item_2");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1102 && !LevelManager.playerNewWorld));
            if (BootedClient.IsOpen("UITransmit")) BootedClient.Do("click UITransmit/btnClose");
            Assert.True(BootedClient.Server("script " + Player.me.GetPlayerName() + " FamilyProxy.SummonMembers " + kin.PlayerId + " 1101"));
            Assert.True(BootedClient.RunUntil(() => Label("MsgBoxTips/box/title") == "家族召喚"));
            BootedClient.Do("click MsgBoxTips/box/okBtn");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1101 && !LevelManager.playerNewWorld));

            FamilyManager.Instance.DissolveFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily()));
            BootedClient.Do("click UIFamily/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFamily")));
        }

        // A family red packet: its window opens from the chat's operation panel; sent with no family it
        // is refused by the client's own check; sent by the leader it reaches both members, and each
        // opens a share of it (UIRedPacketTips, then UIRedPacketEffect shows the share).
        [Fact]
        public void FamilyRedPacketIsShared()
        {
            BootedClient.InWorld();
            if (FamilyHelper.HaveFamily())
            {
                FamilyManager.Instance.QuitFamily();
                BootedClient.RunUntil(() => !FamilyHelper.HaveFamily());
            }
            using var second = new SecondPlayer("packetmate");
            second.EnterWorld("packetmate", "Kinsman30");
            OpenSendPanel();
            BootedClient.Do("click rpType_1");
            BootedClient.Do("click rpSendBtn");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "您還沒有加入家族！")));
            BootedClient.Do("click rpSendClose");

            // The second role leads the family; this one applies from its list and is accepted.
            JoinFamilyOf(second, "紅包堂");

            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            OpenSendPanel();
            BootedClient.Do("click rpType_1");
            BootedClient.Do("click rpTotal/inc");
            BootedClient.Do("click rpSendBtn");
            Assert.Equal("家族手氣紅包", Label("redPacketTips/review/title"));
            BootedClient.Do("click rpSend");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("redPacketTips/open/rpOpen") != null));
            BootedClient.Do("click rpOpen");
            int share = 0;
            Assert.True(BootedClient.RunUntil(() => int.TryParse(Label("UIRedPacketEffect/anim/money"), out share)));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == money - 30 + share));
            // The other member's share is the rest of the 30.
            second.Do("click rpOpen");
            Assert.True(second.Shows("UIRedPacketEffect", "money  label \"" + (30 - share) + "\""));

            FamilyManager.Instance.QuitFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily() && !BootedClient.IsOpen("UIRedPacketEffect")));
        }

        // The family bounty, by a new role in its own process (a bag of its own: 5 Iron Ore): UIFamily's
        // activity tab opens it; posting with no task finished is refused by the client; a task's items
        // handed in finish it, and posting (confirmed, one task of two finished) closes the bounty.
        [Fact]
        public void FamilyBountyTaskIsHandedInAndPosted()
        {
            BootedClient.InWorld();
            using var second = new SecondPlayer("bountymate");
            second.EnterWorld("bountymate", "Bounty30");
            foreach (string line in new[] { "click functions/UIFamily", "wait 30", "click family/list/create", "type createPanel/name 懸賞閣", "click createBtn" })
                second.Do(line);
            Assert.True(second.Shows("family/main/name", "懸賞閣"));
            second.Do("click type_1_FamilyActivity");
            second.Do("wait 20");
            second.Do("click activity/scroll/grid/Item_0/go");
            Assert.True(second.Shows("UIFamilyBounty/tasks/table/1", "收集礦石"));
            second.Do("click postBtn");
            Assert.True(second.Shows("ScreenTips", "你還未完成任何任務，無法上報"));

            second.Do("click UIFamilyBounty/tasks/table/1/pay");
            Assert.True(second.Shows("UIFamilyBounty/tasks/table/1/process", "3/3"));
            Assert.True(second.Shows("UIFamilyBounty/rewards/money0/count", "\"50\""));
            foreach (string line in new[] { "click postBtn", "wait 20", "click okBtn" })
                second.Do(line);
            // Once posted, every task shows as finished.
            Assert.True(second.Shows("UIFamilyBounty/tasks/table/2", "finish  label"));
        }

        static void OpenSendPanel()
        {
            if (BootedClient.Find("OperateBtn_RedPacket") == null)
                BootedClient.Do("click otherBtn");
            BootedClient.Do("click OperateBtn_RedPacket");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRedPacket")));
            BootedClient.Do("click normalBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("redPacketTips/send/rpSendBtn") != null));
        }
    }
}
