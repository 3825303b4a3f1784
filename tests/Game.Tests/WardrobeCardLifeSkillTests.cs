using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The wardrobe, cards and life skills in the world against the game server stand-in: a garment of the wardrobe is
    // activated and worn; the card window opens without an exception, and a card is activated and
    // levelled up; a recipe is made, and refused without its materials.
    public class WardrobeCardLifeSkillTests
    {
        [Fact]
        public void WearGarment()
        {
            BootedClient.InWorld("wardrobe", "Tailor");
            // The wardrobe dresses a copy of the role's model; a player that an earlier test set up
            // without one enters the world again with the role.
            if (Player.me.GetNpc().GetActor() == null)
            {
                BootedClient.EnterAgain();
                BootedClient.RunUntil(() => Player.me.GetNpc().GetActor() != null);
            }
            BootedClient.Do("click UIWardrobe");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWardrobe/middle/DoAct") != null));
            BootedClient.Do("click DoAct");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWardrobe/activeTips/OKButton") != null));
            BootedClient.Do("click OKButton");
            WardrobeBase clothes = Player.me.mWardrobe.GetWardrobe((int)KE_WardrobeType.emWARDROBE_CLOTHES);
            Assert.True(BootedClient.RunUntil(() => clothes.mCurEquipItem != null && clothes.mCurEquipItem.id == 101));
            Assert.Equal("[007801]已啟動[-]", BootedClient.Find("btnItem_101/state").GetComponent<UILabel>().text);
            BootedClient.Do("click UIWardrobe/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWardrobe")));
        }

        // The priceless tab has no pieces (only a tip): the garments stay listed, and a click on one selects it.
        [Fact]
        public void EmptyPricelessTabKeepsTheListClickable()
        {
            BootedClient.InWorld("wardrobe", "Tailor");
            BootedClient.Do("click UIWardrobe");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWardrobe/itemPage/scroll/grid/btnItem_102") != null));
            // The window's tabs settle in its first frames.
            BootedClient.RunUntil(() => false, 1);
            BootedClient.Do("click UIWardrobe/itemPage/tab_2");
            Assert.True(BootedClient.Find("UIWardrobe/itemPage/tab_2").GetComponent<UIToggle>().value);
            var exceptions = new System.Collections.Generic.List<string>();
            UnityEngine.Application.LogCallback log = (text, stack, type) => { if (type == UnityEngine.LogType.Exception) exceptions.Add(text); };
            UnityEngine.Application.logMessageReceived += log;
            BootedClient.Do("click UIWardrobe/itemPage/scroll/grid/btnItem_102");
            UnityEngine.Application.logMessageReceived -= log;
            Assert.Empty(exceptions);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWardrobe/itemPage/scroll/grid/btnItem_102/select") != null));
            BootedClient.Do("click UIWardrobe/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWardrobe")));
        }

        // A mount's tips (as a chat link opens them) borrow no mesh camera: closing them leaves it as it was.
        [Fact]
        public void MountTipLeavesTheMeshCamera()
        {
            BootedClient.InWorld("wardrobe", "Tailor");
            UnityEngine.Camera cam = UIManager.Instance.meshcamera;
            float field = cam.fieldOfView;
            WardrobeSetting.KWardrobeData horse = WardrobeSetting.GetData(KE_WardrobeType.emWARDROBE_HORSE, 201);
            UIManager.Instance.OpenUI("UIWardrobeTip", new UIWardrobeTipData(horse, KE_WardrobeType.emWARDROBE_HORSE));
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWardrobeTip")));
            BootedClient.Do("click UIWardrobeTip/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWardrobeTip")));
            Assert.Equal(field, cam.fieldOfView);
        }

        [Fact]
        public void LevelCard()
        {
            BootedClient.InWorld("cards", "Collector");
            // The card panel wakes before its window is registered: its effect loads without an owner.
            var exceptions = new System.Collections.Generic.List<string>();
            UnityEngine.Application.LogCallback log = (text, stack, type) => { if (type == UnityEngine.LogType.Exception) exceptions.Add(text); };
            UnityEngine.Application.logMessageReceived += log;
            BootedClient.Do("click UICard");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UICard/view/cards/grid/card_2") != null));
            UnityEngine.Application.logMessageReceived -= log;
            Assert.Empty(exceptions);
            BootedClient.Do("click card_2");
            BootedClient.Do("click UICard/view/info/att/operate");
            Assert.True(BootedClient.RunUntil(() => Player.me.mCard.GetCardData(2) != null));
            BootedClient.Do("click UICard/view/info/att/operate");
            Assert.True(BootedClient.RunUntil(() => Player.me.mCard.GetCardData(2).Level == 1));
            Assert.Equal("icon_star2", BootedClient.Find("UICard/view/info/stars/star_0").GetComponent<UISprite>().spriteName);
            BootedClient.Do("click UICard/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UICard")));
        }
    

        // The alchemy recipe (the Formal tab's first) takes 2 Small Potions and 10 make points and
        // gives a Great Potion; a batch makes it as often as both allow. Then the client refuses it,
        // with the search tip of the missing material or its tip that the make points are short,
        // and sends nothing.
        [Fact]
        public void MakeRecipe()
        {
            BootedClient.InWorld("alchemy", "Brewer");
            BootedClient.HavePotions(2);
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1), great = ItemIndex.CreateNew(17, 1, 2, 1);
            BootedClient.Do("click UILifeSkill");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UILifeSkill/info/makeProduceBtn") != null));
            int potions = ItemManager.instance.GetItemNumInBag(potion), greats = ItemManager.instance.GetItemNumInBag(great);
            int points = Player.me.GetCurMakePoint();
            Assert.True(potions >= 2 && points >= 10);
            BootedClient.Do("click UILifeSkill/info/makeProduceBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(great) == greats + 1));
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(potion) == potions - 2 && Player.me.GetCurMakePoint() == points - 10));
            Assert.Equal(string.Format("[00dd00]{0}[-]/10", points - 10), BootedClient.Find("UILifeSkill/info/energy").GetComponent<UILabel>().text);

            int times = System.Math.Min((potions - 2) / 2, (points - 10) / 10);
            BootedClient.Frames(20);
            if (times > 0)
            {
                BootedClient.Do("click UILifeSkill/info/batchMakeProduceBtn");
                Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(great) == greats + 1 + times));
                BootedClient.Frames(20);
            }
            bool pointsShort = points - 10 - 10 * times < 10 && (potions - 2 - 2 * times) >= 2;
            BootedClient.Do("click UILifeSkill/info/makeProduceBtn");
            string tip = pointsShort ? "精力不足" : "[9b5c25]Small Potion[-]不足，前往相應介面獲得";
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == tip)));
            BootedClient.Frames(30);
            Assert.Equal(greats + 1 + times, ItemManager.instance.GetItemNumInBag(great));
            BootedClient.Do("click UITips/itemInfoTips");
            BootedClient.Do("click UILifeSkill/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UILifeSkill")));
        }

        // The window's add-energy button drinks the draughts of the Energy table one by one: each
        // gives make points back and is counted (task 2 of group 2024); with none left it shows the
        // draught's search tip. Outside the window that tip offers alchemy, which opens the window
        // on the draught's recipe, and making it brews one out of a Great Potion.
        [Fact]
        public void DrinkDraughtAndBrewOne()
        {
            BootedClient.InWorld("alchemy", "Brewer");
            ItemIndex draught = ItemIndex.CreateNew(17, 3, 1, 1), great = ItemIndex.CreateNew(17, 1, 2, 1);
            BootedClient.Do("click UILifeSkill");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UILifeSkill/info/sueBtnSprite") != null));
            int draughts = ItemManager.instance.GetItemNumInBag(draught);
            Assert.True(draughts > 0);
            for (; draughts > 0; draughts--)
            {
                int points = Player.me.GetCurMakePoint(), drunk = Player.me.GetTaskValue(2024, 2);
                BootedClient.Do("click UILifeSkill/info/sueBtnSprite");
                Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(draught) == draughts - 1));
                Assert.True(BootedClient.RunUntil(() => Player.me.GetCurMakePoint() == System.Math.Min(100, points + 20) && Player.me.GetTaskValue(2024, 2) == drunk + 1));
            }
            BootedClient.Do("click UILifeSkill/info/sueBtnSprite");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == "[9b5c25]Vigour Draught[-]不足，前往相應介面獲得")));
            Assert.Null(BootedClient.Find("TrackRecipe,4"));
            BootedClient.Do("click UITips/itemInfoTips");
            BootedClient.Do("click UILifeSkill/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UILifeSkill")));

            UIManager.Instance.ShowSearchItemTip(draught);
            BootedClient.RunUntil(() => BootedClient.Find("TrackRecipe,4") != null);
            BootedClient.Do("click TrackRecipe,4");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UILifeSkill") && BootedClient.Find("UILifeSkill/info/makeProduceBtn") != null));
            Assert.Equal(402, (UIManager.Instance.GetUIByName("UILifeSkill") as UILifeSkill).LifeSkillInfo.DisplayRecipeId);
            int greats = ItemManager.instance.GetItemNumInBag(great);
            BootedClient.Do("click UILifeSkill/info/makeProduceBtn");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(draught) == 1 && ItemManager.instance.GetItemNumInBag(great) == greats - 1));
            BootedClient.Do("click UILifeSkill/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UILifeSkill")));
        }
    }
}
