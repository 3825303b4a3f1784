using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The map jobs against the game server stand-in: the start map with its data and the synced
    // place, the world map's auto path to an NPC, and the trap that leads to the second map.
    [TestCaseOrderer("Game.Tests.ByName", "Game.Tests")]
    public class MapJobTests
    {
        // The role enters map 1101: its grid map and NPC places are loaded, and the player stands
        // where the stand-in syncs it (its born place, scene (20, 20)).
        [Fact]
        public void A_PlayerStandsOnTheStartMapAtTheSyncedPlace()
        {
            BootedClient.InWorld("mapper", "Mapper");
            Assert.True(BootedClient.RunUntil(() => ResourceManager<TextAsset, GridMapMgr>.GetInstance().GetCurrGridMap() != null, 5));
            Assert.Equal(1101, LevelManager.currentMapId);
            Assert.Equal("Elder", MapManager.Instance.GetNpcPos(1101, 1001).name);
            Vector3 pos = Player.me.GetNpc().GetPosition();
            Assert.Equal(20f, pos.x, 1);
            Assert.Equal(20f, pos.z, 1);
        }
    
        // The world map lists the map's NPCs; choosing one walks the player there, the client's
        // moves keep the stand-in's place, and the drawn path is cleared on arrival.
        [Fact]
        public void B_WorldMapAutoPathWalksToTheChosenNpc()
        {
            BootedClient.InWorld("mapper", "Mapper");
            BootedClient.Do("click UIWorldMap");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("npcItem_1001_0") != null));
            Assert.Equal("Smith", BootedClient.Find("npcItem_1002_0/des").GetComponent<UILabel>().text);
            BootedClient.Do("click npcItem_1001_0");
            // Elder stands at server (5120, 3840): scene (40, 30); the path ends 2 units short.
            Assert.True(BootedClient.RunUntil(() => !AutoPath.isAutoPath));
            Vector3 pos = Player.me.GetNpc().GetPosition();
            Assert.InRange(Vector3.Distance(new Vector3(pos.x, 0, pos.z), new Vector3(40, 0, 30)), 0, 2.5f);
            BootedClient.Do("click UIWorldMap/btnClose");
            Assert.False(BootedClient.IsOpen("UIWorldMap"));
        }
    
        // The Gate stands on the map's trap: walking there, the stand-in moves the role through it
        // (WORLD_SYNC, then its place), the client loads map 1102 as a new world and stands at
        // (10, 10); the transmit window takes it back to its landing place (20, 20). A place on a map not in maplist has no route and is refused.
        [Fact]
        public void C_TrapLeadsToTheSecondMap()
        {
            BootedClient.InWorld("mapper", "Mapper");
            if (LevelManager.currentMapId != 1101) B_WorldMapAutoPathWalksToTheChosenNpc();
            AutoPath.GotoPos(new MapPos { mapId = 9999, posX = 5, posY = 5 });
            Assert.False(AutoPath.isAutoPath);
            BootedClient.Do("click UIWorldMap");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("npcItem_1004_0") != null));
            BootedClient.Do("click npcItem_1004_0");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1102 && Placed(10, 10)));
            Assert.Equal("Guard", MapManager.Instance.GetNpcPos(1102, 1003).name);
            if (BootedClient.IsOpen("UIWorldMap")) BootedClient.Do("click UIWorldMap/btnClose");

            // The transmit window's first place takes the role back to the start map (UseUnlimitedTrans).
            BootedClient.Do("click UITransmit");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UITransmit/options/item_1") != null));
            BootedClient.Do("click UITransmit/options/item_1");
            Assert.True(BootedClient.RunUntil(() => LevelManager.currentMapId == 1101 && Placed(20, 20)));
            if (BootedClient.IsOpen("UITransmit")) BootedClient.Do("click UITransmit/btnClose");
        }

        // The map's grid, halved by MergeOptimze (cells twice the size) and saved, loads back at
        // that cell size: cell (10, 10) centres at 21, not 10.5.
        [Fact]
        public void D_MergedGridLoadsBackAtItsCellSize()
        {
            BootedClient.InWorld("mapper", "Mapper");
            Assert.True(BootedClient.RunUntil(() => ResourceManager<TextAsset, GridMapMgr>.GetInstance().GetCurrGridMap() != null, 5));
            string path = System.IO.Path.GetTempFileName();
            GridMap merged = new GridMap(), loaded = new GridMap();
            ResourceManager<TextAsset, GridMapMgr>.GetInstance().GetCurrGridMap().Save(path);
            merged.Load(System.IO.File.ReadAllBytes(path));
            merged.MergeOptimze();
            merged.Save(path);
            loaded.Load(System.IO.File.ReadAllBytes(path));
            System.IO.File.Delete(path);
            Assert.Equal(21f, loaded.GetCellPos(10, 10).x, 2);
        }

        // The map's scene has loaded, the client's script made it a new world (Map.lua) and the
        // first sync there placed the role.
        static bool Placed(float x, float z)
        {
            Vector3 pos = Player.me.GetNpc().GetPosition();
            return !LevelManager.isLoadingMap && !LevelManager.playerNewWorld && Mathf.Abs(pos.x - x) < 0.1f && Mathf.Abs(pos.z - z) < 0.1f;
        }
    }
}
