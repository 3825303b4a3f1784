using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Log-out and the map: nothing throws from a log-out to the next entry (a new role of the account on
    // the second server); the world map's picture takes a tap and walks the role there, its city tab
    // teleports to a map of the role's level and refuses one above it.
    [TestCaseOrderer("Game.Tests.ByName", "Game.Tests")]
    public class LogoutWorldMapJobTests
    {
        [Fact]
        public void A_NoExceptionFromLogOutToTheNextEntry()
        {
            BootedClient.InWorld("leaver", "Leaver");
            var exceptions = new List<string>();
            Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) exceptions.Add(text); };
            Application.logMessageReceived += log;
            try
            {
                BootedClient.LogOut();
                BootedClient.Frames(90);   // the world's npcs would be checked every 2 s
                // The account's roles on the first server may fill the role screen (the chat tests make
                // new ones): the next entry is on the second server.
                BootedClient.Do("click btnSelectServer");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("serverGroupId_1") != null));
                BootedClient.Do("click serverGroupId_1");
                Assert.True(BootedClient.RunUntil(() => BootedClient.Find("server_02") != null));
                BootedClient.Do("click server_02");
                BootedClient.EnterWithNewRole("Leaver54");
            }
            finally
            {
                Application.logMessageReceived -= log;
            }
            Assert.Empty(exceptions);
            Assert.Equal("Leaver54", Player.me.GetNpc().name);
        }

        // A tap at the map's centre (scene (32, 32) of map 1101's 64 units) walks the new role (the
        // one A made, level 1) there; the family land (level 2) is refused, map 1102 (level 1) is
        // teleported to; at level 2 the family land is, its world map shows its picture and a tap walks
        // there too, and the transmit window (the map alone) takes the role back.
        [Fact]
        public void B_MapTapWalksAndCityTeleports()
        {
            BootedClient.InWorld("leaver", "Leaver");
            Assert.Equal(1, Player.me.GetLevel());
            TapTheWorldMapsCentre(1101);

            BootedClient.Do("click type_1_ReallyWorldMap");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWorldMap/world/cities/city(Clone)#3") != null));
            Assert.Equal("家族領地", BootedClient.Find("cities/city(Clone)#3").GetComponent<City>().CityName.text);
            BootedClient.Do("click cities/city(Clone)#3");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>().Any(l => l.text == "等級不足，無法傳送到該地圖")));
            Assert.True(BootedClient.IsOpen("UIWorldMap"));
            BootedClient.Do("click cities/city(Clone)#2");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1102 && !LevelManager.playerNewWorld));

            Assert.True(BootedClient.Server("level " + Player.me.GetNpc().name + " 2"));
            // The level opens the help system, whose tips and then the level's guide close every window
            // as they start (OpenSysTipsManager.Update, UINewbieGuide): both start before the world map opens.
            Assert.True(BootedClient.RunUntil(() => OpenSystemManager.Instance.IsOpened("UIHelp")));
            Assert.True(BootedClient.RunUntil(() => !OpenSysTipsManager.Instance.IsAnimationPlaying && !BootedClient.IsOpen("UISystemOpentips")));
            Assert.True(BootedClient.RunUntil(() => GameObject.Find("UINewbieGuide/Content/text")?.GetComponent<UILabel>().text == "點擊這裡，看看變強的途徑"));
            BootedClient.Do("click UIWorldMap");
            BootedClient.Do("click type_1_ReallyWorldMap");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UIWorldMap/world/cities/city(Clone)#3") != null));
            BootedClient.Do("click cities/city(Clone)#3");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 3001 && !LevelManager.playerNewWorld));
            TapTheWorldMapsCentre(3001);
            BootedClient.Do("click UIWorldMap/btnClose");

            BootedClient.Do("click UITransmit");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITransmit/options/item_1") != null));
            BootedClient.Do("click UITransmit/options/item_1");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1101 && !LevelManager.playerNewWorld));
        }

        // The world map shows the map's picture (minimap/<MiniMapRes>_w), and a tap at its centre walks the role there.
        static void TapTheWorldMapsCentre(int map)
        {
            Assert.True(BootedClient.RunUntil(() => ResourceManager<TextAsset, GridMapMgr>.GetInstance().GetCurrGridMap() != null, 5));
            BootedClient.Do("click UIWorldMap");
            GameObject mapTex = null;
            Assert.True(BootedClient.RunUntil(() => (mapTex = BootedClient.Find("UIWorldMap/map/view/offset/mapTex")) != null
                && mapTex.GetComponent<UITexture>().mainTexture?.name == map + "_w"));
            BootedClient.Do("click UIWorldMap/map/view/offset/mapTex at UIWorldMap/map/view/offset/marks");
            Assert.True(BootedClient.RunUntil(() => !AutoPath.isAutoPath));
            Vector3 pos = Player.me.GetNpc().GetPosition();
            Assert.InRange(Vector3.Distance(new Vector3(pos.x, 0, pos.z), new Vector3(32, 0, 32)), 0, 2.5f);
        }
    }
}
