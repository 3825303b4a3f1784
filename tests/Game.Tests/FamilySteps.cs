using System;
using System.Linq;
using FendeDex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The family tests' shared steps: a family made and joined between two roles, the family left, and
    // what the windows show, here or in a second player.
    static class FamilySteps
    {
        // The second role makes the family; this role applies from its list and the second accepts it.
        public static void JoinFamilyOf(SecondPlayer second, string name)
        {
            if (FamilyHelper.HaveFamily())
            {
                FamilyManager.Instance.QuitFamily();
                BootedClient.RunUntil(() => !FamilyHelper.HaveFamily());
            }
            second.Do("click functions/UIFamily");
            Assert.True(second.Shows("family/list/create", "create  sprite"));
            foreach (string line in new[] { "click family/list/create", "type createPanel/name " + name, "click createBtn" })
                second.Do(line);
            Assert.True(second.Shows("family/main/name", "name  label \"" + name + "\""), second.Output);
            BootedClient.Do("click functions/UIFamily");
            string item = null;
            Assert.True(BootedClient.RunUntil(() => (item = Enumerable.Range(0, 8).Select(i => "family/list/scroll/grid/Item_" + i).FirstOrDefault(i => Label(i + "/name") == name)) != null));
            BootedClient.Do("click " + item);
            int notices = Notices(name);
            BootedClient.Do("click family/list/join");
            BootedClient.RunUntil(() => Notices(name) > notices);
            second.Do("click family/main/pages/tabs/0");
            Assert.True(second.Shows("family/main/pages/applications/scroll/grid/row_0/name", "name  label \"" + Player.me.GetPlayerName() + "\""));
            second.Do("click family/main/pages/applications/allacp");
            Assert.True(BootedClient.RunUntil(() => FamilyHelper.HaveFamily()));
            BootedClient.Do("click UIFamily/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFamily")));
        }

        // This role makes the family from the family window; the second role applies from its list and this
        // one accepts it on the applications page.
        public static void LeadFamilyJoinedBy(SecondPlayer second, string name, string role)
        {
            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFamily") && Label("family/list/scroll/grid/Item_0/name") != null));
            Create(name);
            Assert.True(BootedClient.RunUntil(() => Label("family/main/name") == name));

            second.Do("click functions/UIFamily");
            Assert.True(second.Shows("family/list/scroll/grid", name));
            string[] shown = second.Output.Split('\n');
            int row = Array.FindLastIndex(shown, l => l.Contains(name));
            int applications = FendeDex.UIFamilyApplicationPage.dataCnt;
            second.Do("click family/list/scroll/grid/" + shown[Array.FindLastIndex(shown, row, l => l.Contains("Item_"))].Trim().Split(' ')[0]);
            second.Do("click family/list/join");
            BootedClient.RunUntil(() => FendeDex.UIFamilyApplicationPage.dataCnt > applications);
            BootedClient.Do("click family/main/pages/tabs/0");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/applications/scroll/grid/row_0/name") == role));
            BootedClient.Do("click family/main/pages/applications/allacp");
        }

        // The role leaves any family it is in (a leader dissolves it) and closes the family window.
        public static void LeaveFamily()
        {
            BootedClient.InWorld();
            if (FamilyHelper.HaveFamily())
            {
                if (FamilyHelper.CheckSelfPosition(FamilyPosition.CAPTAIN))
                    FamilyManager.Instance.DissolveFamily();
                else
                    FamilyManager.Instance.QuitFamily();
                Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily()));
            }
            if (BootedClient.IsOpen("UIFamily"))
                BootedClient.Do("click UIFamily/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFamily")));
        }

        // The system's notices of an application to the family of that name, on any channel.
        static int Notices(string family)
        {
            return Enum.GetValues(typeof(ChannelType)).Cast<ChannelType>().Sum(c => ChatManager.instance.GetChat(c)?.Count(m => m.mChatContent != null && m.mChatContent.Contains("「" + family + "」")) ?? 0);
        }

        public static void Create(string name)
        {
            BootedClient.Do("click family/list/create");
            BootedClient.Do("type createPanel/name " + name);
            BootedClient.Do("click createBtn");
        }

        public static string Label(string path)
        {
            GameObject go = BootedClient.Find(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }
    }
}
