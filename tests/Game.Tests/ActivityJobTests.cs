using System;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    // The activities and weal job, as a player does it against the stand-in: the main screen's
    // activity button opens UIActivity on the activity table's rows, an activity's go button opens
    // its window; a Weal Box used from the bag opens the draw, whose award the stand-in gives once a
    // day.
    public class ActivityJobTests
    {
        static readonly ItemIndex WealBox = ItemIndex.CreateNew(17, 5, 1, 1);
        static readonly ItemIndex LockBox = ItemIndex.CreateNew(17, 6, 1, 1);

        static bool TipShown(string text)
        {
            return BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == text);
        }

        // The list shows the day's activities of the first tab; the second tab, whose only activity
        // is above the role's level, is refused with the code's tip; the VIP activity's go opens UIVip.
        [Fact]
        public void ActivitiesAreListedAndOneOpensItsWindow()
        {
            BootedClient.InWorld();
            BootedClient.Do("click functions/UIActivity");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIActivity") && BootedClient.Find("list/grid/actInfo_3") != null));
            Assert.Equal("VIP特權", BootedClient.Find("list/grid/actInfo_3/name").GetComponent<UILabel>().text);
            Assert.NotNull(BootedClient.Find("list/grid/actInfo_1"));
            Assert.True(BootedClient.RunUntil(() => ActivityMgr.Instance.ServerActList.Contains(3)));

            BootedClient.Do("click info/tabs/2");
            Assert.True(BootedClient.RunUntil(() => TipShown("該分頁的活動尚未開啟")));

            BootedClient.Do("click list/grid/actInfo_3");
            Assert.Equal("每天  全天", BootedClient.Find("info/detail/time").GetComponent<UILabel>().text);
            BootedClient.Do("click info/detail/go");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIVip") && Player.me.GetTaskValue(ActivityMgr.TaskGroupId, 3) == 1));
            BootedClient.Do("click UIVip/closeBtn");
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIVip") && !BootedClient.IsOpen("UIActivity")));

            // The material dungeon's entries start used up: its row's addTimeBtn opens UIBuyTimes (VIP 0: one a day for
            // 20 金幣); the stand-in takes the money and adds the entry; the next purchase is past the VIP's tiers, and
            // BuyBtn goes to the recharge.
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI);
            Func<bool> canBuy = () => BootedClient.Find("list/grid/actInfo_7001/addTimeBtn")?.activeInHierarchy == true;
            BootedClient.Do("click functions/UIActivity");
            Assert.True(BootedClient.RunUntil(canBuy));
            BootedClient.Do("click list/grid/actInfo_7001/addTimeBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIBuyTimes")));
            Assert.Equal("(今天还可购买1次)[-]", BootedClient.Find("UIBuyTimes/title/times").GetComponent<UILabel>().text);
            BootedClient.Do("click UIBuyTimes/BuyBtn");
            Assert.True(BootedClient.RunUntil(() => UIMaterialInfo.Instance.GetEnterCount(1) == 1 && !canBuy()));
            Assert.Equal(money - 20, Player.me.GetMyECNum(eCurrencyType.EC_TYPE_JINBI));
            // Its go opens UIMaterial: the type's row opens its dungeons; enter takes the entry and the role in, the stand-in
            // clears it (2 Small Potions, rated SSS) and opens the settlement, whose closing leaves; a sweep with no entry
            // left is refused by the code.
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1);
            int potions = ItemManager.instance.GetItemNumInBag(potion);
            BootedClient.Do("click list/grid/actInfo_7001");
            BootedClient.Do("click info/detail/go");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMaterial")));
            BootedClient.Do("click types/fbItem_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("levels/grid/fbItem_1") != null));
            BootedClient.Do("click levels/grid/fbItem_1");
            BootedClient.Do("click btns/enterBtn");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1102 && UIMaterialInfo.Instance.GetEnterCount(1) == 0));
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UISettlement") && UIMaterialInfo.Instance.GetRewardLevel(1) == 1));
            Assert.Equal("js_pj01", BootedClient.Find("material/info/icon").GetComponent<UISprite>().spriteName);
            Assert.Equal(potions + 2, ItemManager.instance.GetItemNumInBag(potion));
            BootedClient.Do("click material/CloseBtn");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId != 1102 && !LevelManager.playerNewWorld));
            // The experience dungeon (type 4): its enter button buys the entry first; its settlement is the kills (4 at
            // full power) and the exp given.
            BootedClient.GoToActivity(7001);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMaterial")));
            BootedClient.Do("click types/fbItem_4");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("levels/grid/fbItem_3") != null));
            BootedClient.Do("click btns/enterBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIBuyTimes")));
            BootedClient.Do("click UIBuyTimes/BuyBtn");
            Assert.True(BootedClient.RunUntil(() => UIMaterialInfo.Instance.GetEnterCount(4) == 1));
            long exp = Player.me.GetExp();
            BootedClient.Do("click btns/enterBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UISettlement") && BootedClient.Find("materialRes")?.activeInHierarchy == true));
            Assert.Equal("4", BootedClient.Find("materialRes/kills/value").GetComponent<UILabel>().text);
            Assert.Equal("80", BootedClient.Find("materialRes/score/value").GetComponent<UILabel>().text);
            Assert.Equal(exp + 80, Player.me.GetExp());
            BootedClient.Do("click materialRes/CloseBtn");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId != 1102 && !LevelManager.playerNewWorld));
            BootedClient.GoToActivity(7001);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMaterial")));
            BootedClient.Do("click types/fbItem_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btns/sweepBtn") != null));
            BootedClient.Do("click btns/sweepBtn");
            Assert.True(BootedClient.RunUntil(() => TipShown("您今天的次數不足，不能掃蕩副本")));
            BootedClient.Do("click UIMaterial/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMaterial")));
            BootedClient.Do("click functions/UIActivity");
            Assert.True(BootedClient.RunUntil(canBuy));
            BootedClient.Do("click list/grid/actInfo_7001/addTimeBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIBuyTimes")));
            Assert.Equal("儲值", BootedClient.Find("UIBuyTimes/BuyBtn/label").GetComponent<UILabel>().text);
            BootedClient.Do("click UIBuyTimes/BuyBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIRecharge") && !BootedClient.IsOpen("UIBuyTimes")));
            BootedClient.Do("click UIRecharge/closeBtn");
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRecharge") && !BootedClient.IsOpen("UIActivity")));
            BootedClient.BackToTheStartMap();
        }

        // The draw gives an award of the box's pool, taken into the bag for one box; a second draw the
        // same day gets no award (the code's tip for award 0).
        [Fact]
        public void WealAwardIsTakenOnceADay()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            Item box = ItemManager.instance.GetItemByIndex(WealBox);
            int boxes = box.count;
            BootedClient.Do("click bag_" + box.id);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWealItem")));
            BootedClient.Do("click reward/BeginRandom");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("reward/GetReward") != null));
            BootedClient.Do("click reward/GetReward");
            Assert.True(BootedClient.RunUntil(() => box.count == boxes - 1 && !BootedClient.IsOpen("UIWealItem")));

            BootedClient.Do("click bag_" + box.id);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWealItem")));
            BootedClient.Do("click reward/BeginRandom");
            Assert.True(BootedClient.RunUntil(() => TipShown("未知獎勵")));
            Assert.Equal(boxes - 1, box.count);
            BootedClient.Do("click UIWealItem/closeBtn");
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWealItem") && !BootedClient.IsOpen("UIMyRole")));
        }

        // A lock box's tip opens UIWealBox over its pool's 25 cells (welfarelockbox.txt); opening it
        // spins the light on the client and shows the cell it stops on.
        [Fact]
        public void LockBoxSpinsToAnAward()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            BootedClient.Do("click bag_" + ItemManager.instance.GetItemByIndex(LockBox).id);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWealBox")));
            Assert.Equal(25, BootedClient.Find("UIWealBox/rewards").transform.childCount);
            UIPropItem award = BootedClient.Find("UIWealBox/reward").GetComponent<UIPropItem>();
            BootedClient.Do("click openBtn");
            Assert.True(BootedClient.RunUntil(() => award.mItem != null));
            Assert.Equal("繼續開啟", BootedClient.Find("UIWealBox/openBtn/label").GetComponent<UILabel>().text);
            BootedClient.Do("click UIWealBox/closeBtn");
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWealBox") && !BootedClient.IsOpen("UIMyRole")));
        }

        // The weal activity's go opens UIWeal (a Lua window): the sign-in weal's award comes into the
        // bag once; the second ask is refused by the script's check.
        [Fact]
        public void WealSignInIsTakenOnce()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(4);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIWeal") && BootedClient.Find("UIWeal/weal/name").GetComponent<UILabel>().text == "每日簽到"));
            UILabel state = BootedClient.Find("UIWeal/weal/state").GetComponent<UILabel>();
            int potions = ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1));
            Assert.Equal("可領取", state.text);
            BootedClient.Do("click UIWeal/getBtn");
            Assert.True(BootedClient.RunUntil(() => state.text == "已領取" && ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1)) == potions + 2));
            BootedClient.Do("click UIWeal/getBtn");
            Assert.True(BootedClient.RunUntil(() => TipShown("今日已領取")));
            BootedClient.Do("click UIWeal/closeBtn");
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIWeal") && !BootedClient.IsOpen("UIActivity")));
        }

        // The puzzle activity's go opens UIPintu; its two pieces finish it (the title says so and the
        // background closes it, which is locked before).
        [Fact]
        public void PuzzleIsFinishedByItsPieces()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(5);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIPintu")));
            Assert.False(BootedClient.Find("UIPintu/bg").GetComponent<UIButton>().enabled);
            BootedClient.Do("click UIPintu/piece_1");
            BootedClient.Do("click UIPintu/piece_2");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIPintu/title").GetComponent<UILabel>().text == "拼圖完成，點擊任意地方關閉介面。"));
            BootedClient.Do("click UIPintu/bg");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIPintu") && BootedClient.IsOpen("UIActivity")));
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIActivity")));
        }

        // The carnival activity's go opens UICarnival on day 1: the finished task's award comes into
        // the bag and the task (listed first while its award waits) turns to 完成, its button no longer
        // taking clicks; its star fills the bar.
        [Fact]
        public void CarnivalTaskAwardIsTaken()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(6);
            Func<UICarnivalTaskItem> levelOne = () => BootedClient.Find("UICarnival/tasks/grid").GetComponentsInChildren<UICarnivalTaskItem>()
                .FirstOrDefault(t => t.description.text.StartsWith("等級達到1級("));
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UICarnival") && levelOne() != null));
            Assert.Equal("領取", levelOne().buttonLabel.text);
            int potions = ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1));
            BootedClient.Do("click UICarnival/tasks/grid/task(Clone)/btn");
            Assert.True(BootedClient.RunUntil(() => levelOne().buttonLabel.text == "完成" && ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1)) == potions + 2));
            Assert.False(levelOne().buttonCollider.enabled);
            Assert.Equal("1", BootedClient.Find("UICarnival/stars/count").GetComponent<UILabel>().text);
            BootedClient.Do("click UICarnival/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UICarnival") && BootedClient.IsOpen("UIActivity")));
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIActivity")));
        }

        // The golden egg activity's go opens UIGoldenEgg over the stand-in's eggs: one egg is smashed
        // when its hammer's tween ends (AnimOver), then the others at once; a hammer each reaches the
        // step (3 eggs), whose award is then taken; a smashed egg is refused with the code's tip.
        [Fact]
        public void GoldenEggsAreSmashed()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(7);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIGoldenEgg") && BootedClient.Find("UIGoldenEgg/right/scroll/grid/0/GetBtn_10") != null));
            int hammers = ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 8, 1, 1));
            BootedClient.Do("click UIGoldenEgg/eggs/eggBtn_2");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, GoldenEggMgr.TASK_DAN_POS1(2)) != 0 && ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 8, 1, 1)) == hammers - 1));
            Assert.Equal(0, Player.me.GetTaskValue(GoldenEggMgr.TaskGroupId, GoldenEggMgr.TASK_DAN_POS1(1)));
            BootedClient.Do("click UIGoldenEgg/AllGetBtn");
            UILabel step = BootedClient.Find("UIGoldenEgg/right/scroll/grid/0/GetBtn_10/label").GetComponent<UILabel>();
            Assert.True(BootedClient.RunUntil(() => step.text == "領取" && ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 8, 1, 1)) == hammers - 3));
            BootedClient.Do("click UIGoldenEgg/eggs/eggBtn_1");
            Assert.True(BootedClient.RunUntil(() => TipShown("已經砸過了")));
            BootedClient.Do("click UIGoldenEgg/right/scroll/grid/0/GetBtn_10");
            Assert.True(BootedClient.RunUntil(() => step.text == "已領取"));
            BootedClient.Do("click UIGoldenEgg/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGoldenEgg") && BootedClient.IsOpen("UIActivity")));
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIActivity")));
        }

        // A treasure map used from the bag is handed in: UITreasureMap opens on the stand-in's result.
        [Fact]
        public void TreasureMapIsHandedIn()
        {
            BootedClient.InWorld();
            BootedClient.Do("click UIMyRole");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMyRole") && BootedClient.Find("bagCells") != null));
            Item map = ItemManager.instance.GetItemByIndex(ItemIndex.CreateNew(17, 7, 1, 1));
            int maps = map.count;
            BootedClient.Do("click bag_" + map.id);
            BootedClient.Do("click useBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITreasureMap") && map.count == maps - 1));
            Assert.Single(BootedClient.Find("UITreasureMap/results").GetComponentsInChildren<UILabel>());
            BootedClient.Do("click UITreasureMap/closeBtn");
            BootedClient.Do("click closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITreasureMap") && !BootedClient.IsOpen("UIMyRole")));
        }

        // The treasure hunting activity's go opens UITreasureHunting over the Lua RandAward's draw
        // types: the day's free draw lights the ring and shows the kind drawn; the next, paid, is
        // refused for want of gold (the code's message box).
        [Fact]
        public void TreasureIsHunted()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(8);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITreasureHunting")));
            Assert.Equal("免費抽取(1)", BootedClient.Find("UITreasureHunting/mbtn_x_1/label").GetComponent<UILabel>().text);
            BootedClient.Do("click UITreasureHunting/mbtn_x_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITreasureHunting/awardEnd/grid/cell_0/item")?.GetComponentInChildren<UIPropItem>() != null));
            Assert.Equal("1", BootedClient.Find("UITreasureHunting/lucky").GetComponent<UILabel>().text);
            BootedClient.Do("click UITreasureHunting/awardEnd/BtnOk");
            BootedClient.Do("click UITreasureHunting/mbtn_x_1");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("MsgBox/box/content") != null));
            BootedClient.Do("click cancelBtn");
            BootedClient.Do("click UITreasureHunting/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITreasureHunting") && BootedClient.IsOpen("UIActivity")));
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIActivity")));
        }

        // The maze activity's go opens UIMiGongXunBao over the stand-in's tiles: the free roll walks the
        // figure on to a tile, whose mark is set, and the next roll costs gold.
        [Fact]
        public void MazeRollWalksOn()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(9);
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIMiGongXunBao") && BootedClient.Find("UIMiGongXunBao/btnPrize/free") != null));
            Assert.Equal("免費次數:1", BootedClient.Find("UIMiGongXunBao/btnPrize/free").GetComponent<UILabel>().text);
            BootedClient.Do("click UIMiGongXunBao/btnPrize");
            Assert.True(BootedClient.RunUntil(() => ActMiGongXunBaoMgr.Instance.CurrLunStep > 0 && BootedClient.Find("UIMiGongXunBao/btnPrize/cost") != null));
            int step = ActMiGongXunBaoMgr.Instance.CurrLunStep;
            Assert.NotNull(BootedClient.Find("UIMiGongXunBao/path/tile_" + (step - 1) + "/person"));
            Assert.NotNull(BootedClient.Find("UIMiGongXunBao/path/tile_" + (step - 1) + "/mark"));
            BootedClient.Do("click UIMiGongXunBao/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIMiGongXunBao") && BootedClient.IsOpen("UIActivity")));
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIActivity")));
        }

        // The trial (activity 12) is swept for its cost, a Small Potion a time: its times are done and
        // its activeness fills the award bar, whose award is taken once (a second take is refused); an
        // activity seen before does not make an award takeable. The sweep's keys reach the treasure tab
        // (there for the stand-in's weal of type 6), whose reward is taken once (its button then off).
        [Fact]
        public void TrialIsSweptForItsAwards()
        {
            BootedClient.InWorld();
            BootedClient.HavePotions(2);
            ItemIndex potion = ItemIndex.CreateNew(17, 1, 1, 1), great = ItemIndex.CreateNew(17, 1, 2, 1);
            int potions = ItemManager.instance.GetItemNumInBag(potion), greats = ItemManager.instance.GetItemNumInBag(great);
            BootedClient.Do("click functions/UIActivity");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("list/grid/actInfo_12/sweep")?.activeSelf == true));
            BootedClient.Do("click list/grid/actInfo_1");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(ActivityMgr.TaskGroupId, 1) == 1 && BootedClient.Find("info/progress/showValueAward_1") != null));
            BootedClient.Do("click list/grid/actInfo_12/sweep");
            Assert.Equal("2", BootedClient.Find("info/sweepTips/sweepAll/num1").GetComponent<UILabel>().text);
            BootedClient.Do("click info/sweepTips/sweepAll");
            Assert.True(BootedClient.RunUntil(() => ActivityMgr.Instance.GetCurrentActValue() == 10 && ItemManager.instance.GetItemNumInBag(potion) == potions - 2));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("info/progress/getValueAward_1") != null));
            BootedClient.Do("click info/progress/getValueAward_1");
            Assert.True(BootedClient.RunUntil(() => ItemManager.instance.GetItemNumInBag(great) == greats + 1 && BootedClient.Find("getValueAward_1/got")?.activeSelf == true));
            BootedClient.Do("click info/progress/getValueAward_1");
            Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetChat(ChannelType.Systerm)?.Exists(m => m.mChatContent == "該獎勵不可領取") == true));
            Assert.Equal(greats + 1, ItemManager.instance.GetItemNumInBag(great));

            BootedClient.Do("click type_2_" + eFunctionType.Treasure);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("treasure/types/grid/typeItem_2/done")?.activeSelf == true && ActivityMgr.Instance.ActTreasureProgress >= 10));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("treasure/time").GetComponent<UILabel>().text.StartsWith("[232323]剩餘時間:")));
            BootedClient.Do("click treasure/rewards/view/grid/rewardItem_1/getBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("rewardItem_1/getBtn/label")?.GetComponent<UILabel>().text == "已領取"));
            Assert.False(BootedClient.Find("rewardItem_1/getBtn").GetComponent<UIButton>().isEnabled);
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIActivity")));
        }

        // The guess game's activity opens UIGuessGame on the stand-in's info: the round begun, a guess
        // is answered (the right option marked, the right count and the money got raised); a second
        // choice before the next question is ignored by the window. The box of one right answer is
        // opened (its potion, then greyed), and the rank lists the role with its right answer. Help is asked on
        // the world channel; a wrong answer's exp is recovered for its cost; a missed question's is refused.
        [Fact]
        public void GuessGameAnswersAGuess()
        {
            BootedClient.InWorld();
            BootedClient.GoToActivity(11);
            GuessGameManager guess = Singleton<GuessGameManager>.Instance;
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIGuessGame") && guess.GuessGameState == GuessGameManager.eGuessGameState.CanOpen));
            BootedClient.Do("click UIGuessGame/canopen/beginAnswerBtn");
            Assert.True(BootedClient.RunUntil(() => guess.GuessGameState == GuessGameManager.eGuessGameState.Opened));
            Assert.Equal("一年有幾個季節？", BootedClient.Find("UIGuessGame/answer/opened/question").GetComponent<UILabel>().text);
            BootedClient.Do("click UIGuessGame/answer/opened/choiceBtn_2");
            BootedClient.Do("click UIGuessGame/answer/opened/choiceBtn_1");
            Assert.True(BootedClient.RunUntil(() => guess.AnswerTotalCount == 1 && guess.AnswerRightCount == 1 && guess.MoneyGot == 100));
            Assert.True(BootedClient.Find("UIGuessGame/answer/opened/choiceBtn_2/mark")?.activeSelf == true);
            Assert.False(BootedClient.Find("UIGuessGame/answer/opened/choiceBtn_1/mark")?.activeSelf == true);
            int potions = ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1));
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGuessGame/rewards/boxRewardBtn_0/label")?.GetComponent<UILabel>().text == "可領取"));
            BootedClient.Do("click UIGuessGame/rewards/boxRewardBtn_0");
            Assert.True(BootedClient.RunUntil(() => guess.GetBoxRewardState(0) == -1 && ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1)) == potions + 1));
            BootedClient.Do("click UIGuessGame/rankBtn");
            Assert.True(BootedClient.RunUntil(() => guess.RankList.Exists(r => r.PlayerName == Player.me.GetPlayerName() && r.RightAnswerCount == 1 && r.Rank == guess.MyRank)));

            // A call for help on the world channel shows the question with its options; the second question is
            // answered wrong and the third right; the wrong answer's exp is recovered for its cost, once.
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGuessGame/answer/opened/question")?.GetComponent<UILabel>().text != "一年有幾個季節？"));
            BootedClient.Do("click UIGuessGame/answer/opened/seekHelpBtn");
            BootedClient.Do("click UIGuessGame/answer/opened/seekHelp/helpBtn_3");
            Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetChat(ChannelType.World)?.Exists(m => m.mChatContent != null && m.mChatContent.Contains("求助答題")) == true));
            string second = BootedClient.Find("UIGuessGame/answer/opened/question").GetComponent<UILabel>().text;
            BootedClient.Do("click UIGuessGame/answer/opened/choiceBtn_0");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIGuessGame/answer/opened/question")?.GetComponent<UILabel>().text != second));
            BootedClient.Do("click UIGuessGame/answer/opened/choiceBtn_2");
            Assert.True(BootedClient.RunUntil(() => guess.GuessGameState == GuessGameManager.eGuessGameState.Closed && BootedClient.Find("UIGuessGame/answer/closed/retrieve/retrieveErrorBtn") != null));
            int money = Player.me.GetMyECNum(guess.GetBackErrorNeedCurrency);
            long exp = Player.me.GetExp();
            BootedClient.Do("click UIGuessGame/answer/closed/retrieve/retrieveErrorBtn");
            BootedClient.Do("click okBtn");
            // It costs 10 金幣 and gives back the wrong answer's 10 exp.
            Assert.True(BootedClient.RunUntil(() => guess.HasGotErrorAwardBack && Player.me.GetMyECNum(guess.GetBackErrorNeedCurrency) == money - 10
                && Player.me.GetExp() == exp + 10));
            BootedClient.Do("click UIGuessGame/answer/closed/retrieve/retrieveMissBtn");
            Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetChat(ChannelType.Systerm)?.Exists(m => m.mChatContent != null && m.mChatContent.Contains("沒有未答的題目")) == true));
            BootedClient.Do("click UIGuessGame/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIGuessGame") && BootedClient.IsOpen("UIActivity")));

            // The week tab: the days of weekcalendar.txt and the stand-in's time frames still to come.
            BootedClient.Do("click type_1_" + eFunctionType.ActivityWeek);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIActivity/week/days/day_6/name")?.GetComponent<UILabel>().text == "[ffffff]周日[-]"));
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "等級上限開放至60級");
            BootedClient.Do("click UIActivity/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIActivity")));
        }
    }
}
