/*
 * Builds the game's whole UI in code under one full-screen canvas, with positions given as centre
 * x, y and size w, h. Sections are created back to front, because later siblings draw over earlier
 * ones and Host reads draw order the same way. Values are handed to components by field name
 * through Set. Popups are fully wired before being hidden. Buttons whose targets are built later
 * are passed out to BuildHud, which attaches their listeners at the end.
 */
using Assets.Game.Scripts.UI;
using Assets.Scripts._1_Merge.UI;
using Assets.Scripts.Generic;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Merge;
using JellyTechArt.AtoB;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MergeExample
{
    /// <summary>
    /// The screen's UI, back to front: health bars, HUD, side buttons, inventory, bottom bar,
    /// debug panel, popups, drag layer. Popups start hidden, as in the engine's scene.
    /// </summary>
    public static partial class SceneBuilder
    {
        /// <summary>
        /// Black at 60% alpha, used behind popups, the turbo panel and the message panel. Its
        /// nonzero alpha means these backgrounds are listed by the host's show command.
        /// </summary>
        private static readonly Color Dim = new Color(0, 0, 0, 0.6f);

        /// <summary>
        /// The order of the calls is the drawing order. Health bars sit at the back, and the drag
        /// layer is created last so it is the final child of the canvas. The touch controller is
        /// created early, but its fields are set only once the drag layer exists.
        /// </summary>
        private static void BuildHud()
        {
            _canvas = Rect("Canvas", null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);

            // Health bars are the first child of the canvas, so every other UI element draws over
            // them.
            Set(Rect("HealthBars", _canvas, 540, 960, 1080, 1920).gameObject.AddComponent<HealthBarFactory>(), "_healthBarPrefab", _healthBarPrefab);
            var touch = Rect("TouchController", _canvas, 540, 960, 1080, 1920).gameObject.AddComponent<MergeUiTouchController>();

            // The gem plus, shop and turbo buttons are returned rather than wired here, because
            // the gem shop, store and turbo manager they open do not exist yet.
            BuildTopBar(out Button gemPlus);
            BuildSideButtons();
            BuildInventory();
            BuildBottomBar(out Button shop, out Button turboButton, out TextMeshProUGUI turboMini);

            BuildDebugPanel();
            StorePopup store = BuildStore();
            TurboManager turbo = BuildTurbo(turboMini);
            BuildRecordPopup();
            BuildLevelUpPopup();
            GemShopPopup gemShop = BuildGemShop();
            BuildMessagePrompter();

            RectTransform dragLayer = Rect("DragLayer", _canvas, 540, 960, 1080, 1920);
            // The touch controller is given the main camera as its world camera and the UI camera
            // as its Camera.
            Set(touch, "_worldCamera", MainCamera);
            Set(touch, "_activeInstanceContainer", dragLayer);
            Set(touch, "_returnParticlesPrefab", _returnParticlesPrefab);
            touch.Camera = UiCamera;

            // Listeners are attached only now that every target has been built.
            gemPlus.onClick.AddListener(gemShop.OpenByPlusButton);
            shop.onClick.AddListener(store.OpenViaButton);
            turboButton.onClick.AddListener(turbo.OpenPanel);
        }

        private static void BuildTopBar(out Button gemPlus)
        {
            var currency = Rect("CurrencyDisplay", _canvas, 300, 1860, 600, 120).gameObject.AddComponent<CurrencyDisplay>();
            Image coin = Img("CoinIcon", currency.transform, 50, 1870, 60, 60, "coin");
            // The coin icon's HitScaler is handed to the currency display rather than kept by the
            // icon's own code.
            Set(currency, "_coinHitScaler", coin.gameObject.AddComponent<HitScaler>());
            Set(currency, "_goldText", Txt("GoldText", currency.transform, 200, 1870, 220, 60, ""));
            Set(currency, "_goldPerSecondText", Txt("GoldPerSecondText", currency.transform, 200, 1815, 220, 40, ""));
            Img("GemIcon", currency.transform, 380, 1870, 60, 60, "gem");
            Set(currency, "_gemsText", Txt("GemsText", currency.transform, 470, 1870, 100, 60, ""));
            gemPlus = ClickSound(Btn("GemPlusButton", currency.transform, 560, 1870, 60, 60, "plus"));

            var experience = Rect("ExperienceDisplay", _canvas, 780, 1860, 360, 120).gameObject.AddComponent<ExperienceLevelDisplay>();
            Image star = Img("StarIcon", experience.transform, 660, 1870, 80, 80, "star");
            Set(experience, "_starHitScaler", star.gameObject.AddComponent<HitScaler>());
            // The level number is a child of the star icon with the same centre, so it draws on
            // top of the star.
            Set(experience, "_currentLevelText", Txt("LevelText", star.transform, 660, 1870, 60, 60, ""));
            Set(experience, "_starsStatusText", Txt("XPText", experience.transform, 860, 1885, 240, 36, ""));
            Image xpBack = Img("XPBar", experience.transform, 860, 1850, 240, 20, "bar_back", new Color(0.25f, 0.25f, 0.25f, 1));
            // The yellow fill is a child of the grey bar back and has the same rectangle, so it
            // draws over the back.
            Set(experience, "progressFill", Img("XPFill", xpBack.transform, 860, 1850, 240, 20, "bar_fill", new Color(1f, 0.85f, 0.2f, 1)));

            // The display comes after its parts, so the bar has woken before the display first sets it.
            RectTransform waveDisplay = Rect("WaveDisplay", _canvas, 540, 1735, 440, 110);
            TextMeshProUGUI waveText = Txt("WaveText", waveDisplay, 540, 1770, 300, 50, "");
            TextMeshProUGUI killText = Txt("KillText", waveDisplay, 540, 1725, 420, 40, "");
            ProgressBar waveBar = Bar("WaveBar", waveDisplay, 540, 1695, 420, 16);
            Button summon = ClickSound(Btn("SummonBossButton", waveDisplay, 540, 1715, 320, 90, "summon_button", null, "SUMMON BOSS"));
            var wave = waveDisplay.gameObject.AddComponent<WaveDisplay>();
            Set(wave, "_levelText", waveText);
            Set(wave, "_descriptionText", killText);
            Set(wave, "_remainingEnemiesBar", waveBar);
            Set(wave, "_summonButton", summon);
        }

        private static void BuildSideButtons()
        {
            var lobby = Rect("LobbyButtons", _canvas, 540, 960, 1080, 1920).gameObject.AddComponent<LobbyButtons>();
            // The sound button calls the lobby's ToggleSound. The sprite states are listed with
            // the off sprite first and the on sprite second.
            Button sound = ClickSound(Btn("SoundButton", lobby.transform, 1030, 1870, 80, 80, "sound_on", lobby.ToggleSound));
            Set(lobby, "_soundBtnStates", new[] { SpriteNamed("sound_off"), SpriteNamed("sound_on") });
            Set(lobby, "_buttonImage", sound.image);
            Set(lobby, "_facebookPageURL", "https://www.example.com/merge-robots/community");
            Button rate = ClickSound(Btn("RateUsButton", lobby.transform, 60, 1280, 100, 100, "rate_button", null, "RATE"));
            rate.gameObject.AddComponent<MultiplatformUIState>();
            Set(lobby, "_rateUsButton", rate);
            Set(lobby, "_collectionButton", ClickSound(Btn("CollectionButton", lobby.transform, 60, 1160, 100, 100, "collection_button", null, "BOTS")));
            // The platform text receives one string for each mobile platform rather than a fixed
            // label.
            var platformText = Txt("PlatformText", lobby.transform, 270, 990, 420, 40, "").gameObject.AddComponent<MultiplatformText>();
            Set(platformText, "_iosText", "Rate us on the App Store");
            Set(platformText, "_androidText", "Rate us on Google Play");

            // The share button is a child of the canvas, not of the lobby buttons. Its icon sprite
            // is one of two platform sprites handed to ShareButton.
            Button shareButton = ClickSound(Btn("ShareButton", _canvas, 60, 1040, 100, 100, "share_button"));
            var share = shareButton.gameObject.AddComponent<ShareButton>();
            Set(share, "_iconImage", Img("ShareIcon", shareButton.transform, 60, 1050, 60, 60, null));
            Set(share, "_iOSBtnSprite", SpriteNamed("share_ios"));
            Set(share, "_androidBtnSprite", SpriteNamed("share_android"));
            Set(share, "_shareTitle", "Merge robots, defend the base");
            Set(share, "_priceText", AdaptedTxt("SharePrizeText", shareButton.transform, 60, 1005, 100, 30, ""));
            Set(share, "_prefedText", "Merge robots with me and hold the base!");

            Button linkButton = ClickSound(Btn("LinkButton", _canvas, 1020, 1280, 100, 100, "link_button", null, "WEB"));
            Set(linkButton.gameObject.AddComponent<LinkButton>(), "_link", "https://www.example.com/merge-robots");

            // The ability button has no sprite, only a grey colour. The fill image is a same-sized
            // child, so it draws over the grey base.
            Button abilityButton = Btn("AbilityButton", _canvas, 1020, 1640, 110, 110, null);
            abilityButton.image.color = new Color(0.4f, 0.4f, 0.4f, 1);
            Image abilityFill = Img("AbilityFill", abilityButton.transform, 1020, 1640, 110, 110, null);
            var ability = abilityButton.gameObject.AddComponent<AbilityButton>();
            Set(ability, "_type", Assets.Scripts.Data.AbilityType.Fireball);
            Set(ability, "_button", abilityButton);
            Set(ability, "_backgroundImage", abilityButton.image);
            Set(ability, "_foregroundImage", abilityFill);
            // The game leaves Clicked unanswered; as its caller the host starts the ability's cooldown.
            ability.Clicked += clicked => clicked.Ability.Cooldown.TryActivate();

            // The countdown to the next day writes through the TextAdapter it is given, not
            // through its own text.
            TextAdapter nextDay = AdaptedTxt("NextDayText", _canvas, 870, 990, 400, 40, "");
            Set(nextDay.gameObject.AddComponent<TimeTextToNextDay>(), "_adapter", nextDay);

            // The coin input point sits at the coin icon's centre (50, 1870) and the star input
            // point at the star icon's (660, 1870), so each receiver target matches its icon in
            // the top bar.
            var receiver = Rect("AtoBReceiver", _canvas, 540, 1860, 1080, 120).gameObject.AddComponent<AtoBReceiver>();
            receiver.CoinsInput = Rect("CoinsInput", receiver.transform, 50, 1870, 10, 10).gameObject.AddComponent<BesierPointInput>();
            receiver.StarsInput = Rect("StarsInput", receiver.transform, 660, 1870, 10, 10).gameObject.AddComponent<BesierPointInput>();
        }

        /// <summary>
        /// The inventory grid: 4 columns of 200 x 200 cells, 20 apart, filled from the top left at
        /// (210, 820).
        /// </summary>
        private static void BuildInventory()
        {
            // The sizes fit exactly. Four 200-wide cells and three 20 gaps make 860, and three
            // 200-high rows and two gaps make 640. The rectangle's top left is (110, 920), which
            // puts the first cell's centre at (210, 820). The slot prefab is handed to the
            // container, which fills the grid.
            var inventory = Rect("Inventory", _canvas, 540, 600, 860, 640).gameObject.AddComponent<MergeTurretContainerUi>();
            RectTransform grid = Rect("InventoryGrid", inventory.transform, 540, 600, 860, 640);
            var layout = grid.gameObject.AddComponent<GridLayoutGroup>();
            layout.cellSize = new Vector2(200, 200);
            layout.spacing = new Vector2(20, 20);
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = 4;

            Set(inventory, "_container", grid);
            Set(inventory, "_turretButtonPrefab", _slotPrefab);
        }

        private static void BuildBottomBar(out Button shop, out Button turbo, out TextMeshProUGUI turboMini)
        {
            // The shop button's listener is attached later by BuildHud.
            shop = ClickSound(Btn("ShopButton", _canvas, 110, 150, 170, 140, "shop_button", null, "SHOP"));

            Button buyButton = Btn("BuyButton", _canvas, 400, 150, 320, 160, "buy_button");
            var buy = buyButton.gameObject.AddComponent<BuyTurretButton>();
            Image robot = Img("BuyRobotImage", buyButton.transform, 320, 150, 110, 110, null);
            // This requires Content to hold a level 1 robot. Without one, Find returns null and
            // reading Thumbnail throws, stopping the build.
            robot.sprite = Content.Robots.Find(r => r.Level == 1).Thumbnail;
            Set(buy, "_robotImage", robot);
            Set(buy, "_priceText", Txt("BuyPriceText", buyButton.transform, 470, 150, 160, 60, ""));

            // Delete is an image carrying DeleteButton, not a Button, so show lists it as an
            // image. Press still finds it by name, since it has a RectTransform.
            Img("DeleteButton", _canvas, 680, 150, 170, 140, "trash").gameObject.AddComponent<DeleteButton>();

            turbo = ClickSound(Btn("TurboButton", _canvas, 920, 150, 200, 140, "turbo_button"));
            Txt("TurboLabel", turbo.transform, 920, 175, 180, 50, "TURBO");
            // The small turbo text on the bottom bar is passed out so BuildTurbo can hand it to
            // the turbo manager.
            turboMini = Txt("TurboMiniText", turbo.transform, 920, 110, 180, 40, "");
        }

        /// <summary>
        /// A hidden full-screen popup whose dim background keeps clicks from what lies behind it.
        /// </summary>
        private static GameObject Popup(string name)
        {
            // The popup's root is itself the dim background. Its GameObject is returned so callers
            // can add their components before hiding it.
            Image dim = Img(name, _canvas, 540, 960, 1080, 1920, null, Dim);
            return dim.gameObject;
        }

        private static Image Window(string name, Transform popup, float x, float y, float w, float h, bool ignoreTimeScale)
        {
            Image window = Img(name, popup, x, y, w, h, "window");
            // ScaleAppearance receives the flag as given. Record, level up and gem shop windows
            // pass true, the turbo window passes false, and the store uses a plain image without
            // ScaleAppearance.
            Set(window.gameObject.AddComponent<ScaleAppearance>(), "_ignoreTimeScale", ignoreTimeScale);
            return window;
        }

        /// <summary>
        /// The robot store: one 1000 x 58 row per level, 60 apart from the top, level 1 at y 1806.
        /// </summary>
        private static StorePopup BuildStore()
        {
            GameObject popup = Popup("StorePopup");
            // Plays the click sound on the UI channel when the popup is enabled.
            var sound = popup.AddComponent<PlaySoundOnEnable>();
            Set(sound, "_type", SoundType.Click);
            Set(sound, "_channel", SoundChannel.UI);
            var store = popup.AddComponent<StorePopup>();

            Img("StoreWindow", popup.transform, 540, 960, 1060, 1900, "window");
            Txt("StoreTitle", popup.transform, 540, 1880, 400, 50, "ROBOT STORE");
            ClickSound(Btn("StoreCloseButton", popup.transform, 1020, 1880, 70, 70, "close", () => store.SetActive(false)));

            // The rows rectangle's top is at 935 + 900 = 1835, so the first 58-high row is centred
            // at 1806. With 2 of spacing the row pitch is 60, and 30 rows fit in the 1800 height.
            RectTransform rows = Rect("StoreRows", popup.transform, 540, 935, 1000, 1800);
            var layout = rows.gameObject.AddComponent<GridLayoutGroup>();
            layout.cellSize = new Vector2(1000, 58);
            layout.spacing = new Vector2(0, 2);
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = 1;

            Set(store, "_container", rows);
            Set(store, "_rowPrefab", _storeRowPrefab);
            // Hidden only after the store has been wired and the close button created.
            popup.SetActive(false);
            return store;
        }

        private static TurboManager BuildTurbo(TextMeshProUGUI miniText)
        {
            // The turbo manager sits on a full-screen rect with no image, and it stays active.
            // Only its panel child is hidden and handed over as _panel.
            var turbo = Rect("Turbo", _canvas, 540, 960, 1080, 1920).gameObject.AddComponent<TurboManager>();
            GameObject panel = Img("TurboPanel", turbo.transform, 540, 960, 1080, 1920, null, Dim).gameObject;
            Window("TurboWindow", panel.transform, 540, 1060, 900, 700, false);
            Txt("TurboTitle", panel.transform, 540, 1340, 600, 60, "TURBO: DOUBLE GOLD");

            RectTransform units = Rect("TurboUnits", panel.transform, 540, 1100, 840, 60);
            for (int i = 0; i < 12; i++)
            {
                // x = 540 + (i − 5.5) · 70 centres the twelve 60-wide units around 540, from 155
                // for i = 0 to 925 for i = 11, with 10-pixel gaps between them.
                Img("TurboUnit" + (i + 1), units, 540 + (i - 5.5f) * 70, 1100, 60, 60, "turbo_unit");
            }

            Button gem = ClickSound(Btn("TurboGemButton", panel.transform, 380, 900, 280, 120, "gem_button"));
            Img("TurboGemIcon", gem.transform, 320, 900, 50, 50, "gem");

            Set(turbo, "_timeLeftText", Txt("TurboTimeText", panel.transform, 540, 1220, 300, 70, ""));
            Set(turbo, "_timeLeftMiniText", miniText);
            Set(turbo, "_gemPriceText", Txt("TurboGemPriceText", gem.transform, 420, 900, 100, 60, ""));
            Set(turbo, "_gemButton", gem);
            Set(turbo, "_rvButton", ClickSound(Btn("TurboVideoButton", panel.transform, 700, 900, 280, 120, "video_button", null, "WATCH VIDEO")));
            Set(turbo, "_unitsDisplayTransform", units);
            Set(turbo, "_onColor", new Color(1f, 0.8f, 0.1f, 1));
            Set(turbo, "_offColor", new Color(0.3f, 0.3f, 0.3f, 1));
            Set(turbo, "_panel", panel);
            // The close button calls the manager's ClosePanel, not SetActive on the panel.
            ClickSound(Btn("TurboCloseButton", panel.transform, 940, 1370, 70, 70, "close", turbo.ClosePanel));

            panel.SetActive(false);
            return turbo;
        }

        private static void BuildRecordPopup()
        {
            GameObject popup = Popup("MergeRecordPopup");
            var record = popup.AddComponent<MergeRecordPopup>();
            Window("RecordWindow", popup.transform, 540, 1000, 900, 1000, true);
            Txt("RecordTitle", popup.transform, 540, 1430, 700, 70, "NEW ROBOT!");
            Img("RecordModel", popup.transform, 540, 1250, 400, 250, "unlock_camera_view");
            Set(record, "_levelText", Txt("RecordNameText", popup.transform, 540, 1080, 600, 70, ""));
            Txt("RecordPowerLabel", popup.transform, 250, 990, 160, 40, "Power");
            Set(record, "_powerBar", Bar("RecordPowerBar", popup.transform, 600, 990, 440, 30));
            Txt("RecordSpeedLabel", popup.transform, 250, 930, 160, 40, "Speed");
            Set(record, "_speedBar", Bar("RecordSpeedBar", popup.transform, 600, 930, 440, 30));

            Image newInShop = Img("NewInShop", popup.transform, 540, 790, 600, 110, "new_in_shop");
            // The "new in shop" banner is handed over as a GameObject, together with its thumbnail
            // child, so the popup can show or hide the whole block.
            Set(record, "_newInShop", newInShop.gameObject);
            Set(record, "_newInShopThumbnail", Img("NewInShopThumbnail", newInShop.transform, 360, 790, 90, 90, null));
            Txt("NewInShopText", newInShop.transform, 600, 790, 400, 60, "New in the shop!");

            ClickSound(Btn("RecordCloseButton", popup.transform, 540, 600, 360, 110, "ok_button", record.Close, "CONTINUE"));
            popup.SetActive(false);
        }

        private static void BuildLevelUpPopup()
        {
            GameObject popup = Popup("LevelUpPopup");
            var levelUp = popup.AddComponent<LevelUpPopup>();
            Window("LevelUpWindow", popup.transform, 540, 1000, 900, 1000, true);
            Txt("LevelUpTitle", popup.transform, 540, 1430, 600, 70, "LEVEL UP!");
            Set(levelUp, "_levelUpText", Txt("LevelUpLevelText", popup.transform, 540, 1300, 200, 100, ""));

            Image section = Img("RewardSection", popup.transform, 540, 1000, 800, 420, "reward_section");
            Txt("RewardSectionTitle", section.transform, 540, 1170, 400, 50, "REWARDS");
            RectTransform rewards = Rect("RewardsContainer", section.transform, 540, 980, 700, 350);
            // Three 110-high rows with two 10 gaps make exactly the container's 350 height.
            var layout = rewards.gameObject.AddComponent<GridLayoutGroup>();
            layout.cellSize = new Vector2(700, 110);
            layout.spacing = new Vector2(0, 10);
            layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            layout.constraintCount = 1;

            Set(levelUp, "_rewardSection", section.transform);
            Set(levelUp, "_rewardsContainer", rewards);
            Set(levelUp, "_rewardBarPrefab", _rewardBarPrefab);
            ClickSound(Btn("LevelUpCloseButton", popup.transform, 540, 600, 360, 110, "ok_button", levelUp.Close, "CLAIM"));
            popup.SetActive(false);
        }

        private static GemShopPopup BuildGemShop()
        {
            GameObject popup = Popup("GemShopPopup");
            var sound = popup.AddComponent<PlaySoundOnEnable>();
            Set(sound, "_type", SoundType.Click);
            Set(sound, "_channel", SoundChannel.UI);
            var gemShop = popup.AddComponent<GemShopPopup>();
            Window("GemShopWindow", popup.transform, 540, 960, 800, 700, true);
            Txt("GemShopTitle", popup.transform, 540, 1250, 500, 70, "GEM SHOP");
            Img("GemShopIcon", popup.transform, 540, 1000, 200, 200, "gem_pack");
            // The gem shop also plays the UI click sound when it is enabled. Its close button
            // calls the popup's Close.
            ClickSound(Btn("GemShopCloseButton", popup.transform, 900, 1270, 70, 70, "close", gemShop.Close));
            popup.SetActive(false);
            return gemShop;
        }

        private static void BuildDebugPanel()
        {
            // The debug panel is built before the popups, so they draw over it. Its toggle button
            // stays on the panel root, and the menu is the part handed over as _panel and hidden.
            var debug = Rect("DebugPanel", _canvas, 540, 960, 1080, 1920).gameObject.AddComponent<DebugPanel>();
            Set(debug, "_toggleButton", ClickSound(Btn("DebugToggleButton", debug.transform, 60, 1640, 100, 100, "debug_button", null, "DEBUG")));

            GameObject menu = Img("DebugMenu", debug.transform, 330, 1280, 460, 760, "window").gameObject;
            Button freeShop = ClickSound(Btn("FreeShopButton", menu.transform, 330, 1600, 420, 80, "button", debug.FreeShopToggle, "Free shop: off"));
            // This relies on Btn having created the label as the button's first child. The button
            // text adapter is added to that label.
            Set(debug, "_freeShopBtnText", freeShop.transform.GetChild(0).gameObject.AddComponent<TextAdapter>());
            ClickSound(Btn("AddXPButton", menu.transform, 330, 1500, 420, 80, "button", debug.AddXP, "Add XP"));
            ClickSound(Btn("DoubleCoinsButton", menu.transform, 330, 1400, 420, 80, "button", debug.DoubleMyCoins, "Double coins"));
            ClickSound(Btn("Add50GemsButton", menu.transform, 330, 1300, 420, 80, "button", debug.Add50Gems, "+50 gems"));
            ClickSound(Btn("LevelDownButton", menu.transform, 330, 1200, 420, 80, "button", debug.LevelDown, "Level down"));
            ClickSound(Btn("DeleteProgressButton", menu.transform, 330, 1100, 420, 80, "button", debug.DeletePlayerProgression, "Delete progression"));
            // The ads button gets no click handler here. It is only handed to DebugPanel together
            // with a text adapter on its label.
            Button ads = ClickSound(Btn("AdsButton", menu.transform, 330, 1000, 420, 80, "button", null, "Ads On"));
            Set(debug, "_adsButton", ads);
            Set(debug, "_adsBtnText", ads.transform.GetChild(0).gameObject.AddComponent<TextAdapter>());
            Set(debug, "_panel", menu);
            menu.SetActive(false);
        }

        private static void BuildMessagePrompter()
        {
            var prompter = Rect("MessagePrompter", _canvas, 540, 1000, 800, 120).gameObject.AddComponent<MessagePrompter>();
            Image panel = Img("MessagePanel", prompter.transform, 540, 1000, 800, 120, "message_back", Dim);
            // The panel and text do not take raycasts, so a message on screen never blocks clicks
            // on what lies under it.
            panel.raycastTarget = false;
            TextMeshProUGUI text = Txt("MessageText", panel.transform, 540, 1000, 760, 100, "");
            text.raycastTarget = false;
            // The prompter root is a bare rect. It receives the panel to show or hide, and the
            // text to write into.
            Set(prompter, "_panel", panel.gameObject);
            Set(prompter, "_messageText", text);
        }
    }
}
