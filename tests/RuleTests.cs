/*
 * Exercises engine-side rules directly. One test covers visual components in the booted scene:
 * hover, platform text and triggers, fades, turret recoil, camera shake and popup scale. Others
 * cover FastTween interpolation and the economy helpers on the scene's data. Pure rules run on a
 * small EconomyManager that Economy builds from inline JSON, or on a bare MergeProgress, without
 * booting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Reflection;
using Assets.Scripts._1_Merge.Enemies;
using Assets.Scripts._1_Merge.Meta;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Vector3 = UnityEngine.Vector3;

namespace MergeTests
{
    public class RuleTests : Game
    {
        [Fact]
        public void VisualComponentsAnimateOnEnableAndFire()
        {
            Boot();
            // Takes the first HoverMovement as the chest. Ten samples over one second must span 8
            // to 16 units and stay within ±8 of rest.
            Transform chest = UnityEngine.Object.FindObjectsOfType<HoverMovement>().First().transform;
            var heights = new List<float>();
            for (int i = 0; i < 10; i++)
            {
                Do("wait 0.1");
                heights.Add(chest.localPosition.y);
            }
            Assert.InRange(heights.Max() - heights.Min(), 8f, 16.01f);
            Assert.All(heights, y => Assert.InRange(y, -8.01f, 8.01f));

            Animator rateAnimator = Find<Animator>("RateUsButton");
            var platformText = Find<MultiplatformText>("PlatformText");
            Assert.Equal("Rate us on the App Store", Text("PlatformText"));
            Assert.Null(rateAnimator.LastTrigger);
            // Switches to Android, then re-enables the animator and clones the text so both read
            // the platform again. The finally restores the real platform even if an assert fails.
            RuntimePlatform platform = Application.platform;
            Application.platform = RuntimePlatform.Android;
            try
            {
                rateAnimator.gameObject.SetActive(false);
                rateAnimator.gameObject.SetActive(true);
                var copy = UnityEngine.Object.Instantiate(platformText, platformText.transform.parent);
                Do("wait 0.05");
                Assert.Equal("Rate us on Google Play", copy.GetComponent<TextAdapter>().text);
                Assert.Equal("Android", rateAnimator.LastTrigger);
            }
            finally
            {
                Application.platform = platform;
            }

            var label = platformText.GetComponent<TextAdapter>();
            Image icon = Find<Image>("GemIcon");
            // Fades the label to alpha 0 and the icon to 0.5 over 0.4 seconds. At 0.2 seconds the
            // label is partway, and by 0.5 seconds it reaches 0 with its RGB kept. The icon
            // reaches 0.5 with its red unchanged.
            GenericAnimations.FadeText(label, 0f, 0.4f);
            GenericAnimations.FadeUIImage(icon, 0.5f, 0.4f);
            Do("wait 0.2");
            Assert.InRange(label.color.a, 0.1f, 0.9f);
            Do("wait 0.3");
            Assert.Equal(new Color(label.color.r, label.color.g, label.color.b, 0), label.color);
            Assert.Equal(0.5f, icon.color.a, 3);
            Assert.Equal(1f, icon.color.r);

            var tower = Find<MergeTurretBase>("Tower1");
            // The Fired handler records the recoil transform at the moment of the shot and
            // disables the turret, so five seconds give one shot. Afterwards position and scale
            // are back at rest and the barrel sits at 20 degrees.
            tower.AssignTurret(3);
            var turret = tower.ActiveTurret;
            Transform recoil = turret.Weapons[0].ProjectilePoint.parent;
            Transform barrel = recoil.GetChild(0);
            Vector3 kick = Vector3.zero, squash = Vector3.zero;
            int shots = 0;
            turret.Fired += () =>
            {
                shots++;
                kick = recoil.localPosition;
                squash = recoil.localScale;
                turret.enabled = false;
            };
            Do("wait 5");
            Assert.Equal(1, shots);
            Assert.True(kick.z < -0.1f);
            Assert.True(squash == new Vector3(0.5f, 2f, 0.5f));
            Assert.Equal(0f, recoil.localPosition.z, 3);
            Assert.True(recoil.localScale == Vector3.one);
            Assert.Equal(20f, barrel.localEulerAngles.z, 2);

            Transform camera = Camera.main.transform;
            Vector3 rest = camera.localPosition;
            // Summoning the boss moves the camera at once, and it is back at rest within 0.4
            // seconds.
            MergeEnemyManager.instance.SummonBoss();
            Assert.NotEqual(rest, camera.localPosition);
            Do("wait 0.4");
            Assert.True(rest == camera.localPosition);

            Transform window = Find<Image>("GemShopWindow").transform;
            // The window opens scaled down and grows to 1 within 0.4 seconds. Reopening before an
            // open finishes still ends at full scale.
            Do("press GemPlusButton");
            Assert.True(window.localScale.x < 0.9f);
            Do("wait 0.4");
            Assert.Equal(1f, window.localScale.x, 3);
            Do("press GemShopCloseButton", "press GemPlusButton", "wait 0.1", "press GemShopCloseButton", "press GemPlusButton", "wait 0.4");
            Assert.Equal(1f, window.localScale.x, 3);
        }

        [Fact]
        public void FastTweenEasesFromStartToEndAndEndsOnTheEndValue()
        {
            Boot();
            var host = Find<MergeTurretBase>("Tower1");
            var values = new List<float>();
            var whole = new List<long>();
            var fromMinusOne = new List<long>();
            var intsFromMinusOne = new List<int>();
            Image icon = Find<Image>("GemIcon");
            // Four value tweens and an image fade run together over 0.5 seconds. At 0.4 seconds
            // the float tween has not reached 10.
            host.StartCoroutine(FastTween.Tween(2f, 10f, 0.5f, false, values.Add));
            host.StartCoroutine(FastTween.Tween(0L, 1000L, 0.5f, false, whole.Add));
            host.StartCoroutine(FastTween.Tween(-1L, 3L, 0.5f, false, fromMinusOne.Add));
            host.StartCoroutine(FastTween.Tween(-1, 2, 0.5f, false, intsFromMinusOne.Add));
            host.StartCoroutine(FastTween.FadeUiImage(icon, 1f, 0.25f, 0.5f));
            Do("wait 0.4");
            Assert.True(values.Last() < 10f);
            Do("wait 0.2");
            // values[5] and values[10] add up to 12, so they mirror each other about the midpoint
            // 6. The last sample is exactly 10, there are 16 or 17 samples, and none decreases.
            Assert.Equal(2f, values[0]);
            Assert.Equal(2.1024f, values[3], 3);
            Assert.Equal(12f, values[5] + values[10], 3);
            Assert.Equal(10f, values.Last());
            Assert.InRange(values.Count, 16, 17);
            Assert.Equal(values.OrderBy(v => v), values);
            // The long tween never reports the same value twice, and integer tweens starting from
            // −1 hit both ends exactly.
            Assert.Equal(0, whole[0]);
            Assert.Equal(1000, whole.Last());
            Assert.Equal(whole.Distinct(), whole);
            Assert.Equal((-1L, 3L), (fromMinusOne[0], fromMinusOne.Last()));
            Assert.Equal((-1, 2), (intsFromMinusOne[0], intsFromMinusOne.Last()));
            Assert.Equal(new Color(1, 1, 1, 0.25f), icon.color);
        }

        [Fact]
        public void EconomyEditorHelpersRebuildPricesAndNamesAndPrintTheLevel25Price()
        {
            Boot();
            EconomyData data = EconomyManager.instance.Metadata;
            // Clears every price except index 0, and all names, so CreatePrices and NameLevels
            // must rebuild them.
            foreach (UnitPrice row in data.UnitPrices.Skip(1))
            {
                row.Price = new Price();
                row.LevelName = null;
            }
            data.PlayerLevels.ForEach(level => level.Name = null);
            data.CreatePrices();
            data.NameLevels();
            Price[] prices = data.UnitPrices.Select(row => row.Price).ToArray();
            // The asserted prices double per level from 100: level 14 is 100·2^13 = 819200. Level
            // 15 is 1638400, stored as 1638 with 3 Zeros, and level 25 is 1677721600, stored as
            // 1677 with 6.
            Assert.Equal((100, 0), (prices[1].Amount, prices[1].Zeros));
            Assert.Equal((819200, 0), (prices[14].Amount, prices[14].Zeros));
            Assert.Equal((1638, 3), (prices[15].Amount, prices[15].Zeros));
            Assert.Equal((1677, 6), (prices[25].Amount, prices[25].Zeros));
            Assert.Equal((53664, 6), (prices[30].Amount, prices[30].Zeros));
            Assert.Equal("Level 30", data.UnitPrices[30].LevelName);
            Assert.Equal("Level 1", data.PlayerLevels[0].Name);
            Assert.Equal("Level 20", data.PlayerLevels[19].Name);

            var output = new StringWriter();
            TextWriter previous = Console.Out;
            Console.SetOut(output);
            try
            {
                EconomyManager.instance.DebugPrintLevel25Price();
            }
            finally
            {
                Console.SetOut(previous);
            }
            // Prints the level 25 price in full and then shortened. Splitting on the trailing
            // newline leaves an empty last entry.
            Assert.Equal(new[] { "1,677,000,000", "1,677 M", "" }, output.ToString().Split(Environment.NewLine));
        }

        /// <summary>
        /// Economy prices level 1 at 100 and level 2 at 200. The asserted results are 100, 114 and
        /// 121 for 2, 3 and 4 purchases of level 1, and 380 for 4 purchases of level 2.
        /// </summary>
        [Theory]
        [InlineData(1, 2, 100)]
        [InlineData(1, 3, 114)]
        [InlineData(1, 4, 121)]
        [InlineData(2, 4, 380)]
        public void AlteredUnitPriceRisesPerPurchaseTruncatingEachStep(int level, int purchases, int expected)
        {
            Assert.Equal(expected, Economy().GetAlteredUnitPrice(level, purchases));
        }

        [Fact]
        public void UnitEarningsMultiplyByTheIncrementPerLevel()
        {
            EconomyManager economy = Economy();
            Assert.Equal(10f, economy.GetUnitEarnings(1));
            Assert.Equal(20f, economy.GetUnitEarnings(2));
            Assert.Equal(80f, economy.GetUnitEarnings(4));
        }

        /// <summary>
        /// Up to one million the number prints in full with commas. Above that it shows the amount
        /// in thousands of the next unit with its letter, so 1,000,001 gives "1,000 K". After the
        /// last listed letter the suffix is empty.
        /// </summary>
        [Theory]
        [InlineData("1E6", "1,000,000")]
        [InlineData("1000001", "1,000 K")]
        [InlineData("25E8", "2,500 M")]
        [InlineData("25E11", "2,500 B")]
        [InlineData("25E14", "2,500 t")]
        [InlineData("25E17", "2,500 q")]
        [InlineData("25E20", "2,500 Q")]
        [InlineData("25E23", "2,500 s")]
        [InlineData("25E26", "2,500 S")]
        [InlineData("25E29", "2,500 o")]
        [InlineData("25E32", "2,500 n")]
        [InlineData("25E35", "2,500 ")]
        public void BigNumbersAboveAMillionShortenToThousandsWithTheirLetter(string amount, string expected)
        {
            Assert.Equal(expected, EconomyUtils.BigNumberToString(BigInteger.Parse(amount, System.Globalization.NumberStyles.Float)));
        }

        [Fact]
        public void LevelsPastTheTableAddFiftyStarsEachAndGemsOnOddLevels()
        {
            // The table holds three levels, so levels 4 and 5 lie past it. Each adds 50 stars to
            // the last level's 30 (80, then 130) and keeps 6 slots and 3 towers. Odd levels give 6
            // gems and even levels give 0.
            EconomyData data = Economy().Metadata;
            PlayerLevel inside = data.GetLevelData(2);
            PlayerLevel even = data.GetLevelData(4);
            PlayerLevel odd = data.GetLevelData(5);
            PlayerLevel last = data.GetLevelData(3);
            Assert.Equal((30, 6, 3, 5), (last.StarsRequirement, last.Slots, last.Towers, last.GemsGiven));
            Assert.Equal((20, 5, 2, 5), (inside.StarsRequirement, inside.Slots, inside.Towers, inside.GemsGiven));
            Assert.Equal((80, 6, 3, 0), (even.StarsRequirement, even.Slots, even.Towers, even.GemsGiven));
            Assert.Equal((130, 6), (odd.StarsRequirement, odd.GemsGiven));
        }

        [Fact]
        public void ChangeGoldRecoversZeroGoldFromItsTextAndStopsAtZero()
        {
            // Gold starts from the string 700. After −200, the −900 change stops at 0 instead of
            // going negative. Each change fires GoldChanged with the old and new values.
            var progress = new MergeProgress { StringGold = "700" };
            var changes = new List<(BigInteger, BigInteger)>();
            progress.GoldChanged += (from, to) => changes.Add((from, to));
            progress.ChangeGold(-200);
            progress.ChangeGold(-900);
            Assert.Equal("0", progress.StringGold);
            progress.ChangeGold(5);
            Assert.Equal(new (BigInteger, BigInteger)[] { (700, 500), (500, 0), (0, 5) }, changes);
            Assert.Equal("5", progress.StringGold);
        }

        /// <summary>
        /// Builds an EconomyManager without booting. Inline JSON fills a new EconomyData with three
        /// unit prices (index 0 empty), earnings of 10 with increment 2, and three player levels.
        /// Reflection then sets it into the private _metaData field.
        /// </summary>
        private static EconomyManager Economy()
        {
            var data = ScriptableObject.CreateInstance<EconomyData>();
            JsonUtility.FromJsonOverwrite("""
                {"_unitPrices": [{}, {"Price": {"Amount": 100}}, {"Price": {"Amount": 200}}],
                "_firstUnitEarningsPerSec": 10, "_earningsIncrement": 2, "_playerLevels": [
                {"StarsRequirement": 10, "Slots": 4, "Towers": 1, "GemsGiven": 5},
                {"StarsRequirement": 20, "Slots": 5, "Towers": 2, "GemsGiven": 5},
                {"StarsRequirement": 30, "Slots": 6, "Towers": 3, "GemsGiven": 5}]}
                """, data);
            var economy = new GameObject("Economy").AddComponent<EconomyManager>();
            typeof(EconomyManager).GetField("_metaData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(economy, data);
            return economy;
        }
    }
}
