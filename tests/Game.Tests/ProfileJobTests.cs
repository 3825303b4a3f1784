using System.Linq;
using System.Text.RegularExpressions;
using Networking;
using Xunit;

namespace Game.Tests
{
    // The profile against the stand-in, with a second player in the world: another role's profile in
    // UIProfile (PlayerProfile 12 → 232, read past its size and sub-protocol as it is sent, with the
    // items the role wears; its companion page from PetCmd ViewOther → PetsProxy.s2cGetOtherAllInfo)
    // and a rename (ChangeNameInput → 190), which takes the token bought in the mall.
    public class ProfileJobTests : IClassFixture<ProfileJobTests.Other>
    {
        public sealed class Other : OtherRole
        {
            public const string Role = "Odile37";

            public Other() : base("profile", "profile37", Role) { }
        }

        readonly Other mOther;

        public ProfileJobTests(Other other) { mOther = other; }

        static bool Tip(string text)
        {
            return BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        // The second role wears its Iron Sword; its profile opens from the player menu: the recommend
        // list's portrait opens the menu (GP_QUERY_INTERACTION_INFO 90 → 249), its Profile button
        // UIProfile, which shows the profile as it arrives whole (its name and level, not on this
        // server's flag misread, the sword in its slot, its tip on a tap) and, on the companion tab, the
        // role's pet in battle; a name no role has gets the code's NO_DATA tip.
        [Fact]
        public void AnotherRolesProfile()
        {
            BootedClient.InWorld();
            SecondPlayer other = mOther.Player;
            foreach (string line in new[] { "click UIMyRole", "wait 30", "show bagCells" })
                other.Do(line);
            Assert.True(other.WaitFor("Iron Sword"));
            string sword = Regex.Match(other.Output, @"bag_(\d+)  \[button\]\n(?:.*\n){2}.*Iron Sword").Groups[1].Value;
            foreach (string line in new[] { "click bag_" + sword, "wait 10", "click equipBtn", "wait 20", "click UIMyRole/closeBtn" })
                other.Do(line);
            Assert.True(other.WaitFor("> click UIMyRole/closeBtn"));
            BootedClient.Do("click functions/UIRelations");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnApplyList") != null));
            BootedClient.Do("click btnApplyList");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/inputName") != null));
            BootedClient.Do("type inputName " + Other.Role);
            BootedClient.Do("click btnSearch");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/list/grid/item0/name")?.GetComponent<UILabel>().text == Other.Role));
            BootedClient.Do("click item0/portrait");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("Interact/btns/btn_Profile") != null));
            Assert.Equal(Other.Role, BootedClient.Find("Interact/target/name").GetComponent<UILabel>().text);
            BootedClient.Do("click btn_Profile");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIProfile/intro/name")?.GetComponent<UILabel>().text == Other.Role + "  1級"));
            Assert.False(Tip("該玩家不線上"));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIProfile/intro/equips/equipment_" + sword) != null));
            BootedClient.Do("click equipment_" + sword);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITips/selectEquipTips/icon/name")?.GetComponent<UILabel>().text.Contains("Iron Sword") == true));
            BootedClient.Do("click UITips/itemInfoTips");
            BootedClient.Do("click type_1_Pet");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIProfile/pet/middle/name")?.GetComponent<UILabel>().text.Contains("白狐") == true));
            Assert.NotNull(BootedClient.Find("UIProfile/pet/left/petItem_1"));
            BootedClient.Do("click UIProfile/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIProfile")));
            BootedClient.Do("click btnCloseFriendsRecommend");
            BootedClient.Do("click UIRelations/closeBtn");
            ProtocolFuns.PlayerProfile("Nobody37");
            Assert.True(BootedClient.RunUntil(() => Tip(StringsMgr.GetString("PlayerProfile_NotOnLine"))));
        }

        // UIMyRole opens on its info tab; its rename button opens UIRename: with no token (銀錢) the
        // stand-in refuses; with two bought in the mall, a name another role has is refused with the
        // code's tip, a free one renames the role (a token each) and the tab and the main screen's head show it.
        [Fact]
        public void Rename()
        {
            BootedClient.InWorld();
            string before = Player.me.GetNpc().name;
            ItemIndex token = ItemIndex.CreateNew(18, 207, 1, 1);
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/changeName") != null));
            BootedClient.Do("click changeName");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRename")));
            Assert.Equal("[ff0000]0[-][000000]/1[-]", BootedClient.Find("UIRename/count").GetComponent<UILabel>().text);
            BootedClient.Do("type UIRename/nameInput " + before + "R");
            BootedClient.Do("click UIRename/okBtn");
            Assert.True(BootedClient.RunUntil(() => Tip("銀錢不足")));
            BootedClient.Do("click UIMyRole/closeBtn");
            BootedClient.Do("click functions/UIIBShop");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIIBShop/wares/grid/page0/ware_0/price") != null));
            BootedClient.Do("click pages/2");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIIBShop/wares/grid/page0/ware_2") != null));
            BootedClient.Do("click ware_2");
            BootedClient.Do("click buy/count/plus");
            BootedClient.Do("click buyBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(token) == 2));
            BootedClient.Do("click UIIBShop/closeBtn");
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/mNameLabelItem/mNameLabel")?.GetComponent<UILabel>().text == before));
            foreach (string name in new[] { Other.Role, before + "R", before })
            {
                BootedClient.Do("click changeName");
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRename")));
                BootedClient.Do("type UIRename/nameInput " + name);
                BootedClient.Do("click UIRename/okBtn");
                if (name == Other.Role)
                    Assert.True(BootedClient.RunUntil(() => Tip(StringsMgr.GetString("G_STR_PLAYERNAME_EXIST"))));
                else
                    Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/mNameLabelItem/mNameLabel").GetComponent<UILabel>().text == name));
                Assert.Equal(name == Other.Role ? before : name, Player.me.GetNpc().name);
                Assert.Equal(Player.me.GetNpc().name, BootedClient.Find("head/name").GetComponent<UILabel>().text);
            }
            BootedClient.Do("click UIMyRole/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole")));
        }

        // The info tab's buttons: the energy tip (EngergyTip table) opens and closes; the HUD-title
        // button leaves UIMyRole for UIHUDTitle (the title worn), whose close goes back to UIMyRole;
        // the ability-title button opens UIABTitle.
        [Fact]
        public void RoleInfoButtons()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/energyBtn") != null));
            BootedClient.Do("click energyBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/info/mEnergyTip/title")?.GetComponent<UILabel>().text == "體力"));
            BootedClient.Do("click mEnergyTip/bg");
            Assert.Null(BootedClient.Find("UIMyRole/info/mEnergyTip"));
            BootedClient.Do("click btnHudTitle");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIHUDTitle") && !BootedClient.IsOpen("UIMyRole") && BootedClient.Find("UIHUDTitle/current/name") != null));
            Assert.Equal(Player.me.mTitle.GetCurTitleData().sTitleLevelAttr.szTitleName, BootedClient.Find("UIHUDTitle/current/name").GetComponent<UILabel>().text);
            BootedClient.Do("click UIHUDTitle/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIHUDTitle") && BootedClient.Find("UIMyRole/info/btnAbTitle") != null));
            BootedClient.Do("click btnAbTitle");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIABTitle")));
            BootedClient.Do("click UIABTitle/closeBtn");
            BootedClient.Do("click UIMyRole/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole") && !BootedClient.IsOpen("UIABTitle")));
        }

        // UIMyRole's refine tab: the quench stones raise the quench level, which unlocks the slot's
        // skill; craft hearts unlock and raise it, and with too few the code's tip shows and nothing
        // is sent.
        [Fact]
        public void RoleRefine()
        {
            BootedClient.InWorld("refiner", "Refiner");
            NpcSkill skills = Player.me.GetNpc().skillList;
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("type_3_TYPE_97") != null));
            BootedClient.Do("click type_3_TYPE_97");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/refine/quench/quenchUpgradeBtn") != null));
            // The two upgrade buttons share a half-second cooldown (real time): each click waits it out.
            float sent = 0;
            System.Action<string> upgrade = button =>
            {
                Assert.True(BootedClient.RunUntil(() => UnityEngine.Time.realtimeSinceStartup - sent > 0.6f));
                sent = UnityEngine.Time.realtimeSinceStartup;
                BootedClient.Do("click " + button);
            };
            upgrade("quenchUpgradeBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/refine/left/quenchLvl").GetComponent<UILabel>().text == "淬體 1級"));
            Assert.Equal("20", BootedClient.Find("UIMyRole/refine/left/quenchMoney/num").GetComponent<UILabel>().text);
            BootedClient.Do("click skillItem_0");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIMyRole/refine/skill/skillUpgradeBtn") != null));
            for (int level = 1; level <= 2; level++)
            {
                upgrade("skillUpgradeBtn");
                Assert.True(BootedClient.RunUntil(() => skills.GetSkillLevel(691) == level));
            }
            Assert.Equal(5, Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JiangXin));
            upgrade("skillUpgradeBtn");
            Assert.True(BootedClient.RunUntil(() => Tip("匠心不足")));
            Assert.Equal(2, skills.GetSkillLevel(691));
            BootedClient.Do("click UIMyRole/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMyRole")));
        }
    }
}
