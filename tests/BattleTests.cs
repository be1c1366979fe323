/*
 * Plays the merge battle scene through text commands passed to Do (clicks and drags at screen
 * points, waits in simulated seconds, presses of named buttons, key presses) and checks the
 * outcome through the enemy manager, Progress, the economy and reward managers, and UI objects
 * found by name or type. xUnit creates a new BattleTests instance for each test, so the
 * constructor calls Boot before every test and caches the enemy manager singleton that the test
 * then uses. PlaceRobot and KillUntilBossIsDue wrap command sequences that the tests reuse. Within
 * a test the steps depend on order, because each assertion reads state left by the time already
 * advanced and by the objects earlier commands created.
 */
using System;
using System.Linq;
using System.Reflection;
using Assets.Scripts._1_Merge.Enemies;
using Assets.Scripts._1_Merge.Meta;
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts.Abilities;
using Assets.Scripts.Utils.ObjectPool;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace MergeTests
{
    public class BattleTests : Game
    {
        private readonly MergeEnemyManager _enemies;

        public BattleTests()
        {
            Boot();
            _enemies = MergeEnemyManager.instance;
        }

        /// <summary>
        /// Clicks (210, 820), drags from there to (450, 1560), and returns whatever turret the base
        /// named Tower1 now holds, so the drag has to end on that base.
        /// </summary>
        private MergeTurret PlaceRobot()
        {
            Do("click 210 820", "drag 210 820 450 1560");
            return Find<MergeTurretBase>("Tower1").ActiveTurret;
        }

        /// <summary>
        /// Kills in 0.3 s rounds, at most 300 of them, and stops as soon as RemainingWaveEnemies
        /// reaches 0; the closing 1 s wait lets the scene react before callers check the summon
        /// button.
        /// </summary>
        private void KillUntilBossIsDue()
        {
            Do("wait 0.3");
            for (int i = 0; i < 300 && _enemies.RemainingWaveEnemies > 0; i++)
            {
                // Killed enemies must have left the list within the 0.3 s wait, or this check
                // fails on the next round.
                Assert.All(_enemies.Enemies, e => Assert.True(e.Damageable.IsAlive));
                // ToList copies the enemies first, because each death removes that enemy from
                // Enemies while the loop is still running.
                foreach (MergeEnemy enemy in _enemies.Enemies.Take(_enemies.RemainingWaveEnemies).ToList())
                {
                    // Damage equal to the whole remaining Life kills in one hit.
                    enemy.Damageable.Damage(enemy.Damageable.Life, Vector3.right);
                }

                Do("wait 0.3");
            }

            Do("wait 1");
        }

        private static float Fill(string name) => Find<Image>(name).fillAmount;

        [Fact]
        public void PlacedRobotShootsWalkingEnemiesForGoldAndClearsTheWave()
        {
            Do("wait 11");
            // By 11 s enemies must be walking on exactly two distinct paths.
            Assert.Equal(2, _enemies.Enemies.Select(e => e.PathIndex).Distinct().Count());
            Transform walker = _enemies.Enemies[0].transform;
            Vector3 at = walker.position;
            Do("wait 0.2");
            Assert.NotEqual(at, walker.position);
            MergeTurret robot = PlaceRobot();
            Vector3 facing = robot.BodyTransform.forward;
            int hits = 0;
            _enemies.EnemyDamaged += (enemy, damage) => hits++;

            Do("wait 1");
            Assert.NotEqual(facing, robot.BodyTransform.forward);
            Assert.True(hits > 0);
            // Gold must already have risen above 500 from the robot's kills.
            Assert.True(Progress.Gold > 500);
            Assert.Contains(Object.FindObjectsOfType<FlyingCoin>(), c => c.gameObject.activeSelf);

            Do("wait 12");
            Assert.Equal("WAVE 2", Text("WaveText"));
            Vector3 chest = GroundChest.instance.transform.position;
            // Passing true includes inactive objects; a coin that has landed is deactivated, so
            // the inactive ones are the landed coins.
            var landed = Object.FindObjectsOfType<FlyingCoin>(true).Where(c => !c.gameObject.activeSelf).ToList();
            Assert.NotEmpty(landed);
            // Scaling by (1, 0, 1) drops the height, so only the distance across the ground to the
            // chest has to be at most 1.01.
            Assert.All(landed, c => Assert.InRange(Vector3.Scale(c.transform.position - chest, new Vector3(1, 0, 1)).magnitude, 0, 1.01f));

            // Deaths past the wave's count, before the next wave starts, end that wave once.
            void Kill(int count) => _enemies.Enemies.Take(count).ToList().ForEach(e => e.Damageable.Damage(e.Damageable.Life, Vector3.right));
            // Polls every 0.5 s, for at most 100 polls (50 s), until the wave has spawned
            // WaveEnemiesToSpawn enemies.
            void WaitForFullWave()
            {
                for (int i = 0; i < 100 && _enemies.Enemies.Count < _enemies.WaveEnemiesToSpawn; i++)
                {
                    Do("wait 0.5");
                }
            }

            Do("click 210 820");
            // The update step of this loop is the 0.5 s wait, so everyone present is killed every
            // half second until Progress.Wave changes.
            for (int wave = Progress.Wave; wave == Progress.Wave; Do("wait 0.5"))
            {
                Kill(99);
            }

            // Kill(1) followed by Kill(99) can exceed the wave's count, yet the final check
            // accepts exactly one step up from here.
            int next = Progress.Wave + 1;
            WaitForFullWave();
            Kill(1);
            WaitForFullWave();
            Kill(99);
            Do("wait 0.5");
            Assert.Equal(next, Progress.Wave);
        }

        [Fact]
        public void BossIsSummonedAtZeroKillsLeftAndEitherDiesRaisingTheWaveOrLeaves()
        {
            KillUntilBossIsDue();
            Assert.True(Find<Button>("SummonBossButton").gameObject.activeSelf);
            // At zero kills left the summon button replaces the kill counter.
            Assert.False(Find<TMPro.TMP_Text>("KillText").gameObject.activeSelf);
            var others = _enemies.Enemies.ToList();
            int wave = Progress.Wave;

            Do("press SummonBossButton");
            Assert.False(Find<Button>("SummonBossButton").gameObject.activeSelf);
            // Single fails unless the summon leaves the boss as the only enemy in the list.
            MergeEnemy boss = _enemies.Enemies.Single();
            Assert.True(boss.IsBoss);
            Assert.Equal("Boss level!", Text("KillText"));
            Do("wait 1.1");
            Assert.NotEmpty(others);
            // Every enemy that was present before the summon must compare equal to null, that is,
            // be destroyed, within 1.1 s.
            Assert.All(others, e => Assert.True(e == null));

            boss.Damageable.Damage(boss.Damageable.Life, Vector3.right);
            Assert.Equal(wave + 1, Progress.Wave);
            Assert.Equal(0.2f, Time.timeScale);
            // The label shows Progress.Wave + 1: with wave 3 before the kill, Progress.Wave
            // becomes 4 and the label reads WAVE 5.
            Assert.Equal($"WAVE {wave + 2}", Text("WaveText"));
            Assert.Equal("Kill <b>50</b> enemies", Text("KillText"));
            Do("wait 1.1");
            // The slow motion to 0.2 lasts less than 1.1 s of simulated time.
            Assert.Equal(1f, Time.timeScale);

            KillUntilBossIsDue();
            wave = Progress.Wave;
            int dismissals = 0;
            // Counts only the events that report false, so a boss level starting is not counted.
            _enemies.BossLevelStateChanged += isBossLevel => dismissals += isBossLevel ? 0 : 1;
            // The boss is left alive here; within 18 s it must leave and restore the 50-kill
            // target without raising the wave.
            Do("press SummonBossButton", "wait 18");
            Assert.Equal(1, dismissals);
            Assert.DoesNotContain(_enemies.Enemies, e => e.IsBoss);
            Assert.False(_enemies._isInBossFight);
            Assert.Equal(50, _enemies.RemainingWaveEnemies);
            Assert.Equal(wave, Progress.Wave);
            Assert.Equal("Kill <b>50</b> enemies", Text("KillText"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void FreeChestAppearsInAnEmptySlotOnlyAfterTheTutorial(bool tutorial)
        {
            // Only the true case clicks (210, 820) before waiting, and only that case expects a
            // chest.
            if (tutorial)
            {
                Do("click 210 820");
            }

            Do("wait 9.5");
            // After 9.5 s exactly one inventory slot holds something.
            Assert.Single(Progress.InventoryData.Values, s => s.Level > 0);
            Do("wait 13");
            // Slot key 0 is left out; a chest has to appear in another occupied slot.
            var chests = Progress.InventoryData.Where(s => s.Key > 0 && s.Value.Level > 0).ToList();
            Assert.Equal(tutorial ? 1 : 0, chests.Count);
            if (tutorial)
            {
                int level = EconomyManager.instance.Metadata.GetFreeChestLevel();
                Assert.True(chests[0].Value.IsInChest);
                // The chest may be one level off the level that the economy metadata gives for a
                // free chest.
                Assert.InRange(chests[0].Value.Level, level - 1, level + 1);
            }
        }

        [Fact]
        public void GoldPerSecondFollowsPlacedRobotsAndTurboAndSchedulesADayOfEarnings()
        {
            string log = Do("click 210 820", "drag 210 820 450 1560");
            Assert.Equal("40 / sec", Text("GoldPerSecondText"));
            // 40 gold a second over 86400 seconds, one day, gives 3456000.
            Assert.Contains("SetOfflineEarningsNotification 3456000", log);

            log = Do("key T", "wait 0.1");
            // Doubled by turbo: 80 × 86400 = 6912000.
            Assert.Equal("80 / sec", Text("GoldPerSecondText"));
            Assert.Contains("SetOfflineEarningsNotification 6912000", log);

            // A turbo due time of now ends turbo, which the next 0.1 s wait must pick up.
            Progress.ChangeTurboDueTime(DateTime.Now);
            log = Do("wait 0.1");
            Assert.Equal("40 / sec", Text("GoldPerSecondText"));
            Assert.Contains("SetOfflineEarningsNotification 3456000", log);

            log = Do("click 210 820");
            Assert.Equal("0 / sec", Text("GoldPerSecondText"));
            Assert.Contains("SetOfflineEarningsNotification 0", log);
        }

        [Fact]
        public void NextDayCountdownShowsTimeToMidnightAndItsZeroPathReloadsTheScene()
        {
            string text = Text("NextDayText");
            Assert.StartsWith("MORE IN ", text);
            // "MORE IN " is 8 characters, so the rest is parsed as hh:mm:ss and must lie within 2
            // s of the time left until midnight.
            TimeSpan shown = TimeSpan.ParseExact(text.Substring(8), @"hh\:mm\:ss", null);
            Assert.InRange((DateTime.Today.AddDays(1) - DateTime.Now - shown).TotalSeconds, -2, 2);

            var countdown = Find<TimeTextToNextDay>();
            SharedUi.instance.ReloadGameScene();
            Do("wait 0.2");
            // The countdown object from before the reload must be destroyed after 0.2 s, while the
            // new scene shows its own.
            Assert.True(countdown == null);
            Assert.StartsWith("MORE IN ", Text("NextDayText"));
            Assert.Equal("WAVE 1", Text("WaveText"));
            Progress.AddXP(10);
            // After the reload, 10 XP must leave exactly 10 gems.
            Assert.Equal(10, Progress.Gems);
        }

        [Fact]
        public void AbilityButtonFillFollowsTheCooldownAndClicksOnlyWhenReady()
        {
            int clicks = 0;
            Find<AbilityButton>().Clicked += b => clicks++;
            var button = Find<Button>("AbilityButton");

            Do("press AbilityButton");
            Assert.Equal(1, clicks);
            Assert.False(button.interactable);
            // Invoking onClick directly skips the interactable check in Button.OnPointerClick, so
            // the unchanged count shows that the ability button itself refuses while cooling down.
            button.onClick.Invoke();
            Assert.Equal(1, clicks);

            Do("wait 4");
            // The checks fit a cooldown of about 8 s: 4 s in, 4 / 8 gives a fill near 0.5, and by
            // 8.1 s it is full.
            Assert.InRange(Fill("AbilityFill"), 0.45f, 0.55f);
            Do("wait 4.1");
            Assert.Equal(1f, Fill("AbilityFill"));
            Assert.True(button.interactable);
            Do("press AbilityButton");
            Assert.Equal(2, clicks);
        }

        [Fact]
        public void AbilityButtonBindsTheScenesAbilityOfItsType()
        {
            var ability = Find<ActiveAbilityBase>("FireballAbility");
            Assert.Same(ability, Find<AbilityButton>().Ability);
            Assert.Same(ability.ButtonSprite, Find<Image>("AbilityFill").sprite);
        }

        [Fact]
        public void HitscanProjectileFliesStraightToWhereTheTargetWasAndRecycles()
        {
            MergeTurret robot = PlaceRobot();
            // No cap: the loop waits in 0.1 s steps until at least one enemy exists.
            while (_enemies.Enemies.Count == 0)
            {
                Do("wait 0.1");
            }

            var prefab = new GameObject("Hitscan").AddComponent<MergeHitscanProjectile>();
            // The new object is marked as an asset so that the pool can take it as a prefab to
            // copy.
            EngineHost.MarkAsset(prefab.gameObject);
            var pool = ObjectPool<MergeProjectileBase>.GetOrCreatePool(prefab);
            MergeProjectileBase shot = pool.Get();
            MergeEnemy target = _enemies.Enemies[0];
            Vector3 from = robot.ProjectileSpawnTransform.position;
            Vector3 to = target.transform.position;

            shot.FireAt(robot, target);
            Do("wait 0.1");
            Vector3 at = shot.transform.position;
            Assert.True(shot.isActiveAndEnabled);
            // The two distances add up to the whole distance only when the shot lies on the
            // straight segment to where the target stood at firing, checked to 3 decimals.
            Assert.Equal(Vector3.Distance(from, to), Vector3.Distance(from, at) + Vector3.Distance(at, to), 3);

            Do("wait 1");
            Assert.False(shot.gameObject.activeSelf);
            // 50 / 30 is about 1.67 units around the aimed point.
            Assert.InRange(Vector3.Distance(shot.transform.position, to), 0, 50 / 30f);
            // Getting the same instance back shows that deactivation returned the shot to the
            // pool.
            Assert.Same(shot, pool.Get());
        }

        [Fact]
        public void EnemyLifeIsGoldPerSecondTimesPathTimeSharedByTheWave()
        {
            Do("click 210 820", "press BuyButton", "wait 1.5");
            // Gold per second counts as at least 4.
            float gold = Mathf.Max(4, (float)RewardManager.instance.GetPotentialGoldPerSecond());
            // The difficulty is a private field, so it is read by reflection.
            var difficulty = (int)typeof(MergeEnemyManager).GetField("_currentDifficulty", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_enemies);
            Assert.NotEmpty(_enemies.Enemies);
            foreach (MergeEnemy enemy in _enemies.Enemies)
            {
                // With gold 40 and a path time of 19.6 s, the time rounds to 20 and gives 800; 50
                // enemies at difficulty 2 leave 8, so lives from round(4.8) = 5 up to 8 pass, and
                // never below 1.
                float life = Mathf.Round(gold * Mathf.Round(enemy.TimeToEndPath)) / (_enemies.WaveEnemiesToSpawn * difficulty);
                Assert.InRange(enemy.Damageable.StartingLife, Mathf.Max(1, Mathf.Round(life * 0.6f)), Mathf.Max(1, Mathf.Round(life)));
            }

            _enemies.SummonBoss();
            MergeEnemy boss = _enemies.Enemies.Single();
            // The boss's share is not divided by the wave size; 0.6 to 1.1 times the base value is
            // accepted.
            float bossLife = Mathf.Round(gold * Mathf.Round(boss.TimeToEndPath));
            Assert.InRange(boss.Damageable.StartingLife, Mathf.Round(bossLife * 0.6f), Mathf.Round(bossLife * 1.1f));
        }

        [Fact]
        public void DamageableReportsEachHitAndDiesOncePayingAndCountingOnce()
        {
            Do("wait 1");
            MergeEnemy enemy = _enemies.Enemies[0];
            Damageable life = enemy.Damageable;
            int damaged = 0, died = 0;
            life.Damaged += (d, amount) => damaged++;
            life.Died += d => died++;
            var gold = Progress.Gold;
            int left = _enemies.RemainingWaveEnemies;
            float full = life.StartingLife;

            life.Damage(full / 2, Vector3.right);
            // Half of the starting life leaves the enemy's health bar half full.
            Assert.Equal(0.5f, Object.FindObjectsOfType<HealthBar>().Single(b => b.BoundObject == life).GetComponent<Image>().fillAmount);
            Assert.Equal(gold, Progress.Gold);
            life.Damage(full, Vector3.right);
            // The third hit lands on a dead enemy: Life stays at 0 and neither event fires again.
            life.Damage(full, Vector3.right);

            Assert.Equal(0, life.Life);
            Assert.Equal((2, 1), (damaged, died));
            // The reward is the starting life times 10, rounded: a life of 8 pays 80 gold, once.
            Assert.Equal(gold + (int)Mathf.Round(full * 10), Progress.Gold);
            // The death counts toward the wave exactly once and removes the enemy from the list.
            Assert.Equal(left - 1, _enemies.RemainingWaveEnemies);
            Assert.DoesNotContain(enemy, _enemies.Enemies);
        }
    }
}
