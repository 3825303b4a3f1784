using UnityEngine;
using Xunit;
using YouMe;

namespace Game.Tests
{
    // The IM chat: the main player, known by name as the NPC and current-player syncs make it, says a
    // line in the anchor's room; IMManager signs in under that name, joins the room and sends it, and
    // on the next frames the line comes back as a chat of the ChatRoom channel.
    public class ChatTests
    {
        [Fact]
        public void AnchorRoomTextArrivesInChatRoomChannel()
        {
            // The booted client's player and manager come back afterwards, for the tests in the world.
            PlayerManager booted = PlayerManager.Instance;
            Player bootedMe = Player.me;
            try { Chat(); }
            finally
            {
                typeof(PlayerManager).GetField("instance_", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, booted);
                Player.me = bootedMe;
            }
        }

        void Chat()
        {
            Npc npc = new Npc();
            npc.name = "Lin";
            npc.level = 12;
            new PlayerManager();
            PlayerManager.Instance.AttachPlayer(101, 7, npc);
            PlayerManager.Instance.SetMe(7);
            YouMeVoiceAPI.GetInstance().Init("key", "secret");
            YouMeVoiceAPI.GetInstance().JoinChannelSingleMode(npc.name, "anchor_1");

            IMManager.Instance.ChatToAnchorRoom("hello room");
            for (int i = 0; i < 3; i++)
                EngineLoop.Tick(1f / 30f);

            var chats = ChatManager.instance.GetChat(ChannelType.ChatRoom);
            Assert.Single(chats);
            Assert.Equal("hello room", chats[0].mChatContent);
            Assert.Equal("Lin", chats[0].mTarget);
            Assert.Equal(12, chats[0].mLvl);
        }
    }
}
