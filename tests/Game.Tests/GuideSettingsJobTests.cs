using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The newbie guide, system opening and settings in the world against the game server stand-in: a window locked below its level
    // opens once the role reaches it, with the system's tips; the settings' tabs, a volume slider and
    // a personal toggle, saved on closing and read back as a start reads them.
    public class GuideSettingsJobTests
    {
        [Fact]
        public void WindowUnlockedByLevel()
        {
            BootedClient.InWorld("opening", "Opener");
            Assert.Equal(1, Player.me.GetLevel());
            BootedClient.Do("click UIHelp");
            BootedClient.Frames(15);
            Assert.False(BootedClient.IsOpen("UIHelp"));
            // The main screen's next system target (the help's): its details offer no award yet.
            BootedClient.Do("click systemOpen/detailBtn");
            Assert.Equal("等級達到2級開啟", BootedClient.Find("systemOpen/details/condition").GetComponent<UILabel>().text);
            Assert.Null(BootedClient.Find("systemOpen/details/completeBtn"));
            BootedClient.Do("click systemOpen/details/closeBtn");
            Assert.True(BootedClient.Server("level " + Player.me.GetNpc().name + " 2"));
            // The tips show the system's name in their centre, then fly to its button and close.
            Assert.True(BootedClient.RunUntil(() => GameObject.Find("UISystemOpentips/center/table/name")?.GetComponent<UILabel>().text == "幫助"));
            Assert.True(OpenSystemManager.Instance.IsOpened("UIHelp"));
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISystemOpentips")));
            // The level's guide points at the help button; its click opens the window, where the
            // guide's last step finishes it.
            Assert.True(BootedClient.RunUntil(() => GameObject.Find("UINewbieGuide/Content/text")?.GetComponent<UILabel>().text == "點擊這裡，看看變強的途徑"));
            BootedClient.Do("click quan");
            Assert.True(BootedClient.RunUntil(() => GameObject.Find("UINewbieGuide/Content/text")?.GetComponent<UILabel>().text == "這裡是你的戰力，點擊完成引導"));
            Assert.Equal("卡牌", BootedClient.Find("UI/UIHelp/tabs/tabTemplate(Clone)/items/grid/itemTemplate/name").GetComponent<UILabel>().text);
            BootedClient.Do("click quan");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(4407, 1) == 1 && GameObject.Find("UINewbieGuide/Circle") == null));
            BootedClient.Do("click UI/UIHelp/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIHelp")));
            // The level's guide starts from the main screen with the chat hidden; it comes back.
            UIManager.Instance.mUIMain.mChat.Hide = false;
            BootedClient.Frames(30);
            // The target reached, its award (100 銀幣) is taken from the details, once.
            int money = Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI);
            BootedClient.Do("click systemOpen/detailBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("systemOpen/details/completeBtn") != null));
            BootedClient.Do("click systemOpen/details/completeBtn");
            Assert.True(BootedClient.RunUntil(() => Player.me.GetTaskValue(4403, 62) == 1));
            Assert.True(BootedClient.RunUntil(() => Player.me.GetMyECNum(eCurrencyType.EC_TYPE_YINBI) == money + 100));
        }

        [Fact]
        public void SettingSavedAndReadBack()
        {
            BootedClient.InWorld("settings", "Tuner");
            BootedClient.Do("click UISetting");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UISetting/panel_1/music") != null));
            BootedClient.Frames(15);   // the tabs start
            BootedClient.Do("type UISetting/panel_1/music 0.3");
            Assert.Equal("30%", BootedClient.Find("panel_1/music/label").GetComponent<UILabel>().text);
            Assert.Equal(0.3f, ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().MusicVolume, 3);
            // The fifth tab shows the personal panel in place of the first.
            BootedClient.Do("click tab_5");
            Assert.Null(GameObject.Find("UISetting/panel_1"));
            BootedClient.Frames(15);   // its toggles start
            BootedClient.Do("click battleEffect/No");
            Assert.Equal(0, IndividualSetData.Instance.m_displayBattleEffectState);
            BootedClient.Do("click UISetting/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISetting")));
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("OnSetBGMVulume", 1f), 3);
            // A start reads the personal settings back.
            IndividualSetData.Instance.m_displayBattleEffectState = 1;
            IndividualSetData.Instance.InitData();
            Assert.Equal(0, IndividualSetData.Instance.m_displayBattleEffectState);
            BootedClient.Do("click UISetting");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UISetting/panel_1/music") != null));
            Assert.Equal(0.3f, BootedClient.Find("panel_1/music").GetComponent<UISlider>().value, 3);
            BootedClient.Do("click UISetting/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISetting")));
        }

        // The settings' account page (UIAccountInfoSet): with no store payments (the sign-in
        // module's stand-in) the official account opens UIBindAccount; binding goes to the module,
        // which leaves the role where it is.
        [Fact]
        public void AccountPageOpensBindAccount()
        {
            BootedClient.InWorld("settings", "Tuner");
            BootedClient.Do("click UISetting");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UISetting/panel_1/accountBtn") != null));
            BootedClient.Do("click accountBtn");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("panel_1/account/btns/officialAccount") != null));
            BootedClient.Do("click officialAccount");
            Assert.True(BootedClient.RunUntil(() => BootedClient.IsOpen("UIBindAccount") && BootedClient.Find("UIBindAccount/ios/bindBtn") != null));
            BootedClient.Do("click UIBindAccount/ios/bindBtn");
            Assert.Equal("InGameState", StateManager.Instance.CurrentStateName);
            BootedClient.Do("click UIBindAccount/closeBtn");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UIBindAccount")));
            BootedClient.Do("click UISetting/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISetting")));
        }
    }
}
