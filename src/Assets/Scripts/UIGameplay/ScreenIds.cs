// Screen ids: the indexes of UIGameplayController.m_Screens, and the other names the code gives them

public enum PanelName
{
    /// <summary>
    /// Look casts the displayed index back to this enum to print it, so each value must match its
    /// screen's place in m_Screens.
    /// </summary>
    BeforeGame = 0,
    InGame = 1,
    PauseMenu = 2,
    GameOver = 3,
    MissionSelect = 4,          // the missions of one pack
    Continue = 5,
    CharacterSelectAndShop = 6,
    LotteryScreen = 7,
    MissionSelectGeneric = 8,   // the mission packs
    SuccessMission = 9,
    SpecialOfferTeleport = 10,
    SpecialOfferPowerUp = 11,
    LoadScene = 12,
    SpecialOfferOrbs = 13,
    Rate = 14,
    InGameSettings = 15,
    BuyOrbs = 16,
    TutorialEndScreen = 17
}

public static class UIScreen
{
    /// <summary>
    /// Each alias below resolves to an enum value, so Mission_Rate is 14 and LOADING is 12, and it
    /// follows any renumbering of the enum.
    /// </summary>
    public const int Mission_Select = (int)PanelName.MissionSelect;
    public const int Mission_Rate = (int)PanelName.Rate;
    public const int PowerUp_Shop = (int)PanelName.SpecialOfferPowerUp;
    public const int Teleport_Shop = (int)PanelName.SpecialOfferTeleport;
}

public static class ScreenName
{
    public const int Shop_Help = (int)PanelName.SpecialOfferOrbs;
}

public static class GameScreen
{
    public const int LOADING = (int)PanelName.LoadScene;
}

namespace UI.Screen
{
    public static class ScreenType
    {
        public const int TUTO_END = (int)PanelName.TutorialEndScreen;
    }
}
