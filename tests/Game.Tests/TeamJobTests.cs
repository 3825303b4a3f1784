using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The team job against the stand-in's teams: the team window opens from the main screen's
    // button, a team is made there (a second create, while the answer to the first is on its way,
    // is refused by the server's rule and told in the message box), and a second role in its own
    // process, invited from the window's list of players around, accepts in its invite box and leads
    // once the captain leaves.
    public class TeamJobTests
    {
        [Fact]
        public void TeamIsCreatedAndASecondCreateIsRefused()
        {
            InWorldAsItsRole();
            OpenTeamWindow();
            BootedClient.Do("click createBtn");
            BootedClient.Do("click createBtn");

            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.IsCaptain()));
            string name = GameClient.Instance.mainPlayerNpc.name;
            Assert.Contains(name, Window().mTeammates[0].mTitleInfoLabel.text);
            Assert.True(BootedClient.Find("taskTeam/team/captain").activeSelf);
            Assert.True(BootedClient.RunUntil(() => MessageBox() == "[9b5c25]玩家本身已經屬於某一支隊伍[-]"));
            BootedClient.Do("click okBtn");

            LeaveAndClose();
        }

        [Fact]
        public void SecondRoleJoinsByInvite()
        {
            InWorldAsItsRole();
            using var second = new SecondPlayer("teammate");
            second.EnterWorld("teammate", "Mate29");
            OpenTeamWindow();
            BootedClient.Do("click createBtn");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.IsCaptain()));

            // An empty slot opens the list of players around; the second role's row invites it.
            BootedClient.Do("click UITeam/team/info/teammate_1");
            UITeamInvitationItem row = null;
            Assert.True(BootedClient.RunUntil(() => (row = Array.Find(Window().mInviteObj.GetComponentsInChildren<UITeamInvitationItem>(),
                r => r.mNameLabel.text.Contains("Mate29"))) != null));
            row.mBtn.gameObject.SendMessage("OnClick");

            Assert.True(second.Shows("teamInviteBox", GameClient.Instance.mainPlayerNpc.name + "[-]邀請你加入隊伍"));
            second.Do("click agreeBtn");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.GetTeamCount() == 2));
            Assert.Contains("Mate29", Window().mTeammates[1].mTitleInfoLabel.text);
            Assert.True(second.Shows("taskTeam", "[00ffff]" + GameClient.Instance.mainPlayerNpc.name + "[-]"));
            // The member taps the captain's slot on its main screen: the menu is the captain's.
            second.Do("click taskTeam/team/teamates/teammate_0");
            Assert.True(second.Shows("taskTeam", "申請隊長"));

            // The captain leaves: the other role, made captain before it reads the leaving, is told only that it leads.
            LeaveAndClose();
            Assert.True(second.Shows("ScreenTips", "你成為了隊長"));
            Assert.True(second.Shows("ScreenTips", GameClient.Instance.mainPlayerNpc.name + "離開了隊伍"));
            Assert.DoesNotContain("你不再是隊長", second.Output);

            // Captain alone, the second role invites this one from its player menu (on the friend
            // recommend list's row); this client's invite box joins its team.
            foreach (string line in new[] { "click functions/UIRelations", "wait 30", "click btnApplyList", "wait 30", "type inputName " + GameClient.Instance.mainPlayerNpc.name,
                                             "click btnSearch", "wait 30", "click recommend/list/grid/item0/portrait", "wait 20", "click btn_InviteTeam" })
                second.Do(line);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("teamInviteBox/agreeBtn") != null));
            BootedClient.Do("click teamInviteBox/agreeBtn");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.GetTeamCount() == 2 && !TeamMgr.Instance.IsCaptain()));
            OpenTeamWindow();
            LeaveAndClose();

            // In no team again, this role asks to join the second's from its player menu (申請入隊,
            // btn_Rotetion_Invite); the captain's auto accept takes it in.
            BootedClient.Do("click functions/UIRelations");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btnApplyList") != null));
            foreach (string line in new[] { "click btnApplyList", "type inputName Mate29", "click btnSearch" })
                BootedClient.Do(line);
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("recommend/list/grid/item0/name")?.GetComponent<UILabel>().text == "Mate29"));
            BootedClient.Do("click recommend/list/grid/item0/portrait");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("btn_Rotetion_Invite") != null));
            BootedClient.Do("click btn_Rotetion_Invite");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.GetTeamCount() == 2 && !TeamMgr.Instance.IsCaptain()));
            BootedClient.Do("click UIRelations/closeBtn");
            OpenTeamWindow();
            LeaveAndClose();
        }

        // A second role asks to join from the search list's applyBtn: with auto accept off, the
        // captain's apply page lists it, and Agree makes it a member.
        [Fact]
        public void CaptainAgreesToAnApplication()
        {
            InWorldAsItsRole();
            using var second = new SecondPlayer("asker");
            second.EnterWorld("asker", "Asker62");
            OpenTeamWindow();
            BootedClient.Do("click createBtn");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.IsCaptain()));
            bool auto = TeamMgr.Instance.AutoAcceptApply;
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("team/info/autoAcceptToggle") != null));
            if (auto)
                BootedClient.Do("click autoAcceptToggle");
            Assert.True(BootedClient.RunUntil(() => !TeamMgr.Instance.AutoAcceptApply));

            // The search lists every team of the stand-in (earlier tests' teams stay): the asker picks
            // this captain's row by its name, the template's row first, then its copies (named "").
            string captain = "隊伍: [-][29356D]" + GameClient.Instance.mainPlayerNpc.name + "[-]";
            second.Do("click functions/UITeam");
            Assert.True(second.Shows("search/teamView/teams", captain));
            string shown = second.Output;
            shown = shown.Substring(0, shown.LastIndexOf(captain));
            int row = shown.Substring(shown.LastIndexOf("> show search/teamView/teams")).Split("隊伍: [-][29356D]").Length - 1;
            second.Do(row == 0 ? "click search/teamView/teams/team/applyBtn" : "click search/teamView/teams//applyBtn#" + row);
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.ValidApplyInfo.Count == 1));
            Assert.Equal(1, TeamMgr.Instance.GetTeamCount());
            BootedClient.Do("click type_1_TeamApply");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("team/apply/grid/applyItem/agreeBtn") != null));
            Assert.Contains("Asker62", BootedClient.Find("team/apply/grid/applyItem/name").GetComponent<UILabel>().text);
            BootedClient.Do("click agreeBtn");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.GetTeamCount() == 2));

            BootedClient.Do("click type_0_TeamInfo");
            if (auto)
                BootedClient.Do("click autoAcceptToggle");
            LeaveAndClose();
        }

        // The captain alone taps the main screen's first empty slot: it opens the team window.
        [Fact]
        public void MainScreenEmptySlotOpensTheTeamWindow()
        {
            InWorldAsItsRole();
            OpenTeamWindow();
            BootedClient.Do("click createBtn");
            Assert.True(BootedClient.RunUntil(() => TeamMgr.Instance.IsCaptain()));
            BootedClient.Do("click UITeam/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITeam")));
            BootedClient.Do("click taskTeam/team/teamates/teammate_0");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITeam")));
            LeaveAndClose();
        }

        // An earlier test may have put a player of its own in the client's PlayerManager: the role
        // then logs out to the login screen and enters again, which makes it the client's own again.
        static void InWorldAsItsRole()
        {
            BootedClient.InWorld();
            if (Player.me.GetNpc() != GameClient.Instance.mainPlayerNpc) BootedClient.EnterAgain();
        }

        static UITeamInfo Window() { return BootedClient.Find("UITeam/team").GetComponent<UITeamInfo>(); }

        static void OpenTeamWindow()
        {
            BootedClient.Do("click functions/UITeam");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UITeam")));
        }

        static string MessageBox()
        {
            UIMsgBox box = Array.Find(UnityEngine.Object.FindObjectsOfType<UIMsgBox>(), b => b.mContent.gameObject.activeInHierarchy);
            return box != null ? box.mContent.text : null;
        }

        // Leaves the team through the window and the message box, and closes the window.
        static void LeaveAndClose()
        {
            BootedClient.Do("click exitTeamBtn");
            BootedClient.RunUntil(() => MessageBox() != null);
            BootedClient.Do("click okBtn");
            Assert.True(BootedClient.RunUntil(() => !TeamMgr.Instance.IsInTheTeam()));
            BootedClient.Do("click UITeam/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UITeam")));
        }
    }
}
