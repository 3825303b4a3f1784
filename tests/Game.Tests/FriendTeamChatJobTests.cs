using System;
using System.Linq;
using Relations;
using Xunit;

namespace Game.Tests
{
    // Chat, friends and team between this client and a second player: private chat with a friend picked in
    // the relations window's list, the friend removed from the player menu, and a team line relayed to the
    // team's members, the second role still listed around after the client's npc time-out.
    public class FriendTeamChatJobTests
    {

        static string Text(string path) { return BootedClient.Find(path)?.GetComponent<UILabel>().text; }

        // An earlier test may have put a player of its own in the client's PlayerManager.
        static void InWorldAsItsRole()
        {
            BootedClient.InWorld();
            if (global::Player.me.GetNpc() != GameClient.Instance.mainPlayerNpc) BootedClient.EnterAgain();
        }

        [Fact]
        public void PrivateLineFromTheFriendListReachesTheFriend()
        {
            InWorldAsItsRole();
            string me = global::Player.me.GetPlayerName();
            using var second = new SecondPlayer("pal48");
            second.EnterWorld("pal48", "Palmer");
            second.AtSpeakingLevel("Palmer");
            BootedClient.Do("click functions/UIRelations");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnApplyList") != null));
            BootedClient.Do("click btnApplyList");
            BootedClient.Do("type inputName Palmer");
            BootedClient.Do("click btnSearch");
            Assert.True(BootedClient.RunUntil(() => Text("recommend/list/grid/item0/name") == "Palmer"));
            BootedClient.Do("click item0/btnAdd");
            foreach (string line in new[] { "wait 30", "click functions/UIRelations", "wait 30", "click btnApplyList", "wait 30", "click btnAccept", "wait 30",
                                             "click btnCloseApplyList", "wait 10", "show contacts" })
                second.Do(line);
            Assert.True(second.WaitFor("name  label \"" + me + "\""), second.Output);
            BootedClient.Do("click btnCloseFriendsRecommend");
            Assert.True(BootedClient.RunUntil(() => Text("contacts/list/grid/item0/name") == "Palmer"));

            // The friend picked in the other role's list, a line typed and sent there; this role's chat with
            // the friend holds it.
            foreach (string line in new[] { "click contacts/list/grid/item0", "type privateInput hello-" + me, "click privateSendBtn" })
                second.Do(line);
            Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetPrivateChatOriginalData("Palmer").Any(c => c.mChatContent == "hello-" + me)), second.Output);

            // Removed from the player menu on the friend's portrait: both lists are empty.
            BootedClient.Do("click contacts/list/grid/item0/portrait");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btn_FriendDelRelation") != null));
            BootedClient.Do("click btn_FriendDelRelation");
            Assert.True(BootedClient.RunUntil(() => Text("contacts/title/number") == "(0/100)"));
            Assert.True(second.Shows("contacts", "number  label \"(0/100)\""), second.Output);
            BootedClient.Do("click UIRelations/closeBtn");
            BootedClient.RunUntil(() => !BootedClient.IsOpen("UIRelations"));
        }

        [Fact]
        public void TeamLineReachesEachMember()
        {
            InWorldAsItsRole();
            string me = global::Player.me.GetPlayerName();
            using var second = new SecondPlayer("mate48");
            second.EnterWorld("mate48", "Matilda");
            second.AtSpeakingLevel("Matilda");
            // Past the client's time-out for an npc not synced (6 s of its time) the role is still around.
            BootedClient.Frames(240);
            BootedClient.Do("click functions/UITeam");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITeam")));
            BootedClient.Do("click createBtn");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.IsCaptain()));
            BootedClient.Do("click UITeam/team/info/teammate_1");
            UITeamInvitationItem row = null;
            Assert.True(BootedClient.RunUntil(() => (row = UnityEngine.Object.FindObjectsOfType<UITeamInvitationItem>().FirstOrDefault(
                r => r.mNameLabel.text.Contains("Matilda"))) != null));
            row.mBtn.gameObject.SendMessage("OnClick");
            for (int i = 0; i < 10 && TeamMgr.Instance.GetTeamCount() < 2; i++)
            {
                second.Do("click agreeBtn");
                BootedClient.RunUntil(() => TeamMgr.Instance.GetTeamCount() == 2);
            }
            Assert.Equal(2, TeamMgr.Instance.GetTeamCount());
            BootedClient.Do("click UITeam/baseWindow/closeBtn");

            foreach (string line in new[] { "click channelBtn_2", "type chatInput team-line", "click sendBtn" })
                second.Do(line);
            Assert.True(BootedClient.RunUntil(() => ChatManager.instance.GetChat(ChannelType.Team).Any(c => c.mTarget == "Matilda" && c.mChatContent == "team-line")), second.Output);

            BootedClient.Do("click functions/UITeam");
            BootedClient.Do("click exitTeamBtn");
            BootedClient.RunUntil(() => BootedClient.Find("okBtn") != null);
            BootedClient.Do("click okBtn");
            Assert.True(BootedClient.RunUntil(() => !TeamMgr.Instance.IsInTheTeam()));
            BootedClient.Do("click UITeam/baseWindow/closeBtn");
            BootedClient.RunUntil(() => !BootedClient.IsOpen("UITeam"));
        }
    }
}
