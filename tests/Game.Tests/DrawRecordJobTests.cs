/*
 * Drives the client through the treasure-hunting window and the gold and silver tower window,
 * catching the record lists each one receives through Messenger listeners. The listeners are added
 * before any window opens and removed in finally, so a failed assertion never leaves them attached
 * for later tests. The role's own list is checked against the role's name and the first row shown;
 * the tower list's page label is checked, and a press of its previous-page button must bring no
 * new list.
 */
using Xunit;

namespace Game.Tests
{
    // The draws' record pages: AdventureManager's page requests (protocol 175) answered by the stand-in.
    public class DrawRecordJobTests
    {
        // UITreasureHunting asks for its lists as it opens: after a draw (the day's free one, or an earlier test's) the
        // role's own list holds only its lines "<role> 抽到 <item>×<count>", shown in the window. The gold and silver
        // tower's page comes back as it opens; its previous-page button does nothing on page 1.
        [Fact]
        public void DrawRecordsArePaged()
        {
            BootedClient.InWorld();
            string role = Player.me.GetNpc().name;
            TreasureHuntingProxy.RecordInfo mine = null, tower = null;
            // Only list type 2, the role's own, is kept; lists of other types sent under the same
            // key leave mine as it is.
            Callback<int, TreasureHuntingProxy.RecordInfo> onList = (type, info) => { if (type == 2) mine = info; };
            Callback<TreasureHuntingProxy.RecordInfo> onTower = info => tower = info;
            Messenger<int, TreasureHuntingProxy.RecordInfo>.AddListener("Key_ApplyTreasureRecordList", onList);
            Messenger<TreasureHuntingProxy.RecordInfo>.AddListener("Key_GoldSilverTowerRecordList", onTower);
            try
            {
                BootedClient.GoToActivity(8);
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITreasureHunting")));
                // The draw is made only while the button still offers the free one.
                if (BootedClient.Find("UITreasureHunting/mbtn_x_1/label").GetComponent<UILabel>().text == "免費抽取(1)")
                {
                    BootedClient.Do("click UITreasureHunting/mbtn_x_1");
                    // The award cell gets its item only once the draw's result has come back, so
                    // this waits for the draw to finish.
                    Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITreasureHunting/awardEnd/grid/cell_0/item")?.GetComponentInChildren<UIPropItem>() != null));
                    BootedClient.Do("click UITreasureHunting/awardEnd/BtnOk");
                }
                BootedClient.Do("click UITreasureHunting/records/MyRecord");
                Assert.True(BootedClient.RunUntil(() => mine != null));
                Assert.NotEmpty(mine.mRecordList);
                Assert.All(mine.mRecordList, line => Assert.StartsWith(role + " 抽到 ", line));
                Assert.Equal(1, mine.curPage);
                // The first record line must also be the text of the grid's first row.
                Assert.Equal(mine.mRecordList[0], BootedClient.Find("UITreasureHunting/records/grid/0").GetComponent<UILabel>().text);
                BootedClient.Do("click UITreasureHunting/closeBtn");
                BootedClient.Do("click UIActivity/closeBtn");
                Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITreasureHunting") && !BootedClient.IsOpen("UIActivity")));

                BootedClient.Do("click functions/UIGoldAndSilverTower");
                Assert.True(BootedClient.RunUntil(() => tower != null));
                Assert.Equal(1, tower.curPage);
                Assert.Equal("1/" + tower.maxPage, BootedClient.Find("UIGoldAndSilverTower/page").GetComponent<UILabel>().text);
                // Cleared so that any list arriving after the button press shows up as non-null.
                tower = null;
                BootedClient.Do("click UIGoldAndSilverTower/prepageBtn");
                // With a wait of 1, the test expects no new tower list.
                Assert.False(BootedClient.RunUntil(() => tower != null, 1));
                BootedClient.Do("click UIGoldAndSilverTower/closeBtn");
                Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGoldAndSilverTower")));
            }
            finally
            {
                // Removed with the same delegate instances that were added, so the handlers are
                // detached.
                Messenger<int, TreasureHuntingProxy.RecordInfo>.RemoveListener("Key_ApplyTreasureRecordList", onList);
                Messenger<TreasureHuntingProxy.RecordInfo>.RemoveListener("Key_GoldSilverTowerRecordList", onTower);
            }
        }
    }
}
