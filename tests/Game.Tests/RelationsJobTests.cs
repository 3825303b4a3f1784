using System;
using Xunit;

namespace Game.Tests
{
    // Mail and friends between two roles: the client in this process and a second player, each
    // opening UIRelations from the main screen. Mail goes through the stand-in's mail boxes (91 →
    // 213), friends through its relations (172 → 210).
    public class RelationsJobTests : IClassFixture<RelationsJobTests.Other>
    {
        // The second player, in the world once for the tests of this class.
        public sealed class Other : OtherRole
        {
            public const string Role = "Mirabel";

            public Other() : base("relations", "relations28", Role) { }
        }

        readonly SecondPlayer mOther;

        public RelationsJobTests(Other other) { mOther = other.Player; }

        static string Text(string path)
        {
            UnityEngine.GameObject go = BootedClient.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        static void OpenRelations()
        {
            BootedClient.Do("click functions/UIRelations");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIRelations/window") != null));
        }

        // A mail to a name no role has is refused with the client's tip; one to this client's role
        // is stored, listed in its box unread, and read when the box opens on it.
        [Fact]
        public void MailIsSentAndReadByItsReceiver()
        {
            BootedClient.InWorld();
            string me = global::Player.me.GetPlayerName();
            foreach (string line in new[] { "click functions/UIRelations", "wait 30", "click type_1_Relation_Mail", "wait 10", "click MailSend",
                                             "type form/receiver Nobody28", "type form/caption Hi", "type form/content Hello", "click form/send", "wait 30", "show UIPlayerInteract" })
                mOther.Do(line);
            Assert.True(mOther.WaitFor("發送郵件失敗,收件人錯誤"), mOther.Output);
            foreach (string line in new[] { "click okBtn", "type form/receiver " + me, "type form/caption Greetings", "type form/content Meet-at-noon", "click form/send", "wait 30",
                                             "click UIRelations/closeBtn" })
                mOther.Do(line);

            OpenRelations();
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("type_1_Relation_Mail/tip") != null));
            BootedClient.Do("click type_1_Relation_Mail");
            Assert.True(BootedClient.RunUntil(() => Text("mail/box/read/text") == "Meet-at-noon"));
            Assert.Equal(Other.Role, Text("mail/box/read/name"));
            Assert.Equal("Greetings", Text("mail/box/list/grid/item0/caption"));
            Assert.Null(BootedClient.Find("type_1_Relation_Mail/tip"));
            BootedClient.Do("click UIRelations/closeBtn");
            BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRelations"));
        }

        // A search for a name no role has gets the client's tip; the other role found and asked accepts, and
        // both friend lists show each other; the friend raised on the stand-in's console shows its new level;
        // deleting the friend takes it off the other's list too.
        [Fact]
        public void FriendRequestIsAccepted()
        {
            BootedClient.InWorld();
            string me = global::Player.me.GetPlayerName();
            OpenRelations();
            BootedClient.Do("click btnApplyList");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/inputName") != null));
            BootedClient.Do("type inputName Nobody28");
            BootedClient.Do("click btnSearch");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>(), l => l.text == "查無此玩家")));
            BootedClient.Do("type inputName " + Other.Role);
            BootedClient.Do("click btnSearch");
            Assert.True(BootedClient.RunUntil(() => Text("recommend/list/grid/item0/name") == Other.Role));
            BootedClient.Do("click item0/btnAdd");

            foreach (string line in new[] { "click functions/UIRelations", "wait 30", "click btnApplyList", "wait 30", "click btnAccept", "wait 30",
                                             "click btnCloseApplyList", "wait 20", "show contacts" })
                mOther.Do(line);
            Assert.True(mOther.WaitFor("name  label \"" + me + "\""), mOther.Output);

            BootedClient.Do("click btnCloseFriendsRecommend");
            Assert.True(BootedClient.RunUntil(() => Text("friends/contacts/list/grid/item0/name") == Other.Role));
            mOther.AtSpeakingLevel(Other.Role);
            Assert.True(BootedClient.RunUntil(() => Text("friends/contacts/list/grid/item0/level") == "49"));

            // The player menu on the friend gives a present: sent before one is chosen, the client's
            // tip; the Small Potion given leaves the bag, counts against the day's limit and raises the
            // favour, which the friend reads with a system line.
            BootedClient.Do("click contacts/list/grid/item0/portrait");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btn_FriendPresent") != null));
            BootedClient.Do("click btn_FriendPresent");
            Assert.True(BootedClient.RunUntil(() => Text("main/present/limit") == "0/0"));
            int potions = ItemManager.instance.GetItemNumInBag(ItemIndex.CreateNew(17, 1, 1, 1));
            BootedClient.Do("click present/btnSend");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>(), l => l.text == "請選擇贈送的禮物")));
            BootedClient.Do("click presents/grid/item0/0");
            BootedClient.Do("click present/btnSend");
            Assert.True(BootedClient.RunUntil(() => Text("main/present/limit") == "1/5"));
            Assert.True(BootedClient.RunUntil(() => Relations.RelationsManager.Instance.GetFavor(Other.Role) == 10));
            Assert.Equal((potions - 1).ToString(), Text("presents/grid/item0/0/prop/num"));
            mOther.Do("click channelBtn_4");
            Assert.True(mOther.Shows("chat/moveArea/chatPanel/offset", me + "送給你Small Potion，好感+10"), mOther.Output);
            BootedClient.Do("click present/btnClose");
            // The window opens on the page it last showed (UIRelationsData.StartState): the next
            // tests open it on the friends page, as the client does after a start.
            UIRelationsData.StartState = UIRelationsData.RelationState.None;
            mOther.Do("click functions/UIRelations");   // the tips of the systems opened closed its window
            Relations.RelationsManager.Instance.DelRelation(Other.Role, Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BINDFRIEND);
            BootedClient.RunUntil(() => Relations.RelationsManager.Instance.IsStranger(Other.Role));
            Assert.True(mOther.Shows("contacts", "number  label \"(0/100)\""), mOther.Output);
            mOther.Do("click UIRelations/closeBtn");

            // The other role, made this one's enemy on the stand-in's console (it killed this one), is
            // listed on the friends page's 仇人 tab; its track closes the window and tells where it is.
            BootedClient.Do("click UIRelations/closeBtn");
            BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRelations"));
            Assert.True(BootedClient.Server("enemy " + me + " " + Other.Role));
            OpenRelations();
            BootedClient.Do("click contacts/tab");
            BootedClient.Do("click relationTab/4");
            Assert.True(BootedClient.RunUntil(() => Text("friends/contacts/list/grid/item0/name") == Other.Role));
            BootedClient.Do("click contacts/list/grid/item0");
            Assert.True(BootedClient.RunUntil(() => Text("communicate/track/number") == "追蹤次數：10/10"));
            BootedClient.Do("click communicate/track");
            Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetChat(ChannelType.Systerm).Exists(c => c.mChatContent.StartsWith("仇人" + Other.Role + "在地圖"))));
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRelations")));
        }
    }
}
