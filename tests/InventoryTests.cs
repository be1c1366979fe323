/*
 * Drives the bar of robot slots through the command host and checks the results. Input comes as
 * clicks and drags at screen coordinates, as button presses, or as direct Set calls through Put.
 * The tests then check slot data, slot visuals, gold and popups. The constructor boots a fresh
 * scene for every test. Slot, Levels and Put address slots by index in the container's Buttons
 * list. Part finds a named component whose parent slot is the given one.
 */
using System.Linq;
using Assets.Scripts._1_Merge.Meta;
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts._1_Merge.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeTests
{
    public class InventoryTests : Game
    {
        public InventoryTests()
        {
            Boot();
        }

        [Fact]
        public void NewGameShowsStartingState()
        {
            Assert.Equal("500", Text("GoldText"));
            Assert.Equal("5", Text("GemsText"));
            Assert.Equal("1", Find<Image>("StarIcon").GetComponentInChildren<TMP_Text>().text);
            Assert.Equal("WAVE 1", Text("WaveText"));
            Assert.Equal("Kill <b>50</b> enemies", Text("KillText"));
            Assert.Equal("0 / 10", Text("XPText"));
            Assert.Equal("0 / sec", Text("GoldPerSecondText"));
            // Of the four starting slots, only the first holds a chest.
            Assert.Equal(new[] { true, false, false, false }, MergeTurretContainerUi.instance.Buttons.Select(b => b.Data.IsInChest));
            Assert.True(Part<Image>(0, "Chest").gameObject.activeInHierarchy);
            // Turrets with index 0 and 1 start active and the rest are hidden.
            Assert.All(TurretManager.instance.Turrets, t => Assert.Equal(t.Index <= 1, t.gameObject.activeSelf));
        }

        [Fact]
        public void OpeningTheChestShowsALevelOneRobotAndEndsTheTutorial()
        {
            // In these tests screen point 210,820 is slot 0, 430,820 is slot 1 and 650,820 is slot
            // 2, and the drags below rely on this.
            Do("click 210 820");
            Assert.True(Progress.DidTutorial);
            // InventorySlotData is compared by value: level 1, available, no tower, not in a
            // chest.
            Assert.Equal(new InventorySlotData(1, true, null, false), Slot(0).Data);
            Assert.Equal("robot_1", Part<Image>(0, "UnitImage").sprite.name);
            Assert.True(Part<Image>(0, "UnitImage").gameObject.activeInHierarchy);
            Assert.False(Part<Image>(0, "Chest").gameObject.activeInHierarchy);
        }

        [Fact]
        public void BuyingChargesTheFreeChestLevelPriceRaisedPerPurchaseIntoTheFirstEmptySlots()
        {
            Progress.HighestUpgradeLevel = 5;
            // The first buy takes gold from 500 to 400, so it costs 100 and sets the level 1
            // purchase count to 1. After adding 1100 (1500 in all), two more buys leave 1065, so
            // they cost 435 together and fill slots 2 and 3 with level 2 robots.
            Do("press BuyButton");
            Assert.Equal(new[] { 1, 1, 0, 0 }, Levels());
            Assert.Equal((400, 1), ((int)Progress.Gold, Progress.GetPurchaseAmount(1)));
            Progress.ChangeGold(1100);
            Do("press BuyButton", "press BuyButton");
            Assert.Equal(1065, (int)Progress.Gold);
            Assert.Equal(new[] { 1, 1, 2, 2 }, Levels());
            Assert.Equal("276", Text("BuyPriceText"));
            // All four slots are now full, so this press spends no gold.
            Do("press BuyButton");
            Assert.Equal(1065, (int)Progress.Gold);
            Assert.Equal("No free slots!", Text("MessageText"));
        }

        [Theory]
        [InlineData(99, "Not enough coins!")]
        [InlineData(100, "No free slots!")]
        public void BuyChecksCoinsBeforeSlots(int gold, string message)
        {
            // Slot 0 already holds the starting chest, so these three calls fill the bar.
            Put(1, 1);
            Put(2, 1);
            Put(3, 1);
            // Gold starts at 500, so this leaves exactly the given amount. With 99 the coin check
            // fails first, and with 100 the press gets past it to the slot check. Either way
            // nothing is bought and the purchase count stays 0.
            Progress.ChangeGold(gold - 500);
            Do("press BuyButton");
            Assert.Equal(message, Text("MessageText"));
            Assert.Equal(gold, (int)Progress.Gold);
            Assert.Equal(0, Progress.GetPurchaseAmount(1));
        }

        [Fact]
        public void MergingTwoEqualRobotsRaisesTheTargetAndShowsTheRecordPopupUntilClosed()
        {
            Put(0, 1);
            Put(1, 1);
            // The 0.4 second wait lets the merge finish. The log returned by Do carries the audio
            // line checked below.
            string log = Do("drag 210 820 430 820", "wait 0.4");
            Assert.Equal(new[] { 0, 2, 0, 0 }, Levels());
            Assert.Equal(4, Part<ParticleSystem>(1, "MergeParticles").EmitCount);
            Assert.Contains("PlayOneShot clip_Merge on UiAudio", log);
            // Merging into level 2 opens the record popup here and stops time until it is closed.
            // The next test, with highest level 3, gets no popup from the same merge.
            Assert.True(Find<MergeRecordPopup>().gameObject.activeSelf);
            Assert.Equal("Rookie", Text("RecordNameText"));
            Assert.InRange(Find<Image>("RecordPowerBarFill").fillAmount, 0, 1);
            Assert.InRange(Find<Image>("RecordSpeedBarFill").fillAmount, 0.001f, 1);
            Assert.Equal(2, Find<UnlockCamera>().GetComponentInChildren<MergeTurret>().Level);
            Assert.Equal(0, Time.timeScale);
            Do("press RecordCloseButton");
            Assert.Equal(1, Time.timeScale);
            Assert.False(Find<MergeRecordPopup>().gameObject.activeSelf);
            Assert.False(Find<UnlockCamera>().gameObject.activeSelf);
        }

        [Fact]
        public void MergingBelowTheHighestLevelOpensNoRecordPopup()
        {
            Progress.HighestUpgradeLevel = 3;
            Put(0, 1);
            Put(1, 1);
            Do("drag 210 820 430 820", "wait 0.4");
            Assert.Equal(2, Slot(1).Data.Level);
            Assert.False(Find<MergeRecordPopup>().gameObject.activeSelf);
            Assert.Equal(1, Time.timeScale);
        }

        [Fact]
        public void DraggingOntoAnEmptySlotMovesTheRobot()
        {
            Put(0, 3);
            // Dropping on an empty slot moves the robot there and leaves the source slot at level
            // 0.
            Do("drag 210 820 650 820");
            Assert.Equal(new[] { 0, 0, 3, 0 }, Levels());
            Assert.True(Slot(2).Data.IsAvailable);
        }

        [Fact]
        public void DraggingOntoTheDeleteButtonEmptiesTheSlot()
        {
            Put(0, 2);
            // In these drags the delete button sits at 680,150.
            Do("drag 210 820 680 150");
            Assert.Equal(new InventorySlotData(0, false, null, false), Slot(0).Data);
            Assert.False(Part<TextMeshProUGUI>(0, "LevelText").gameObject.activeSelf);
        }

        [Fact]
        public void PlacingOnTheMapTakesTheNearestFreeTowerAndClickingTheSlotTakesItBack()
        {
            Put(0, 1);
            MergeTurretBase tower = TurretManager.instance.GetTurretById("Tower1");
            // Clicking an empty slot produces no host output.
            Assert.Empty(Do("click 430 820"));
            // Dropping at 700,1500 on the map puts the robot on Tower1. The slot keeps the robot
            // but greys it and marks it unavailable, and income rises to 40 per second.
            Do("drag 210 820 700 1500");
            Assert.Equal(1, tower.ActiveTurret.Level);
            Assert.Equal(new InventorySlotData(1, false, "Tower1", false), Slot(0).Data);
            Assert.Equal(Color.gray, Part<Image>(0, "UnitImage").color);
            Assert.Equal("40 / sec", Text("GoldPerSecondText"));
            // Clicking the slot of a placed robot takes it back from the tower and restores the
            // white, available slot.
            Do("click 210 820");
            Assert.Null(tower.ActiveTurret);
            Assert.Equal(new InventorySlotData(1, true, null, false), Slot(0).Data);
            Assert.Equal(Color.white, Part<Image>(0, "UnitImage").color);
            Assert.Equal("0 / sec", Text("GoldPerSecondText"));
        }

        /// <summary>
        /// There are four cases: a robot still in a chest dropped on the map at y 1500, a level 1
        /// dropped on a level 1 in a chest, levels 2 and 3 that differ, and two level 30 robots. In
        /// each case both slots must stay as they were.
        /// </summary>
        [Theory]
        [InlineData(1, true, 0, false, 1, 0, 1500)]
        [InlineData(1, false, 1, true, 1, 1, 820)]
        [InlineData(2, false, 3, false, 2, 3, 820)]
        [InlineData(30, false, 30, false, 30, 30, 820)]
        public void DropsThatNeitherMergeNorMoveLeaveBothSlots(int from, bool fromChest, int to, bool toChest, int fromAfter, int toAfter, int toY)
        {
            Put(0, from, fromChest);
            Put(1, to, toChest);
            Do($"drag 210 820 430 {toY}");
            Assert.Equal(new InventorySlotData(fromAfter, true, null, fromChest), Slot(0).Data);
            Assert.Equal(new InventorySlotData(toAfter, true, null, toChest), Slot(1).Data);
        }

        [Fact]
        public void DroppingOntoAPlacedRobotFreesItsTowerAndMerges()
        {
            Put(0, 1);
            Put(1, 1);
            // The first drag places slot 1's robot on Tower1. The second drops slot 0 onto it,
            // which must free Tower1 before the merge yields an available level 2.
            Do("drag 430 820 450 1560", "drag 210 820 430 820");
            Assert.Null(TurretManager.instance.GetTurretById("Tower1").ActiveTurret);
            Assert.Equal(new InventorySlotData(2, true, null, false), Slot(1).Data);
        }

        [Fact]
        public void SlotAddedOnLevelUpKeepsItsRobotAfterRestart()
        {
            // Two XP grants level up twice and reach five slots, so index 4 exists for Put.
            Progress.AddXP(10);
            Progress.AddXP(20);
            Put(4, 3);
            // Quit writes progress to the prefs file and Boot reloads it from there.
            Do("quit");
            Boot();
            Assert.Equal(3, Slot(4).Data.Level);
            Assert.Equal("3", Part<TextMeshProUGUI>(4, "LevelText").text);
        }

        private static MergeTurretButtonUi Slot(int index)
        {
            return MergeTurretContainerUi.instance.Buttons[index];
        }

        private static int[] Levels()
        {
            return MergeTurretContainerUi.instance.Buttons.Select(b => b.Data.Level).ToArray();
        }

        private static void Put(int index, int level, bool inChest = false)
        {
            Slot(index).Set(level, true, null, inChest);
        }

        private static T Part<T>(int index, string name) where T : Component
        {
            // Matches by name and by the slot the component sits under, inactive ones included.
            return Object.FindObjectsOfType<T>(true).First(c => c.name == name && c.GetComponentInParent<MergeTurretButtonUi>(true) == Slot(index));
        }
    }
}
