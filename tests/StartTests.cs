using UnityEngine;
using Xunit;

// Issues 7 and 8: the start's scenes as a player meets them, and the endless run's content.
public class StartTests
{
    static int Screen { get { return UIGameplayController.Instance.CurrentlyDisplayedScreen; } }

    static void LoadEndless()
    {
        PlayerPrefs.SetInt("TutoDone", 1);
        Game.Load("Gameplay_Seamless");
    }

    [Fact]
    public void EachMenuOfBeforeGameOpensByItsButtonAndComesBack()
    {
        LoadEndless();
        Assert.Equal((int)PanelName.BeforeGame, Screen);
        var menus = new (string, PanelName)[] {
            ("Characters", PanelName.CharacterSelectAndShop), ("Upgrades", PanelName.CharacterSelectAndShop),
            ("Missions", PanelName.MissionSelect), ("Packs", PanelName.MissionSelectGeneric), ("Lottery", PanelName.LotteryScreen),
            ("Settings", PanelName.InGameSettings), ("Orbs", PanelName.BuyOrbs) };
        foreach (var (button, screen) in menus)
        {
            Game.Do("click", button);
            Assert.Equal((int)screen, Screen);
            Game.Do("click", "Back");
            Assert.Equal((int)PanelName.BeforeGame, Screen);
        }
    }

    // By the movement calls taps and swipes make, the player breaks the gate, keeps to the edge column x = 4 (out of the
    // guards' sight in EASY) and walks on, leaving the shops, until he stands 11 cases into the transition: MEDIUM, night theme.
    [Fact]
    public void EndlessRunSpawnsSectionsAheadAndReachesMediumWithItsTheme()
    {
        LoadEndless();
        MapManager map = MapManager.Instance;
        ThemeTransition transition = null;
        for (int i = 0; i < 300; i++)
        {
            Assert.True(map.CurrentMapLength - PlayerControl.CachedGridCase.z >= 60, "sections spawn ahead");
            if (Screen != (int)PanelName.InGame && Screen != (int)PanelName.BeforeGame)
            {
                Assert.Contains(Screen, new[] { (int)PanelName.SpecialOfferPowerUp, (int)PanelName.SpecialOfferOrbs, (int)PanelName.SpecialOfferTeleport });
                Game.Do("click", "Leave");
            }
            if (transition == null)
            {
                transition = (ThemeTransition)Object.FindObjectOfType(typeof(ThemeTransition));
            }
            if (transition != null && PlayerControl.CachedGridCase.z >= transition.transform.position.z / 9 + 11)
            {
                break;
            }
            if (PlayerControl.CachedGridCase.z > 4 && PlayerControl.CachedGridCase.x < 4)
            {
                PlayerControl.Instance.MoveRight();
            }
            else
            {
                PlayerControl.Instance.MoveForward();
            }
            EngineLoop.Run(0.25f);
        }
        Assert.Equal(4, (int)PlayerControl.CachedGridCase.x);
        Assert.Equal(SectionType.MEDIUM, map.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z).m_SectionType);
        ThemeManager theme = ThemeManager.Instance;
        Assert.True(theme.m_Suns[1].intensity > theme.m_Suns[0].intensity);
        Assert.True(theme.m_ParticleSystems[1].emission.enabled);
        Assert.False(theme.m_ParticleSystems[0].emission.enabled);
    }
}
