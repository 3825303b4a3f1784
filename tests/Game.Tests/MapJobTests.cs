using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The map jobs against the game server stand-in: the start map with its data and the synced place.
    public class MapJobTests
    {
        // The role enters map 1101: its grid map and NPC places are loaded, and the player stands
        // where the stand-in syncs it (its born place, scene (20, 20)).
        [Fact]
        public void PlayerStandsOnTheStartMapAtTheSyncedPlace()
        {
            BootedClient.InWorld("mapper", "Mapper");
            Assert.True(BootedClient.RunUntil(() => ResourceManager<TextAsset, GridMapMgr>.GetInstance().GetCurrGridMap() != null, 5));
            Assert.Equal(1101, LevelManager.currentMapId);
            Assert.Equal("Elder", MapManager.Instance.GetNpcPos(1101, 1001).name);
            Vector3 pos = Player.me.GetNpc().GetPosition();
            Assert.Equal(20f, pos.x, 1);
            Assert.Equal(20f, pos.z, 1);
        }
    }
}
