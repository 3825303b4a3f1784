using System;
using FendeDex;
using UnityEngine;
using Xunit;
using static Game.Tests.FamilySteps;

namespace Game.Tests
{
    // The family's squads against the stand-in: the positions page (UIFamilyPosition) between two roles.
    public class FamilySquadJobTests
    {
        // The leader makes the second role the first squad's leader, and both see it; the hall's level
        // opens no third squad, and a member may not appoint (the client's checks); the squads' page shows him
        // leading the first squad; the leader dismisses him.
        [Fact]
        public void LeaderAppointsASquadLeader()
        {
            LeaveFamily();
            using var second = new SecondPlayer("squadmate");
            second.EnterWorld("squadmate", "Squaddie30");
            LeadFamilyJoinedBy(second, "小組堂", "Squaddie30");
            Assert.True(BootedClient.RunUntil(() => FamilyManager.Instance.SelfFamily.GetMemberCount() == 2));

            const string page = "family/main/pages/positions/";
            BootedClient.Do("click family/main/pages/tabs/2");
            BootedClient.Do("click " + page + "squad_3/groupLeader_2");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text == "大廳等級不足，該小組尚未開放")));
            BootedClient.Do("click " + page + "squad_1/groupLeader_0");
            Assert.True(BootedClient.RunUntil(() => Label(page + "memberPage/scroll/grid/Item_0/name") == "Squaddie30"));
            BootedClient.Do("click " + page + "memberPage/scroll/grid/Item_0");
            Assert.True(BootedClient.RunUntil(() => Label(page + "squad_1/info/name") == "Squaddie30"));

            foreach (string line in new[] { "click UIFamily/baseWindow/closeBtn", "wait 10", "click functions/UIFamily", "wait 30", "click family/main/pages/tabs/2", "wait 30" })
                second.Do(line);
            Assert.True(second.Shows(page + "squad_1/info", "name  label \"Squaddie30\""));
            second.Do("click " + page + "squad_2/groupLeader_1");
            Assert.True(second.Shows("ScreenTips", "沒有此權限"));

            BootedClient.Do("click family/main/pages/tabs/3");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/squads/group_1/have/leader") == "Squaddie30" && Label("family/main/pages/squads/group_3/closed/label") == "大廳2級開放"));

            // The squad leader invites the leader (the one member in no squad) from his squad's invite page; the
            // leader is asked (FamilyProxy.NotifyGroupInvite, through UIMsgBoxTips) and answers yes as its box
            // does. In the edit mode the squad leader sends him out again. The invite page opens a second time too
            // (its rows are filled while it is still hidden).
            foreach (string line in new[] { "click family/main/pages/tabs/3", "wait 30", "click family/main/pages/squads/group_1/invite", "wait 20",
                "click family/main/pages/squads/invitePage/close", "wait 10", "click family/main/pages/squads/group_1/invite", "wait 20" })
                second.Do(line);
            Assert.True(second.Shows("family/main/pages/squads/invitePage/scroll/grid/Item_0", "name  label \"" + Player.me.GetPlayerName() + "\""));
            second.Do("click family/main/pages/squads/invitePage/scroll/grid/Item_0/invite");
            FamilyMember squadLeader = FamilyManager.Instance.SelfFamily.GetMember(FamilyManager.Instance.SelfFamily.GroupLeaders[0]);
            // The answer counts once the invitation has reached the stand-in: it is given until it does.
            Assert.True(BootedClient.RunUntil(() =>
            {
                FamilyManager.Instance.ReplyGroupInvite(squadLeader.Id, 1);
                return BootedClient.RunUntil(() => FamilyManager.Instance.SelfMember.GroupIdx == 1, 2);
            }));
            foreach (string line in new[] { "wait 30", "click family/main/pages/squads/group_1/EditGroupMember", "wait 10", "click expel_" + FamilyManager.Instance.SelfMember.Id, "wait 10", "click okBtn" })
                second.Do(line);
            Assert.True(BootedClient.RunUntil(() => FamilyManager.Instance.SelfMember.GroupIdx == 0));

            BootedClient.Do("click family/main/pages/tabs/2");
            BootedClient.Do("click " + page + "squad_1/" + BootedClient.Find(page + "squad_1").transform.GetChild(3).name);
            BootedClient.Do("click okBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find(page + "squad_1/none") != null && FamilyManager.Instance.SelfFamily.GroupLeaders[0] == 0));
            LeaveFamily();
        }
    }
}
