using UnityEngine;
using Xunit;

// Issue 7: the start's scenes as a player meets them (the endless run's content: GameplayTests.Job4).
public class StartTests
{
    static int Screen { get { return UIGameplayController.Instance.CurrentlyDisplayedScreen; } }

    [Fact]
    public void EachMenuOfBeforeGameOpensByItsButtonAndComesBack()
    {
        Game.Endless();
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
}
