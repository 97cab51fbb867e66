/*
 * Builds the gameplay canvas in code: one panel per PanelName value, a money overlay, widgets over
 * the game, and a tutorial widget in mission mode. Screen builds each panel and wires its buttons
 * through lambdas to methods on the panel or the button component. Show, Back and BackButton move
 * between screens by PanelName index. Build must store the player's costumes first, because the
 * character and lottery screens make carousel views of them through CostumeView. Displayer,
 * Mobile, Keys and Carousel make the widgets that several panels reuse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// The gameplay scenes' canvas as UIGameplayController reads it: m_Screens in PanelName order, the money overlay, widgets and buttons.
public static class GameplayUI
{
    /// <summary>
    /// Set by Build before any Screen call; the character select and lottery cases read it.
    /// </summary>
    static List<CharacterCostume> costumes;

    /// <summary>
    /// The screen index equals (int)PanelName because Build adds m_Screens in enum order.
    /// </summary>
    static void Show(int n) { UIGameplayController.Instance.ShowScreen(n); }
    static void Back() { UIGameplayController.Instance.ShowPreviousScreen(); }
    static void BackButton(Transform panel, PanelName from)
    {
        // The back button stores the screen it leaves as an int.
        Kit.Btn<Button_ShowPreviousScreen>("Back", panel, b => b.Action()).CurrentScreenToBackFrom = (int)from;
    }

    public static GameObject Build(List<CharacterCostume> playerCostumes, Transform player, Camera camera, bool missionMode)
    {
        costumes = playerCostumes;
        GameObject root = new GameObject("UI");
        RectTransform canvas = root.AddComponent<RectTransform>();
        // An 800 by 1280 portrait size.
        canvas.sizeDelta = new Vector2(800, 1280);
        UIGameplayController ui = root.AddComponent<UIGameplayController>();
        ui.TransitionSoundFX.Add(Kit.Clip("Swipe"));
        ui.AnimationDuration = 0.5f;
        Kit.Make<EventSystem>("EventSystem", root.transform);

        // Enum.GetValues returns values sorted by number, so m_Screens[(int)p] is panel p as long
        // as PanelName's values run 0, 1, 2 with no gaps.
        foreach (PanelName p in Enum.GetValues(typeof(PanelName)))
        {
            ui.m_Screens.Add(Screen(p, root.transform));
        }

        // money overlay, shown over the menus
        OverlayMoneyWidget overlay = Kit.Ui<OverlayMoneyWidget>("MoneyOverlay", root.transform);
        MoneyWidget money = Kit.Ui<MoneyWidget>("Money", overlay.transform);
        money.mainWidget = true;
        money.m_MoneyCount = Kit.Label("MoneyCount", money.transform, "0");
        overlay.MoneyWidgetGO = money.gameObject;
        Kit.Btn<Button_ShowPanelBuyOrbs>("Orbs", overlay.transform, b => b.Action());
        ui.m_Overlays.Add(overlay);

        // widgets over the game
        Kit.Ui<Text>("OrbReward", root.transform).gameObject.AddComponent<OrbRewardWidget>();
        UIFollowGameObject followUi = Kit.Ui<UIFollowGameObject>("PlayerFollower", root.transform);
        followUi.TransformToFollow = player;
        followUi.FollowGameObject = true;
        // The power-up timer sits under the follower that tracks the player transform.
        PowerUpTimer timer = Kit.Ui<PowerUpTimer>("PowerUpTimer", followUi.transform);
        timer.m_FollowGOScript = followUi;
        timer.m_Text = Kit.Label("Time", timer.transform, "");
        FXManager fx = Kit.Ui<FXManager>("FX", root.transform);
        fx.GameCamera = camera;
        // The heavy screen shake is an Animation component on the game camera itself.
        fx.heavyScreenshake = camera.gameObject.AddComponent<Animation>();
        Kit.Ui<DEBUG_FPSWidget>("FPS", root.transform);
        Kit.Ui<DEBUG_GridInformation>("GridInformation", root.transform).DEBUG_ShowDebugInfo = true;
        // The tutorial manager and its finger sprite exist only in mission mode.
        if (missionMode)
        {
            TutoManager tuto = Kit.Ui<TutoManager>("Tutorial", root.transform);
            tuto.fingerSprite = Kit.Ui<Image>("Finger", tuto.transform).gameObject;
        }

        Kit.FillAll(root);
        return root;
    }

    static Panel Screen(PanelName p, Transform canvas)
    {
        string name = p.ToString();
        Transform t;
        Panel panel;
        switch (p)
        {
            case PanelName.BeforeGame:
                panel = Kit.Ui<Panel>(name, canvas);
                t = panel.transform;
                panel.ShowMoneyWidget = true;
                Kit.Btn<Button_CharacterMenu>("Characters", t, b => b.Action());
                Kit.Btn<Button_ShowUpgradeScreen>("Upgrades", t, b => b.Action());
                Kit.Btn<button_ShowMissionSelect>("Missions", t, b => b.Action());
                // Packs opens the generic mission select directly, with no button component.
                Kit.Btn("Packs", t, () => Show((int)PanelName.MissionSelectGeneric));
                // The lottery button's click shows LotteryScreen directly instead of calling a
                // method on the button.
                Kit.Btn<Button_ChangeMaterialIfEnoughMoney>("Lottery", t, b => Show((int)PanelName.LotteryScreen));
                Kit.Btn<Button_DailyOffer>("DailyOffer", t, b => b.Action());
                Kit.Btn<Button_ShowLeaderboard>("Leaderboard", t, b => b.Action());
                Kit.Btn("Settings", t, () => Show((int)PanelName.InGameSettings));
                Kit.Btn<Button_StartEndless>("Endless", t, b => b.Action());
                return panel;

            case PanelName.InGame:
                PanelInGame inGame = Kit.Ui<PanelInGame>(name, canvas);
                t = inGame.transform;
                Kit.Btn<Button_PauseInGame>("Pause", t, b => b.Action());
                Button_AvailablePowerUp pu = Kit.Btn<Button_AvailablePowerUp>("PowerUp", t, b => b.Action());
                pu.m_DisplayedPowerUpIcon = Kit.Ui<Image>("Power Up Icon", pu.transform);
                Kit.Btn<Button_TriggerSpecialAbility>("Ability", t, b => b.Action());
                ScoreWidget score = Kit.Ui<ScoreWidget>("Score", t);
                score.m_ScoreCount = Kit.Label("ScoreCount", score.transform, "0");
                // The in-game displayer follows running challenge 1, and its chest button asks the
                // in-game panel to open the reward.
                inGame.m_ChallengeDisplayer = Displayer("Challenge", t, 1);
                Kit.Btn("ChallengeChest", inGame.m_ChallengeDisplayer.transform, () => PanelInGame.Instance.TryOpenReward());
                return inGame;

            case PanelName.PauseMenu:
                PanelPauseMenu pause = Kit.Ui<PanelPauseMenu>(name, canvas);
                t = pause.transform;
                // Three displayers, for running challenges 1 to 3.
                for (int i = 1; i <= 3; i++)
                {
                    pause.ChallengeDisplayers.Add(Displayer("Challenge" + i, t, i));
                }
                // Resume goes back to whichever screen was shown before the pause menu.
                Kit.Btn("Resume", t, Back);
                Kit.Btn("Settings", t, () => Show((int)PanelName.InGameSettings));
                Kit.Btn<DEBUG_ButtonRetry>("Retry", t, b => b.Action());
                return pause;

            case PanelName.GameOver:
                PanelGameOver over = Kit.Ui<PanelGameOver>(name, canvas);
                t = over.transform;
                over.ShowMoneyWidget = true;
                over.m_ChallengeDisplayer1 = Mobile("Challenge1", t, 1);
                over.m_ChallengeDisplayer2 = Mobile("Challenge2", t, 2);
                over.m_ChallengeDisplayer3 = Mobile("Challenge3", t, 3);
                over.Button_Leaderboard = Kit.Btn<Button_ShowLeaderboard>("Leaderboard", t, b => b.Action()).gameObject;
                // Menu leads to the generic pack select.
                over.Button_Menu = Kit.Btn("Menu", t, () => Show((int)PanelName.MissionSelectGeneric)).gameObject;
                over.signInButton = Kit.Btn<Button_SignInOutGoogle>("SignIn", t, b => b.Action());
                // SIGNIN and signInButton refer to the same object.
                over.SIGNIN = over.signInButton.gameObject;
                over.FEATURES = Kit.Ui<RectTransform>("FEATURES", t).gameObject;
                Kit.Btn<Button_ShareScreenshot>("Share", over.FEATURES.transform, b => b.Action());
                Kit.Btn<DEBUG_ButtonRetry>("Retry", t, b => b.Action());
                return over;

            case PanelName.MissionSelect:
                PanelMissionSelect missions = Kit.Ui<PanelMissionSelect>(name, canvas);
                t = missions.transform;
                missions.m_KeysWidget = Keys(t);
                missions.MissionCarousel = Carousel("MissionCarousel", t);
                // Two mission buttons, matching the two missions Content builds for each pack.
                for (int i = 0; i < 2; i++)
                {
                    // The click stores the displayed pack in GameplayScene.LaunchedPack before
                    // starting, so the next scene Build gives MapManager that pack as
                    // AllMissionsPack.
                    CI_Mission ci = Kit.Btn<CI_Mission>("Mission" + (i + 1), missions.MissionCarousel.transform, c => { GameplayScene.LaunchedPack = missions.PackToDisplay; c.StartMissionNow(); });
                    ci.Name = "MISSION " + (i + 1);
                    missions.MissionCarousel.m_ElementsInCarousel.Add(ci);
                }
                Kit.Btn<Button_StartEndless>("Endless", t, b => b.Action());
                BackButton(t, p);
                return missions;

            case PanelName.Continue:
                PanelContinue cont = Kit.Ui<PanelContinue>(name, canvas);
                t = cont.transform;
                cont.CountdownText = Kit.Label("Countdown", t, "5");
                Kit.Btn("Continue", t, () => cont.TryContinue());
                Kit.Btn("NoThanks", t, () => cont.CancelContinue());
                return cont;

            case PanelName.CharacterSelectAndShop:
                PanelCharacterSelect select = Kit.Ui<PanelCharacterSelect>(name, canvas);
                t = select.transform;
                select.ShowMoneyWidget = true;
                select.CharacterCarousel = Carousel("CostumeCarousel", t);
                foreach (CharacterCostume c in costumes)
                {
                    CarouselCharacterCostume cc = CostumeView(c, select.CharacterCarousel.transform);
                    select.CharacterCarousel.m_ElementsInCarousel.Add(cc.GetComponent<CarouselElement>());
                    select.CostumesInUI.Add(cc);
                }
                Carousel carousel = select.CharacterCarousel;
                // Every scroll move refreshes the costume information.
                carousel.m_ScrollRect.onValueChanged.AddListener(v => select.UpdateUI());
                Kit.Btn("Next", t, () => carousel.SnapToNext());
                Kit.Btn("Previous", t, () => { carousel.setScroll(carousel.m_ScrollRect.horizontalNormalizedPosition - 0.01f); carousel.SnapToPrevious(); }); // a short drag back
                select.m_BuyEquipButton = Kit.Label("EquipText", Kit.Btn("Equip", t, () => select.TryValidateCharacterSelection()).transform, "");
                select.m_UseACodeField = Kit.Ui<InputField>("Code", t);
                // The code is tried when editing ends, with the field's text.
                select.m_UseACodeField.onEndEdit.AddListener(select.TryUnlockCode);
                // Names follow LongRunBonusType order, since (LongRunBonusType)i maps 0 to
                // SPEED_BOOST through 3 to CRITICAL_HIT.
                string[] bonuses = { "Speed", "SecondChance", "MagicChest", "CriticalHit" };
                for (int i = 0; i < bonuses.Length; i++)
                {
                    Button_InvestOrbs invest = Kit.Btn<Button_InvestOrbs>("Invest" + bonuses[i], t, b => b.TryInvest());
                    invest.BonusType = (LongRunBonusType)i;
                    // With the 0.01 per orb set in GameplayScene, each 250 orbs invested add 2.5
                    // to the reward until its cap.
                    invest.Amount = 250;
                    invest.m_RewardText = Kit.Label(bonuses[i] + "Reward", t, "");
                }
                BackButton(t, p);
                return select;

            case PanelName.LotteryScreen:
                PanelLottery lottery = Kit.Ui<PanelLottery>(name, canvas);
                t = lottery.transform;
                lottery.ShowMoneyWidget = true;
                lottery.BuyButtonGO = Kit.Btn("BuyParchment", t, () => lottery.TryBuyParchment()).gameObject;
                Kit.Btn<ParchmentAnimation>("Parchment", t, a => lottery.TryBreakParchment());
                lottery.BackButtonGO = Kit.Btn("Back", t, () => lottery.BackButton()).gameObject;
                lottery.moneyPanel = Kit.Ui<PanelMoneyReward>("MoneyReward", t);
                lottery.costumePanel = Kit.Ui<PanelCostumeReward>("CostumeReward", t);
                // The costume reward panel gets its own view of every costume, separate from the
                // character carousel.
                lottery.costumePanel.costumes = new List<CarouselCharacterCostume>();
                foreach (CharacterCostume c in costumes)
                {
                    lottery.costumePanel.costumes.Add(CostumeView(c, lottery.costumePanel.transform));
                }
                Kit.Btn("EquipReward", lottery.costumePanel.transform, () => lottery.costumePanel.EquipUnlockedCostume());
                lottery.costumePanel.shareScript = Kit.Btn<Button_ShareScreenshot>("ShareReward", lottery.costumePanel.transform, b => b.Action());
                return lottery;

            case PanelName.MissionSelectGeneric:
                panel = Kit.Ui<Panel>(name, canvas);
                t = panel.transform;
                // The generic select is a plain Panel with PanelMissionPackSelect added to the
                // same object.
                PanelMissionPackSelect packs = panel.gameObject.AddComponent<PanelMissionPackSelect>();
                packs.m_KeysWidget = Keys(t);
                packs.MapPacksCarousel = Carousel("PackCarousel", t);
                // One button per pack in Content.Collection, so Content.Register must have run.
                for (int i = 0; i < Content.Collection.MissionPacks.Count; i++)
                {
                    CI_MissionPack ci = Kit.Btn<CI_MissionPack>("Pack" + (i + 1), packs.MapPacksCarousel.transform, c => c.Action());
                    ci.MissionPack = Content.Collection.MissionPacks[i];
                    ci.Name = ci.MissionPack.PackName;
                    packs.MapPacksCarousel.m_ElementsInCarousel.Add(ci);
                    packs.PacksDisplayed.Add(ci);
                }
                Kit.Btn<Button_StartEndless>("Endless", t, b => b.Action());
                BackButton(t, p);
                return panel;

            case PanelName.SuccessMission:
                PanelSuccessMission success = Kit.Ui<PanelSuccessMission>(name, canvas);
                t = success.transform;
                Kit.Btn<Button_NextMission>("NextMission", t, b => b.Action());
                Kit.Btn("Menu", t, () => Show((int)PanelName.MissionSelectGeneric));
                Kit.Btn<Button_StartEndless>("Endless", t, b => b.Action());
                return success;

            case PanelName.SpecialOfferTeleport:
                PanelTeleportShop teleport = Kit.Ui<PanelTeleportShop>(name, canvas);
                t = teleport.transform;
                teleport.ShowMoneyWidget = true;
                Button_SpecialOfferTeleport tOffer = Kit.Btn<Button_SpecialOfferTeleport>("TeleportOffer", t, b => b.TryUseOffer());
                // Index i targets (SectionType)(i + 1): MEDIUM for 250, HARD for 500, EXTREME for
                // 750; EASY has no teleport.
                string[] to = { "Medium", "Hard", "Extreme" };
                for (int i = 0; i < 3; i++)
                {
                    Button_BuyTeleport buy = Kit.Btn<Button_BuyTeleport>("Teleport" + to[i], t, b => b.TryBuyPowerUp());
                    buy.TeleportToSectionType = (SectionType)(i + 1);
                    buy.Price = 250 * (i + 1);
                    tOffer.PowerUpsToBuy.Add(buy);
                }
                Kit.Btn("Leave", t, Back);
                return teleport;

            case PanelName.SpecialOfferPowerUp:
                PanelPowerUpShop shop = Kit.Ui<PanelPowerUpShop>(name, canvas);
                t = shop.transform;
                shop.ShowMoneyWidget = true;
                Button_SpecialOfferPowerUp pOffer = Kit.Btn<Button_SpecialOfferPowerUp>("PowerUpOffer", t, b => b.TryUseOffer());
                // Names follow PowerUpType order, so (PowerUpType)i covers the five real power-ups
                // 0 to 4 and never PU_UNDEFINED; each costs 100.
                string[] pus = { "Camo", "Clone", "OrbRain", "Pow", "Speed" };
                for (int i = 0; i < pus.Length; i++)
                {
                    Button_BuyPowerUp buy = Kit.Btn<Button_BuyPowerUp>("Buy" + pus[i], t, b => b.TryBuyPowerUp());
                    buy.puType = (PowerUpType)i;
                    buy.Price = 100;
                    pOffer.PowerUpsToBuy.Add(buy);
                }
                Kit.Btn("Leave", t, Back);
                return shop;

            case PanelName.SpecialOfferOrbs:
                panel = Kit.Ui<Panel>(name, canvas);
                t = panel.transform;
                panel.ShowMoneyWidget = true;
                Kit.Btn<Button_SpecialOfferOrbs>("OrbOffer", t, b => b.TryUseOffer());
                Kit.Btn("Leave", t, Back);
                return panel;

            case PanelName.Rate:
                PanelRateThisGame rate = Kit.Ui<PanelRateThisGame>(name, canvas);
                t = rate.transform;
                for (int i = 1; i <= 5; i++)
                {
                    // A copy made on each pass: a C# for loop shares one variable across
                    // iterations, so capturing i itself would make every star vote 6.
                    int stars = i;
                    Kit.Btn("Star" + i, t, () => rate.Vote(stars));
                }
                Kit.Btn("Never", t, () => rate.NeverAskAgain());
                Kit.Btn("Later", t, () => rate.AskMeLater());
                return rate;

            case PanelName.InGameSettings:
                panel = Kit.Ui<Panel>(name, canvas);
                t = panel.transform;
                Kit.Btn<ToggleSoundEffects>("Sound", t, b => b.OnClick());
                Kit.Btn<ToggleAmbiantSound>("Music", t, b => b.OnClick());
                ToggleGamepadMode gamepad = Kit.Btn<ToggleGamepadMode>("Gamepad", t, b => b.OnClick());
                // The gamepad widget hangs from the canvas rather than this panel, and it is the
                // only widget this toggle gets.
                gamepad.widgets = new List<GameObject> { Kit.Ui<DEBUG_GamepadWidget>("GamepadWidget", canvas).gameObject };
                Kit.Btn<ToggleNotification>("Notifications", t, b => b.OnClick());
                ToggleLanguage language = Kit.Btn<ToggleLanguage>("Language", t, b => b.Action());
                language.buttonGoogle = Kit.Btn<Button_SignInOutGoogle>("GoogleSignIn", t, b => b.Action());
                Kit.Btn<Button_ExitApp>("ExitApp", t, b => b.Action());
                BackButton(t, p);
                return panel;

            case PanelName.BuyOrbs:
                panel = Kit.Ui<Panel>(name, canvas);
                t = panel.transform;
                panel.ShowMoneyWidget = true;
                for (int i = 0; i < 4; i++)
                {
                    // Pack ids run 0 to 3.
                    Kit.Btn<Button_BuyOrbPack>("OrbPack" + (i + 1), t, b => b.Action()).PackId = i;
                }
                BackButton(t, p);
                return panel;

            default: // LoadScene, TutorialEndScreen
                panel = Kit.Ui<Panel>(name, canvas);
                // Only LoadScene gets a title, the localized loading text; TutorialEndScreen's
                // title is empty.
                Kit.Label("Title", panel.transform, p == PanelName.LoadScene ? LanguageManager.LocalizedText_Loading : "");
                return panel;
        }
    }

    static ChallengeDisplayer Displayer(string name, Transform parent, int index)
    {
        ChallengeDisplayer d = Kit.Ui<ChallengeDisplayer>(name, parent);
        // Selects which running challenge this displayer follows, 1 to 3 in these panels.
        d.RunningChallengeIndex = index;
        d.m_Slider = Kit.Ui<Slider>("Progress", d.transform);
        return d;
    }

    static MobileChallengeDisplayer Mobile(string name, Transform parent, int index)
    {
        MobileChallengeDisplayer m = Kit.Ui<MobileChallengeDisplayer>(name, parent);
        // Wraps a plain displayer for the same index and adds a chest button that tries to open
        // its reward.
        m.m_ChallengeDisplayer = Displayer("Displayer", m.transform, index);
        Kit.Btn("Chest" + index, m.transform, () => m.TryOpenReward());
        return m;
    }

    static KeysWidget Keys(Transform parent)
    {
        KeysWidget k = Kit.Ui<KeysWidget>("Keys", parent);
        k.m_KeysCount = Kit.Label("KeysCount", k.transform, "0");
        return k;
    }

    static Carousel Carousel(string name, Transform parent)
    {
        Carousel c = Kit.Ui<Carousel>(name, parent);
        // The ScrollRect is added to the carousel object, and its value changes feed the
        // carousel's OnValueChanged; SnapToClosest is turned on.
        c.m_ScrollRect = c.gameObject.AddComponent<ScrollRect>();
        c.m_CarouselCenter = Kit.Ui<RectTransform>("Center", c.transform);
        c.m_ElementName = Kit.Label("ElementName", c.transform, "");
        c.SnapToClosest = true;
        c.m_ScrollRect.onValueChanged.AddListener(c.OnValueChanged);
        return c;
    }

    // a costume shown in the UI: a copy of the player's costume, with its lock
    static CarouselCharacterCostume CostumeView(CharacterCostume costume, Transform parent)
    {
        CarouselElement e = Kit.Ui<CarouselElement>(costume.ItemUniqueId, parent);
        e.Name = costume.ItemUniqueId;
        // The element's center is its parent: the carousel for character select, the reward panel
        // for the lottery.
        e.m_CarouselCenter = parent;
        Kit.Ui<Image>("Character Lock", e.transform);
        CarouselCharacterCostume cc = e.gameObject.AddComponent<CarouselCharacterCostume>();
        // linkedCostume refers to the player's costume object itself, not to a new one.
        cc.linkedCostume = costume;
        return cc;
    }
}
