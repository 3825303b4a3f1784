using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 26 and 27 in the world against the game server stand-in: the settings' tabs, a volume
    // slider and a personal toggle, saved on closing and read back as a start reads them.
    public class GuideSettingsJobTests
    {
        [Fact]
        public void SettingSavedAndReadBack()
        {
            BootedClient.InWorld("settings", "Tuner");
            BootedClient.Do("click UISetting");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UISetting/panel_1/music") != null, 5));
            BootedClient.RunUntil(() => false, 0.5);   // the tabs start
            BootedClient.Do("type UISetting/panel_1/music 0.3");
            Assert.Equal("30%", BootedClient.Find("panel_1/music/label").GetComponent<UILabel>().text);
            Assert.Equal(0.3f, ResourceManager<AudioClip, SoundEffectMgr>.GetInstance().MusicVolume, 3);
            // The fifth tab shows the personal panel in place of the first.
            BootedClient.Do("click tab_5");
            Assert.Null(GameObject.Find("UISetting/panel_1"));
            BootedClient.RunUntil(() => false, 0.5);   // its toggles start
            BootedClient.Do("click battleEffect/No");
            Assert.Equal(0, IndividualSetData.Instance.m_displayBattleEffectState);
            BootedClient.Do("click UISetting/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISetting"), 5));
            Assert.Equal(0.3f, PlayerPrefs.GetFloat("OnSetBGMVulume", 1f), 3);
            // A start reads the personal settings back.
            IndividualSetData.Instance.m_displayBattleEffectState = 1;
            IndividualSetData.Instance.InitData();
            Assert.Equal(0, IndividualSetData.Instance.m_displayBattleEffectState);
            BootedClient.Do("click UISetting");
            Assert.True(BootedClient.RunUntil(() => BootedClient.Find("UISetting/panel_1/music") != null, 5));
            Assert.Equal(0.3f, BootedClient.Find("panel_1/music").GetComponent<UISlider>().value, 3);
            BootedClient.Do("click UISetting/Close");
            Assert.True(BootedClient.RunUntil(() => !BootedClient.IsOpen("UISetting"), 5));
        }
    }
}
