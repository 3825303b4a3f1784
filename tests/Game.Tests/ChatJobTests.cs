using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The chat job, from the main screen's chat against the game server stand-in, with a second
    // player in its own process: a world line reaches both, a private line reaches its role and comes
    // back to its sender, and a voice message goes through the IM service to the channel's room.
    public class ChatJobTests
    {
        static string Label(string path)
        {
            GameObject go = BootedClient.Find(path);
            return go == null ? null : go.GetComponent<UILabel>().text;
        }

        static bool Listed(string text)
        {
            return BootedClient.Find("chat/moveArea/chatPanel/offset").GetComponentsInChildren<UILabel>().Any(l => l.text.Contains(text));
        }

        // A channel's first speaking level is 49 (ChatManager.LoadChatCostData): the family channel
        // refuses a new role, its send key shows the level, and nothing is sent. Raised to 49 (the
        // stand-in's console), each client's world line shows in the other's world list with its
        // sender's name.
        [Fact]
        public void WorldLineIsSeenBySecondClient()
        {
            BootedClient.InWorld("chatter", "Chatter");
            ChatShown();
            BootedClient.Do("click channelBtn_3");
            Assert.Equal("49級可用", BootedClient.Find("sendBtn/label").GetComponent<UILabel>().text);
            BootedClient.Do("type chatInput family line");
            BootedClient.Do("click sendBtn");
            BootedClient.Frames(30);
            Assert.DoesNotContain(ChatManager.instance.GetChat(ChannelType.Family), c => c.mChatContent == "family line");
            BootedClient.Find("chatInput").GetComponent<UIInput>().value = "";
            AtSpeakingLevel(() =>
            {
                using var second = new SecondPlayer("chatpal");
                second.EnterWorld("chatpal", "ChatPal");
                second.AtSpeakingLevel("ChatPal");
                ChatShown();
                BootedClient.Do("click channelBtn_0");
                BootedClient.Do("type chatInput hello from main");
                BootedClient.Do("click sendBtn");
                Assert.True(BootedClient.RunUntil(() => Listed("hello from main")));

                foreach (string line in new[] { "click channelBtn_0", "type chatInput hi from pal", "click sendBtn", "wait 30", "show offset" })
                    second.Do(line);
                Assert.True(second.WaitFor("hello from main"), second.Output);
                Assert.True(BootedClient.RunUntil(() => Listed("hi from pal")));
                Assert.Contains(ChatManager.instance.GetChat(ChannelType.World), c => c.mTarget == "ChatPal" && c.mChatContent == "hi from pal");

                // The operation panel's RoleInfo key puts the role's card into the input as a link; its
                // PetDetail tab lists the role's pets, to link one the same way.
                BootedClient.Do("click otherBtn");
                BootedClient.Do("click OperateBtn_RoleInfo");
                Assert.Equal("[" + Player.me.GetNpc().name + "]", BootedClient.Find("chatInput").GetComponent<UIInput>().value);
                BootedClient.Do("click OperateBtn_PetDetail");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("operation/scrollArea/scroll/props/petItem_1_1") != null));
                BootedClient.Find("chatInput").GetComponent<UIInput>().value = "";

                // A worn garment is listed in the Wardrobe tab (marked worn, the Bag tab's rows gone); its
                // link reaches the second player, whose tap opens the garment's tips (its 4th content: the
                // list's template, the two lines above, the link's).
                WardrobeBase clothes = Player.me.mWardrobe.GetWardrobe((byte)KE_WardrobeType.emWARDROBE_CLOTHES);
                Player.me.mWardrobe.ApplyActivation((byte)KE_WardrobeType.emWARDROBE_CLOTHES, 101);
                Player.me.mWardrobe.ApplyEquip((byte)KE_WardrobeType.emWARDROBE_CLOTHES, 101);
                Assert.True(BootedClient.RunUntil(() => clothes.mCurEquipItem != null));
                BootedClient.Do("click OperateBtn_Bag");
                BootedClient.Do("click OperateBtn_Wardrobe");
                Assert.NotNull(BootedClient.Find("props/wardrobeItem_101_0/equiped"));
                Assert.DoesNotContain(BootedClient.Find("operation/scrollArea/scroll/props").GetComponentsInChildren<UIPropItem>(), p => p.name.StartsWith("chatOperateItem"));
                BootedClient.Do("click wardrobeItem_101_0");
                Assert.True(BootedClient.RunUntil(() => UIManager.Instance.mUIMain.mChat.CanSend(ChannelType.World)));
                BootedClient.Do("click sendBtn");
                Assert.True(second.Shows("offset", "[url=OnWardrobeClick,101,0][9b5c25][青衫]"), second.Output);
                second.Do("click chatPanel/dragObject at offset/item/offset/content#4");
                Assert.True(second.Shows("UIWardrobeTip/name", "name  label \"[9b5c25]青衫[-]\""), second.Output);

                // A pet on sale past its publicity (the console's sale) is valuable: the Stall tab lists it, and its link
                // (the commodity's id, currency, price) opens the second player's trading window on the exchange.
                second.Do("click UIWardrobeTip/closeBtn");
                BootedClient.Do("click UITrading");
                Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITrading")));
                foreach (string line in new[] { "click type_1_Exchange", "click page_sell", "click petBtn" })
                    BootedClient.Do(line);
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("petItem_2") != null));
                BootedClient.Do("click petItem_2");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("sellTips/content/submitBtn") != null));
                BootedClient.Do("click sellTips/content/unitPrice/addBtn");
                BootedClient.Do("click submitBtn");
                Assert.True(BootedClient.RunUntil(() => ExchangeMgr.Instance.CurStallData?.mCommodites.Count > 0));
                Assert.True(BootedClient.Server("sale " + Player.me.GetNpc().name));
                BootedClient.Do("click page_buy");
                BootedClient.Do("click page_sell");
                Assert.True(BootedClient.RunUntil(() => ExchangeMgr.Instance.CurStallData.mCommodites[0].CommodityStatus == Mall.eCommodityStatus.Valid));
                Mall.CommodityItem pet = ExchangeMgr.Instance.CurStallData.mCommodites[0];
                BootedClient.Do("click closeBtn");
                BootedClient.Do("click OperateBtn_Stall");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("props/stall_" + pet.CommodityId) != null));
                BootedClient.Do("click stall_" + pet.CommodityId);
                Assert.True(BootedClient.RunUntil(() => UIManager.Instance.mUIMain.mChat.CanSend(ChannelType.World)));
                BootedClient.Do("click sendBtn");
                Assert.True(second.Shows("offset", $"[url=OnStallClick,{pet.CommodityId},3,{pet.Currency}][00ff00][青蛇]"), second.Output);
                second.Do("click chatPanel/dragObject at offset/item/offset/content#5");
                Assert.True(second.Shows("UI/UITrading/exchange", "page_buy"), second.Output);

                // Blocked from the player menu (the friend recommend list's), the role gets no private
                // line (the client's tip); the friends page's black list lists it, and its key unblocks.
                BootedClient.Do("click functions/UIRelations");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("friends/btnApplyList") != null));
                BootedClient.Do("click btnApplyList");
                BootedClient.Do("type inputName ChatPal");
                BootedClient.Do("click btnSearch");
                Assert.True(BootedClient.RunUntil(() => Label("recommend/list/grid/item0/name") == "ChatPal"));
                BootedClient.Do("click recommend/list/grid/item0/portrait");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btn_AddBlockList") != null));
                BootedClient.Do("click btn_AddBlockList");
                BootedClient.Do("click okBtn");
                Assert.True(BootedClient.RunUntil(() => Relations.KRelationList.Instance.HasRelation(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, "ChatPal")));
                UIManager.Instance.SendChat(ChannelType.Private, "ChatPal", "blocked line");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == "對方在你的黑名單中")));
                BootedClient.Do("click btnCloseFriendsRecommend");
                BootedClient.Do("click contacts/tab");
                BootedClient.Do("click relationTab/3");
                Assert.True(BootedClient.RunUntil(() => Label("contacts/list/grid/item0/name") == "ChatPal"));
                BootedClient.Do("click contacts/list/grid/item0");
                Assert.True(BootedClient.RunUntil(() => Label("blockList/list/grid/item0/name") == "ChatPal"));
                BootedClient.Do("click blockList/list/grid/item0/btnDelete");
                Assert.True(BootedClient.RunUntil(() => !Relations.KRelationList.Instance.HasRelation(Relations.KEPLAYERRELATION_TYPE.emKPLAYERRELATION_TYPE_BLACKLIST, "ChatPal")));
                BootedClient.Do("click UIRelations/closeBtn");
            });
        }

        // The role speaks raised to 49 on the stand-in's console; then it logs out and the account
        // enters with a new role (of another class), at level 1 for the tests after it.
        internal static void AtSpeakingLevel(System.Action speak)
        {
            Assert.True(BootedClient.Server("level " + Player.me.GetNpc().name + " 49"));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetLevel() >= 49));
            try { speak(); }
            finally
            {
                BootedClient.LogOut();
                BootedClient.EnterWithNewRole("Talker" + ++talkers);
            }
        }

        static int talkers;

        // The chat as a player finds it once the system tips of a raise have played out: the level's guide
        // (guide 1, at level 2) hides it as it starts (UINewbieGuide closes every window and the chat), and
        // a tap on the quick chat shows it again.
        static void ChatShown()
        {
            UIChat chat = UIManager.Instance.mUIMain.mChat;
            Assert.True(BootedClient.RunUntil(() => !OpenSysTipsManager.Instance.IsAnimationPlaying && (chat.Hide || chat.transform.localPosition.x == 0)));
            if (chat.Hide)
                BootedClient.Do("click quickChat");
            Assert.True(BootedClient.RunUntil(() => !chat.Hide && chat.transform.localPosition.x == 0));
        }

        // The operation panel opens on its Bag tab, the bag's items to link; closed and opened
        // again, it lists them again.
        [Fact]
        public void OperationPanelListsTheBagWhenOpenedAgain()
        {
            BootedClient.InWorld("chatbag", "ChatBag");
            ChatShown();
            UIChatOperation operation = UIManager.Instance.mUIMain.mChat.mOperation;
            System.Func<bool> listed = () => operation.mPropGrid.GetComponentsInChildren<UIPropItem>().Any(p => p.name.StartsWith("chatOperateItem"));
            BootedClient.Do("click otherBtn");
            Assert.True(BootedClient.RunUntil(listed));
            BootedClient.Frames(30);
            BootedClient.Do("click otherBtn");
            Assert.True(BootedClient.RunUntil(() => !operation.gameObject.activeSelf));
            BootedClient.Do("click otherBtn");
            Assert.True(BootedClient.RunUntil(listed));
            BootedClient.Do("click otherBtn");
        }

        // A private line goes to the role named and comes back to its sender as its own line to
        // that role; one to a role that is not online comes back as a system line instead.
        [Fact]
        public void PrivateLineReachesItsRoleAndComesBack()
        {
            BootedClient.InWorld("whisperer", "Whisperer");
            AtSpeakingLevel(() =>
            {
                using (var second = new SecondPlayer("listener"))
                {
                    second.EnterWorld("listener", "Listener");
                    UIManager.Instance.SendChat(ChannelType.Private, "Listener", "just for you");
                    Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetPrivateChatOriginalData("Listener").Any(
                        c => c.mChatType == ChatManager.ChatType.SelfToOne && c.mChatContent == "just for you")));
                }

                UIManager.Instance.SendChat(ChannelType.Private, "NoSuchRole", "anyone there");
                Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetChat(ChannelType.Systerm).Any(c => c.mChatContent == "NoSuchRole 不在線上")));
                Assert.Empty(ChatManager.instance.GetPrivateChatOriginalData("NoSuchRole"));
            });
        }

        // Held down and let go, the voice key of the chat's IM input records to the selected
        // channel's room, which was joined at the end of the log-in; the message comes back to the
        // room's members and shows in the channel's list.
        [Fact]
        public void VoiceMessageGoesToTheChannelRoom()
        {
            BootedClient.InWorld("speaker", "Speaker");
            AtSpeakingLevel(() =>
            {
                ChatShown();
                BootedClient.Do("click channelBtn_1");
                BootedClient.Do("click chatMode");
                BootedClient.Do("press imSendBtn");
                BootedClient.RunUntil(() => false, 1);
                BootedClient.Do("release imSendBtn");
                Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetChat(ChannelType.Screen).Any(c => c.mIsIM)));
                BootedClient.Do("click chatMode");
                BootedClient.Do("click channelBtn_0");
            });
        }
    }
}
