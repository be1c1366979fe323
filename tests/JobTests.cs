using MergeExample;
using UnityEngine;
using Xunit;

namespace MergeTests
{
    public class JobTests : Game
    {
        public JobTests()
        {
            Boot();
        }

        [Fact]
        public void NewGameShowsStartingState()
        {
            Assert.Equal("500", Text("GoldText"));
            Assert.Equal("5", Text("GemsText"));
            Assert.Equal("WAVE 1", Text("WaveText"));
            Assert.Equal("Kill <b>50</b> enemies", Text("KillText"));
            Assert.Equal("0 / 10", Text("XPText"));
        }

        [Fact]
        public void OpeningTheChestGivesALevelOneRobotAndEndsTheTutorial()
        {
            Do("click 210 820", "wait 0.5");
            Assert.True(Progress.DidTutorial);
            Assert.Equal(1, Progress.InventoryData[0].Level);
            Assert.False(Progress.InventoryData[0].IsInChest);
        }
    }
}
