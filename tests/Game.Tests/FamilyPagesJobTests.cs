using System;
using System.Linq;
using FendeDex;
using UnityEngine;
using Xunit;
using static Game.Tests.FamilySteps;

namespace Game.Tests
{
    // The family's pages against the stand-in: the member page's appointments between two roles, and the
    // buildings' pages of the role's own family (the bank's donations, the buildings' upgrades, the family
    // shop and the military house). Each test makes its family and dissolves it at the end.
    public class FamilyPagesJobTests
    {
        // The leader makes the second role a vice captain from the member page, and both see it; the vice
        // captain may not upgrade a building (the client's right check); the leader dismisses him again.
        [Fact]
        public void LeaderAppointsAViceCaptain()
        {
            LeaveFamily();
            using var second = new SecondPlayer("pagesmate");
            second.EnterWorld("pagesmate", "Deputy30");
            LeadFamilyJoinedBy(second, "任命堂", "Deputy30");
            BootedClient.Do("click family/main/pages/tabs/1");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/members/scroll/grid/Item_1/name") == "Deputy30"));

            BootedClient.Do("click family/main/pages/members/scroll/grid/Item_1");
            BootedClient.Do("click family/main/pages/members/set");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/members/scroll/grid/Item_1/position") == "副族長"));
            foreach (string line in new[] { "click UIFamily/baseWindow/closeBtn", "wait 10", "click functions/UIFamily", "wait 30", "click family/main/pages/tabs/1", "wait 30" })
                second.Do(line);
            Assert.True(second.Shows("family/main/pages/members/scroll/grid/Item_1", "position  label \"副族長\""));
            foreach (string line in new[] { "click family/main/buildings/building_1", "wait 20", "click family/main/upgrade/tabs/1", "click family/main/upgrade/upgradeBtn" })
                second.Do(line);
            Assert.True(second.Shows("ScreenTips", "沒有此權限"));

            BootedClient.Do("click family/main/pages/members/fire");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/members/scroll/grid/Item_1/position") == "成員"));

            // The family mail to every member: refused with no text, then in the member's mail box.
            BootedClient.Do("click family/main/pages/members/email");
            BootedClient.Do("click family/main/pages/members/mail/scroll/grid/Item_0");
            BootedClient.Do("click family/main/pages/members/mail/send");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == "請輸入喇叭內容")));
            BootedClient.Do("type family/main/pages/members/mail/input 明晚八點集合");
            BootedClient.Do("click family/main/pages/members/mail/send");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("family/main/pages/members/mail") == null));
            foreach (string line in new[] { "click UIFamily/baseWindow/closeBtn", "wait 10", "click UIRelations", "wait 30", "click type_1_Relation_Mail" })
                second.Do(line);
            Assert.True(second.Shows("UI/UIRelations/mail/box", "明晚八點集合"));
            LeaveFamily();
        }

        // The role's own family: the bank's first donation is free and fills the family's money, the next
        // asks for 綁元 the role has not (the client offers the exchange); the money builds the shop and the
        // bank, which the stand-in keeps at the hall's level; the bank's bonus is set and taken; the shop
        // sells its ware; the military house trains a skill with the family money the donation gave.
        [Fact]
        public void FamilyBuildingsPagesRun()
        {
            LeaveFamily();
            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFamily") && Label("family/list/scroll/grid/Item_0/name") != null));
            Create("建業堂");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/name") == "建業堂"));

            BootedClient.Do("click family/main/buildings/building_2");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/bank/root/left") == "3/3" && Label("family/main/bank/root/cost") == "0"));
            BootedClient.Do("click family/main/bank/root/donateBtn");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/money") == "200" && Label("family/main/bank/root/left") == "2/3"));
            BootedClient.Do("click family/main/bank/root/donateBtn");
            Assert.True(BootedClient.RunUntil(() => Label("exchangeTip/box/need") == "20"));
            BootedClient.Do("click exchangeTip/box/close");
            BootedClient.Do("click family/main/bank/closeBtn");

            // The shop and the bank are built; the bank may not pass the hall's level.
            BootedClient.Do("click family/main/buildings/building_1");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/upgrade/name") == "大廳"));
            BootedClient.Do("click family/main/upgrade/tabs/2");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/upgrade/notMax/money") == "200/50"));
            BootedClient.Do("click family/main/upgrade/upgradeBtn");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/buildings/b_2/des") == "商店 1級"));
            BootedClient.Do("click family/main/upgrade/tabs/1");
            BootedClient.Do("click family/main/upgrade/upgradeBtn");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/buildings/b_1/des") == "錢莊 1級"));
            BootedClient.Do("click family/main/upgrade/upgradeBtn");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text.Contains("建築等級不能超過大廳等級"))));
            BootedClient.Do("click family/main/upgrade/closeBtn");

            // The leader sets the bank's bonus (10 %, to a weekly contribution of 10) and takes his share in 金幣.
            int gold = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            BootedClient.Do("click family/main/buildings/building_2");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/bank/bonus/default/max") == "10%"));
            foreach (string button in new[] { "btnEdit", "handle/btnSetBonus", "bonusPage/scroll/grid/Item_2", "handle/btnSetCondition", "conditionPage/scroll/grid/Item_1", "handle/btnSave" })
                BootedClient.Do("click family/main/bank/bonus/" + button);
            Assert.True(BootedClient.RunUntil(() => Label("family/main/bank/bonus/default/cur/share") == "10"));
            BootedClient.Do("click family/main/bank/bonus/default/btnGet");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI) == gold + 10 && Label("family/main/money") == "90"));
            BootedClient.Do("click family/main/bank/closeBtn");

            int silver = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI);
            BootedClient.Do("click family/main/buildings/building_3");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/shop/info/condition") == "家族商店1級可購買"));
            BootedClient.Do("click family/main/shop/buy/buyBtn");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI) == silver - 10));

            BootedClient.Do("click family/main/buildings/building_5");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/military/root/name") == "強身訣" && Label("family/main/military/root/notMax/familyOwn") == "10"));
            BootedClient.Do("click family/main/military/root/upgrade_1");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/military/root/exp/label") == "10/20"));
            BootedClient.Do("click family/main/military/root/upgrade_1");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/military/root/level") == "1"));
            LeaveFamily();
        }
    }
}
