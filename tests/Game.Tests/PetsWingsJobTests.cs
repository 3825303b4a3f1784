using Xunit;

namespace Game.Tests
{
    // Jobs 19 and 20 in the world against the game server stand-in: the role's pet is summoned and
    // recalled; summoning it twice is refused.
    public class PetsWingsJobTests
    {
        [Fact]
        public void SummonPet()
        {
            BootedClient.InWorld("pets", "Tamer");
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetPetItemData(1) != null, 5));
            PetItem pet = Player.me.mPets.GetPetItemData(1);
            Assert.Equal("白狐", pet.petName);
            Player.me.mPets.Summon(1);
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetSummonedPet() != null, 5));
            Player.me.mPets.Summon(1);
            Assert.True(BootedClient.RunUntil(() => UIScreenTipsShows(StringsMgr.GetString("Error_Summoned")), 5));
            Player.me.mPets.Recall(1);
            Assert.True(BootedClient.RunUntil(() => Player.me.mPets.GetSummonedPet() == null, 5));
        }

        static bool UIScreenTipsShows(string text)
        {
            return System.Array.Exists(BootedClient.Find("ScreenTips").GetComponentsInChildren<UILabel>(), l => l.text == text);
        }
    }
}
