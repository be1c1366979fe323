/*
 * Checks the meta layer around the battle. It covers store rows, XP and level-up popups, turbo,
 * the gem shop, the debug panel, lobby buttons, audio events, sharing and restoring after a
 * restart. The helpers read the UI. In searches a transform tree by name, and Row reads one part
 * of a store row. Kinds turns rows into one letter each, Lit counts lit turbo units, and Gps
 * parses the income label. Log captures console output from a direct call, the way Do captures
 * host output.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeTests
{
    public class MetaTests : Game
    {
        public MetaTests()
        {
            Boot();
        }

        /// <summary>
        /// Depth-first search that checks the node itself before its children in order. It returns
        /// the first match, or null when there is none.
        /// </summary>
        private static Transform In(Transform t, string name)
        {
            if (t.name == name)
            {
                return t;
            }

            foreach (Transform child in t)
            {
                Transform found = In(child, name);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        private static T Row<T>(int level, string part)
        {
            // Store rows are children of StoreRows in level order, so level 1 is child 0. This
            // throws if the part is missing.
            return In(Find<RectTransform>("StoreRows").GetChild(level - 1), part).GetComponent<T>();
        }

        private static string Kinds(int count)
        {
            // A row whose name reads ??? gives "?". Any other row gives the first letter of its
            // currency icon's sprite name.
            return string.Concat(Enumerable.Range(1, count).Select(l =>
                Row<TMP_Text>(l, "RowNameText").text == "???" ? "?" : Row<Image>(l, "RowCurrencyIcon").sprite.name.Substring(0, 1)));
        }

        private static MergeTurretBase Tower(int index)
        {
            return UnityEngine.Object.FindObjectsOfType<MergeTurretBase>(true).First(t => t.Index == index);
        }

        private static bool On(string name) => Find<Transform>(name).gameObject.activeSelf;

        /// <summary>
        /// There are twelve units, and a unit counts as lit only when its red channel is exactly 1.
        /// </summary>
        private static int Lit() => Enumerable.Range(1, 12).Count(i => Find<Image>("TurboUnit" + i).color.r == 1);

        /// <summary>
        /// Takes the number before the first space, so "40 / sec" gives 40.
        /// </summary>
        private static int Gps() => int.Parse(Text("GoldPerSecondText").Split(' ')[0]);

        /// <summary>
        /// Restores the previous writer even when the action throws.
        /// </summary>
        private static string Log(Action act)
        {
            var log = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(log);
            try
            {
                act();
            }
            finally
            {
                Console.SetOut(previous);
            }

            return log.ToString();
        }

        [Fact]
        public void StoreSellsRowsForCoinsGemsOrFreeIntoEmptySlots()
        {
            Progress.HighestUpgradeLevel = 10;
            Do("press ShopButton");
            // With highest level 10, eleven rows show. The eleventh is still hidden and its power
            // bar is grey.
            Assert.Equal("ccccccggll?", Kinds(11));
            Assert.Equal("35", Row<TMP_Text>(7, "RowPriceText").text);
            Assert.Equal(Color.gray, Row<Image>(11, "RowPowerBarFill").color);

            // Buy buttons are at x 880, and the clicks here fit row n sitting at y 1806 −
            // 60·(n−1). Row 1 costs 100 gold, and the robot goes into slot 1 because slot 0 holds
            // the chest.
            Do("click 880 1806");
            Assert.Equal(400, (int)Progress.Gold);
            Assert.Equal(1, Progress.InventoryData[1].Level);

            // Row 7 (y 1446) costs 35 gems while the player has 5, so the gem shop opens instead.
            Do("click 880 1446");
            Assert.True(On("GemShopPopup"));
            // Row 9 (y 1326) buys nothing yet, and slot 2 stays empty.
            Do("press GemShopCloseButton", "click 880 1326");
            Assert.Equal(0, Progress.GetInventorySlotData(2).Level);

            // 5 + 50 = 55 gems, and after the 35-gem row 20 remain. The level 7 robot goes into
            // slot 2.
            Progress.ChangeGems(50);
            Do("click 880 1446");
            Assert.Equal(20, Progress.Gems);
            Assert.Equal(7, Progress.InventoryData[2].Level);

            // Reopening the store makes the rows show Free!. Row 9 then fills slot 3 without
            // touching gold or gems.
            DebugPanel.FreeShopMode = true;
            Do("press StoreCloseButton", "press ShopButton");
            Assert.Equal("Free!", Row<TMP_Text>(9, "RowPriceText").text);
            Do("click 880 1326");
            Assert.Equal(9, Progress.InventoryData[3].Level);
            Assert.Equal((400, 20), ((int)Progress.Gold, Progress.Gems));
        }

        [Fact]
        public void AddXPFillsTheBarAndLevelUpShowsRewardsTowerAndSlots()
        {
            // Level 1 needs 10 XP, so 5 fills half the bar.
            Progress.AddXP(5);
            Assert.Equal("5 / 10", Text("XPText"));
            Assert.Equal(0.5f, Find<Image>("XPFill").fillAmount);

            Assert.False(Tower(2).gameObject.activeInHierarchy);

            // The debug XP press completes level 1 with 5 XP left over toward level 2's 20. The
            // popup grants rewards, including 5 gems (5 → 10), and stops time.
            Do("press DebugToggleButton", "press AddXPButton");
            Assert.Equal("5 / 20", Text("XPText"));
            Assert.Equal("2", Find<Image>("StarIcon").GetComponentInChildren<TMP_Text>().text);
            Assert.True(On("LevelUpPopup"));
            Assert.Equal("2", Text("LevelUpLevelText"));
            Assert.Equal(2, Find<RectTransform>("RewardsContainer").childCount);
            Assert.Equal(10, Progress.Gems);
            Assert.Equal(0, Time.timeScale);

            // Closing the popup and waiting 0.6 seconds restores time and shows tower index 2.
            Assert.Contains("RateGame: TriggerRating False", Do("press LevelUpCloseButton", "wait 0.6"));
            Assert.Equal(1, Time.timeScale);
            Assert.True(Tower(2).gameObject.activeInHierarchy);

            Do("press AddXPButton");
            // The next level-up adds a fifth slot.
            Assert.Equal(5, MergeTurretContainerUi.instance.Buttons.Count);

            // After two level-downs and one level-up the level is 2 with five slots, so dropping a
            // level does not remove slots.
            Do("press LevelUpCloseButton", "wait 0.6", "press LevelDownButton", "press LevelDownButton", "press AddXPButton");
            Assert.Equal((2, 5), (Progress.Level, MergeTurretContainerUi.instance.Buttons.Count));
        }

        [Fact]
        public void TurboDoublesGoldPerSecondUntilTheCap()
        {
            // Opens the chest and puts the robot on a tower so there is income, then opens the
            // turbo panel.
            Do("click 210 820", "wait 0.5", "drag 210 820 450 1560", "press TurboButton");
            int gps = Gps();
            // Buying turbo with gems takes them from 5 to 1 and doubles income. It also starts a
            // timer between 02:20 and 02:59 and lights one unit.
            Do("press TurboGemButton", "wait 0.1");
            Assert.Equal(2 * gps, Gps());
            Assert.Equal(1, Progress.Gems);
            Assert.Matches("^02:[2-5][0-9]$", Text("TurboTimeText"));
            Assert.Equal(1, Lit());

            // With 1 gem left, the gem button opens the gem shop.
            Do("press TurboGemButton");
            Assert.True(On("GemShopPopup"));
            Do("press GemShopCloseButton");

            // With Deliver off, a video cannot be shown and a message appears. With it back on, a
            // video adds one unit.
            IronSourceManager.instance.Deliver = false;
            Do("press TurboVideoButton");
            Assert.Equal("No videos available", Text("MessageText"));
            IronSourceManager.instance.Deliver = true;

            Do("press TurboVideoButton", "wait 0.1");
            Assert.Equal(2, Lit());
            // Each T key press adds a unit here. Ten more reach the cap of 12, which disables both
            // buy buttons.
            Do(Enumerable.Repeat("key T", 10).Append("wait 0.1").ToArray());
            Assert.Equal(12, Lit());
            Assert.False(Find<Button>("TurboGemButton").interactable);
            Assert.False(Find<Button>("TurboVideoButton").interactable);
        }

        [Fact]
        public void GemShopOpensAndClosesWithPopupEvents()
        {
            Assert.Contains("SendPopupOpenedEvent Plus button False", Do("press GemPlusButton"));
            Assert.True(On("GemShopPopup"));
            Assert.Contains("SendPopupClosedEvent", Do("press GemShopCloseButton"));
            Assert.False(On("GemShopPopup"));
        }

        [Fact]
        public void QuitAndRestartRestoresProgress()
        {
            // Builds progress to check after a restart. It opens the chest, buys a second robot,
            // places slot 1's robot on a tower and levels up once, then adds 3 XP and one wave.
            Do("click 210 820", "wait 0.5", "press BuyButton", "drag 430 820 450 1560",
                "press DebugToggleButton", "press AddXPButton", "press LevelUpCloseButton");
            Progress.AddXP(3);
            Progress.IncreaseWave();
            // Snapshots the fields as one tuple, compared by value after the restart. The
            // inventory is serialized so the comparison is by content.
            object State() => (Progress.Gold, Progress.Gems, Progress.Level, Progress.XP, Progress.Wave,
                JsonConvert.SerializeObject(Progress.InventoryData), Progress.TurretData["Tower1"], Progress.GetPurchaseAmount(1));
            object saved = State();
            Assert.Equal((2, 3, 1, 1), (Progress.Level, Progress.XP, Progress.Wave, Progress.GetPurchaseAmount(1)));

            // Quit writes progress, and Boot drops the in-memory state and reloads it from the
            // prefs file.
            Do("quit");
            Boot();

            Assert.Equal(saved, State());
            Assert.Equal(1, Tower(1).ActiveTurret.Level);
            Assert.Equal("WAVE 2", Text("WaveText"));
        }

        [Fact]
        public void DebugPanelButtonsApplyTheirCheats()
        {
            Do("press DebugToggleButton");
            Assert.True(On("DebugMenu"));
            Do("press FreeShopButton");
            Assert.True(DebugPanel.FreeShopMode);
            Assert.Equal("Free shop: on", Text("FreeShopButtonLabel"));
            Do("press FreeShopButton");
            Assert.False(DebugPanel.FreeShopMode);

            // Gold doubles from 500 to 1000. Gems go from 5 plus 50 to 55, and the level-up reward
            // takes them to 60 at level 2.
            Do("press DoubleCoinsButton", "press Add50GemsButton", "press AddXPButton", "press LevelUpCloseButton");
            Assert.Equal((1000, 60, 2), ((int)Progress.Gold, Progress.Gems, Progress.Level));
            Do("press LevelDownButton");
            Assert.Equal(1, Progress.Level);

            // Deleting progress clears the sound setting, so the default −1 comes back.
            Do("press DeleteProgressButton");
            Assert.Equal(-1, PlayerPrefs.GetInt("SoundSettings", -1));
            Do("press AdsButton");
            Assert.False(IronSourceManager.instance.Deliver);
            Assert.Equal("Ads Off", Text("AdsButtonLabel"));
            Do("press DebugToggleButton");
            Assert.False(On("DebugMenu"));
        }

        [Fact]
        public void LobbyButtonsToggleSoundRateAndLockTheCollection()
        {
            Do("press SoundButton");
            // One press changes the volume, the icon sprite and the saved setting together.
            Assert.Equal((0f, "sound_off", 0), (AudioListener.volume, Find<Image>("SoundButton").sprite.name, PlayerPrefs.GetInt("SoundSettings")));
            Do("press SoundButton");
            Assert.Equal((1f, "sound_on", 1), (AudioListener.volume, Find<Image>("SoundButton").sprite.name, PlayerPrefs.GetInt("SoundSettings")));

            Assert.Contains("RateGame: TriggerRating True", Do("press RateUsButton"));
            // With the rating object destroyed, the button opens an address instead.
            UnityEngine.Object.Destroy(RateGame.instance.gameObject);
            Assert.Contains("OpenURL: https://www.example.com/merge-robots/community", Do("wait 0.1", "press RateUsButton"));

            // The counter shows that the double press opens the gallery once. The button stays
            // disabled through 1.8 seconds and is enabled within 0.3 more.
            int clicks = 0;
            Action count = () => clicks++;
            LobbyButtons.GalleryClicked += count;
            Do("press CollectionButton", "press CollectionButton", "wait 1.8");
            LobbyButtons.GalleryClicked -= count;
            Assert.Equal(1, clicks);
            Assert.False(Find<Button>("CollectionButton").interactable);
            Do("wait 0.3");
            Assert.True(Find<Button>("CollectionButton").interactable);
        }

        [Fact]
        public void GameEventsPlayTheirClipOnTheirChannel()
        {
            Assert.Contains("PlayOneShot clip_Click on UiAudio", Do("press LinkButton"));
            Assert.Contains("PlayOneShot clip_Purchase on UiAudio", Do("click 210 820", "wait 0.5", "press BuyButton"));
            Assert.Contains("PlayOneShot clip_Merge on UiAudio", Do("drag 430 820 210 820"));
            Assert.Contains("PlayOneShot clip_LevelUP on UiAudio", Log(() => Progress.AddXP(10)));
            // A damage of 1e6 kills the enemy here, and the coin sound plays on CoinsAudio instead
            // of UiAudio.
            Assert.Contains("PlayOneShot clip_Coin on CoinsAudio", Log(() => Find<MergeEnemy>().Damageable.Damage(1e6f, Vector3.zero)));
            Assert.Contains("PlayOneShot clip_Click on UiAudio", Log(() => GemShopPopup.instance.Open("test")));
        }

        [Fact]
        public void ShareSendsThePresetTextAfterTheDelay()
        {
            // No share line appears within 0.3 seconds, and the button is disabled meanwhile. The
            // line appears after another 0.1 seconds.
            Assert.DoesNotContain("Share:", Do("press ShareButton", "wait 0.3"));
            Assert.False(Find<Button>("ShareButton").interactable);
            Assert.Contains("Share: subject \"Merge Game\", title \"Merge robots, defend the base\", text \"Merge robots with me and hold the base!\"", Do("wait 0.1"));
            Assert.True(Find<Button>("ShareButton").interactable);
        }

        [Fact]
        public void LinkButtonOpensTheConfiguredAddress()
        {
            // The appended NewLine checks that the logged address ends there.
            Assert.Contains("OpenURL: https://www.example.com/merge-robots" + Environment.NewLine, Do("press LinkButton"));
        }

        [Theory]
        [InlineData(2, "cc?")]
        [InlineData(5, "cccll?")]
        [InlineData(6, "cccgll?")]
        public void StoreRowAvailabilityFollowsTheHighestLevel(int highest, string kinds)
        {
            // Highest levels 2, 5 and 6 give 3, 6 and 7 rows, one more than the level, with the
            // last row hidden.
            Progress.HighestUpgradeLevel = highest;
            Do("press ShopButton");
            Assert.Equal(kinds, Kinds(kinds.Length));
        }

        [Fact]
        public void AddXPRaisesAtMostOneLevelAndKeepsTheSurplus()
        {
            // 9 XP is short of the 10 needed. After 100 more, 109 − 10 = 99 carries over toward
            // level 2's 20, and no second level is gained.
            Progress.AddXP(9);
            Assert.Equal(1, Progress.Level);
            Progress.AddXP(100);
            Assert.Equal((2, 99), (Progress.Level, Progress.XP));
            Assert.Equal("99 / 20", Text("XPText"));
        }

        [Theory]
        [InlineData(149, 1, true)]
        [InlineData(151, 2, true)]
        [InlineData(1649, 11, true)]
        [InlineData(1651, 12, false)]
        public void TurboCountsStartedUnitsAndStopsBuyingAtTwelve(int seconds, int units, bool canBuy)
        {
            // Turbo counts started units of 150 seconds: 149 s gives 1, 151 s gives 2, 1649 s
            // gives 11 and 1651 s gives 12. At 12 the gem button disables.
            Progress.ChangeTurboDueTime(DateTime.Now.AddSeconds(seconds));
            Do("press TurboButton", "wait 0.1");
            Assert.Equal(units, Lit());
            Assert.Equal(canBuy, Find<Button>("TurboGemButton").interactable);
        }

        [Fact]
        public void LevelUpRewardSectionReturnsAfterALevelWithoutRewards()
        {
            // Levelling up from 21 reaches a level without rewards, so the section hides. The next
            // level-up must show it again.
            Progress.Level = 21;
            Progress.AddXP(950);
            Assert.False(On("RewardSection"));
            Do("press LevelUpCloseButton");
            Progress.AddXP(1000);
            Assert.True(On("RewardSection"));
        }

        [Fact]
        public void StoreRowBarsRegainTheirColourWhenDiscovered()
        {
            // The first visit shows row 2 at highest level 1. After raising the highest level to
            // 2, reopening the store must give row 2's bar the same colour as row 1's.
            Do("press ShopButton", "press StoreCloseButton");
            Progress.HighestUpgradeLevel = 2;
            Do("press ShopButton");
            Assert.Equal(Row<Image>(1, "RowPowerBarFill").color, Row<Image>(2, "RowPowerBarFill").color);
        }
    }
}
