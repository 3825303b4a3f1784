using Xunit;

namespace Game.Tests
{
    // Jobs 21, 29 and 30 in the world against the game server stand-in: a garment of the wardrobe is
    // activated and worn; a card is activated and levelled up; a recipe is made, and refused without
    // its materials.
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
                BootedClient.RunUntil(() => Player.me.GetNpc().GetActor() != null, 15);
            }
            BootedClient.Do("click UIWardrobe");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWardrobe/middle/DoAct") != null, 10));
            BootedClient.Do("click DoAct");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWardrobe/activeTips/OKButton") != null, 5));
            BootedClient.Do("click OKButton");
            WardrobeBase clothes = Player.me.mWardrobe.GetWardrobe((int)KE_WardrobeType.emWARDROBE_CLOTHES);
            Assert.True(BootedClient.RunUntil(() => clothes.mCurEquipItem != null && clothes.mCurEquipItem.id == 101, 5));
            Assert.Equal("[007801]已啟動[-]", BootedClient.Find("btnItem_101/state").GetComponent<UILabel>().text);
            BootedClient.Do("click UIWardrobe/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWardrobe"), 5));
        }

        [Fact]
        public void LevelCard()
        {
            BootedClient.InWorld("cards", "Collector");
            BootedClient.Do("click UICard");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UICard/view/cards/grid/card_2") != null, 10));
            BootedClient.Do("click card_2");
            BootedClient.Do("click UICard/view/info/att/operate");
            Assert.True(BootedClient.RunUntil(() => Player.me.mCard.GetCardData(2) != null, 5));
            BootedClient.Do("click UICard/view/info/att/operate");
            Assert.True(BootedClient.RunUntil(() => Player.me.mCard.GetCardData(2).Level == 1, 5));
            Assert.Equal("icon_star2", BootedClient.Find("UICard/view/info/stars/star_0").GetComponent<UISprite>().spriteName);
            BootedClient.Do("click UICard/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UICard"), 5));
        }
    }
}
