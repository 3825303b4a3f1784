using System;
using FendeDex;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The family job against the stand-in's families: the family window opens from the main screen's
    // button on the stand-in's list; a family name the stand-in already has is refused with its tip;
    // the role creates a family and leads it; a second role in its own process applies from its list
    // and the leader accepts it on the applications page.
    public class FamilyJobTests
    {
        [Fact]
        public void FamilyIsCreatedAndASecondRoleJoins()
        {
            BootedClient.InWorld();
            using var second = new SecondPlayer("familymate");
            second.EnterWorld("familymate", "Kinsman14");
            BootedClient.Do("click functions/UIFamily");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIFamily") && Label("family/list/scroll/grid/Item_0/name") == "天下會", 10));

            // A taken name: the stand-in refuses it and says so on the system channel.
            Create("天下會");
            Assert.True(BootedClient.RunUntil(() => Array.Exists(UnityEngine.Object.FindObjectsOfType<UILabel>(), l => l.text.Contains("家族名「天下會」已被使用")), 10));
            Assert.False(FamilyHelper.HaveFamily());

            Create("試煉堂");
            Assert.True(BootedClient.RunUntil(() => FamilyHelper.CheckSelfPosition(FamilyPosition.CAPTAIN) && Label("family/main/leader") != "", 10));
            Assert.Equal("試煉堂", Label("family/main/name"));
            Assert.Equal("大廳 1級", Label("family/main/buildings/b_0/des"));

            // The new family (no money yet) is the last of the three on the second role's list.
            second.Do("click functions/UIFamily");
            Assert.True(Shows(second, "family/list/scroll/grid/Item_2", "試煉堂"));
            second.Do("click family/list/scroll/grid/Item_2");
            second.Do("click family/list/join");
            BootedClient.RunUntil(() => false, 2);
            BootedClient.Do("click family/main/pages/tabs/0");
            Assert.True(BootedClient.RunUntil(() => Label("family/main/pages/applications/scroll/grid/row_0/name") == "Kinsman14", 10));
            BootedClient.Do("click family/main/pages/applications/allacp");
            Assert.True(BootedClient.RunUntil(() => FamilyManager.Instance.SelfFamily.GetMemberIdLst().Count == 2, 10));
            // The second role's window shows its family's pages once opened again.
            second.Do("click UIFamily/baseWindow/closeBtn");
            second.Do("wait 10");
            second.Do("click functions/UIFamily");
            Assert.True(Shows(second, "family/main/members", "2/2/30"));

            FamilyManager.Instance.QuitFamily();
            Assert.True(BootedClient.RunUntil(() => !FamilyHelper.HaveFamily(), 10));
            BootedClient.Do("click UIFamily/baseWindow/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIFamily"), 5));
        }

        static void Create(string name)
        {
            BootedClient.Do("click family/list/create");
            BootedClient.Do("type createPanel/name " + name);
            BootedClient.Do("click createBtn");
        }

        static string Label(string path)
        {
            GameObject go = BootedClient.Find(path);
            return go != null ? go.GetComponent<UILabel>().text : null;
        }

        static bool Shows(SecondPlayer player, string path, string text)
        {
            for (int i = 0; i < 10; i++)
            {
                player.Do("show " + path);
                if (player.WaitFor(text, 2)) return true;
            }
            return false;
        }
    }
}
