using System;
using System.Linq;
using FendeDex;
using UnityEngine;
using Xunit;
using static Game.Tests.FamilySteps;

namespace Game.Tests
{
    // Asking the family for help with a bounty task: a second role in its own process (raised to the
    // family channel's speaking level by the stand-in's console) leads a family that this role joins, and
    // asks help with its potion task in UIFamilyBounty; the family channel shows the request with its
    // link on this role's chat, which opens UIFamilyBountySeekHelp on the task; helping hands in this
    // role's potions and finishes the other's task. Then the red packet window lists the family packet
    // the other role sends, opens it from its row and shows its record.
    public class FamilyBountyHelpJobTests
    {
        [Fact]
        public void FamilyMemberHelpsWithABountyTaskAndRedPacketsAreListed()
        {
            BootedClient.InWorld();
            if (FamilyHelper.HaveFamily())
            {
                FamilyManager.Instance.QuitFamily();
                BootedClient.RunUntil(() => !FamilyHelper.HaveFamily());
            }
            BootedClient.HavePotions(2);
            using var second = new SecondPlayer("helpmate");
            second.EnterWorld("helpmate", "Seeker30");
            second.AtSpeakingLevel("Seeker30");
            JoinFamilyOf(second, "互助堂");

            // The second role asks help with its potion task (2 Small Potions).
            foreach (string line in new[] { "click type_1_FamilyActivity", "wait 20", "click activity/scroll/grid/Item_0/go" })
                second.Do(line);
            Assert.True(second.Shows("UIFamilyBounty/tasks/table/2", "收集藥水"));
            second.Do("click UIFamilyBounty/tasks/table/2/seek");
            // Its own request's link is refused to it (the tap lands on the line: the player's "click ... at ...").
            foreach (string line in new[] { "wait 20", "click channelBtn_3", "wait 10", "click dragObject at offset/item/offset/content" })
                second.Do(line);
            Assert.True(second.Shows("ScreenTips", "無法幫助自己"));
            BootedClient.Do("click channelBtn_3");
            UILabel request = null;
            Assert.True(BootedClient.RunUntil(() => (request = BootedClient.Find("chat/moveArea/chatPanel/offset").GetComponentsInChildren<UILabel>().FirstOrDefault(l => l.text.Contains("OnFamilySeekHelp"))) != null), second.Output);
            Assert.Contains("Seeker30在家族懸賞中求助：", request.text);
            UICamera.lastWorldPosition = request.transform.position;
            BootedClient.Do("click dragObject");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFamilyBountySeekHelp") && Label("UIFamilyBountySeekHelp/member") == "Seeker30"));
            Assert.True(BootedClient.RunUntil(() => Label("UIFamilyBountySeekHelp/tasks/table/0/name") == "收集藥水"));
            Assert.Equal("3", Label("UIFamilyBountySeekHelp/payCount"));

            // Helping takes this role's 2 potions and finishes the other's task; the task leaves the list.
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            int potions = ItemManager.instance.GetItemNumInBag(potion);
            BootedClient.Do("click UIFamilyBountySeekHelp/tasks/table/0/help");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(potion) == potions - 2 && Label("UIFamilyBountySeekHelp/payCount") == "2"));
            Assert.Null(BootedClient.Find("UIFamilyBountySeekHelp/tasks/table/0"));
            Assert.True(second.Shows("UIFamilyBounty/tasks/table/2/process", "2/2"));

            BootedClient.Do("click UIFamilyBountySeekHelp/CloseBtn");

            // The red packet window's lists: the family packet the other role sends shows on the family tab
            // (not on the world's), is opened from its row, and then shows its record.
            foreach (string line in new[] { "click UIFamilyBounty/closeBtn", "click otherBtn", "click OperateBtn_RedPacket", "wait 20", "click normalBtn", "wait 10",
                                             "click rpType_1", "type rpContent 同舟共濟", "click rpSendBtn", "click rpSend" })
                second.Do(line);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("redPacketTips/open/rpOpen") != null));
            BootedClient.Do("click otherBtn");
            BootedClient.Do("click OperateBtn_RedPacket");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRedPacket")));
            BootedClient.Do("click UIRedPacket/tab_0");
            Assert.True(BootedClient.RunUntil(() => Label("UIRedPacket/list/grid/packet_0/name") == null));
            BootedClient.Do("click UIRedPacket/tab_1");
            Assert.True(BootedClient.RunUntil(() => Label("UIRedPacket/list/grid/packet_0/name") == "Seeker30"));
            Assert.Contains("同舟共濟", Label("UIRedPacket/list/grid/packet_0/content"));
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            BootedClient.Do("click UIRedPacket/list/grid/packet_0");
            Assert.True(BootedClient.RunUntil(() => Label("UIRedPacket/list/grid/packet_0/state") == "點擊查看"));
            int share = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) - money;
            Assert.True(share > 0);
            BootedClient.Do("click UIRedPacket/list/grid/packet_0");
            Assert.Equal("家族紅包", Label("UIRedPacket/info/type"));
            Assert.Contains("已領 [ac0909]1/2[-] 個", Label("UIRedPacket/info/got"));
            Assert.StartsWith(share.ToString(), Label("UIRedPacket/info/money"));
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRedPacket")));
            // The same packet, waiting in the main screen's tips, is refused once opened.
            BootedClient.Do("click rpOpen");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "你已經領過這個紅包了")));
            Assert.Equal(money + share, Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI));
            FamilyManager.Instance.QuitFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily() && !BootedClient.IsOpen("UIFamilyBountySeekHelp") && !BootedClient.IsOpen("UIRedPacketEffect")));
        }
    }
}
