// Screen ids: the indexes of UIGameplayController.m_Screens

public enum PanelName
{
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
