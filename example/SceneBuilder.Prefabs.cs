using System.Collections.Generic;
using Assets.Scripts._1_Merge.Meta;
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts.FX;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Merge;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MergeExample
{
    /// <summary>
    /// The prefabs: robots (Resources "Turrets"), enemies (Resources "Enemies"), and the pooled or
    /// instantiated items the scene's components point at.
    /// </summary>
    public static partial class SceneBuilder
    {
        private const int RobotLevels = 30;

        private static FlyingCoin _coinPrefab;
        private static ProjectileFx _projectilePrefab;
        private static HealthBar _healthBarPrefab;
        private static ParticleSystem _returnParticlesPrefab;
        private static ParticleSystem _muzzlePrefab;
        private static MergeTurretButtonUi _slotPrefab;
        private static StoreRow _storeRowPrefab;
        private static RewardBar _rewardBarPrefab;

        private static readonly List<GameObject> Robots = new List<GameObject>();
        private static readonly List<GameObject> Enemies = new List<GameObject>();

        /// <summary>
        /// Prefabs are assets: made once and reused by every later load while the engine keeps
        /// them (the game holds them in static lists); the Resources registry is filled anew.
        /// </summary>
        private static void BuildPrefabs(EconomyData economy)
        {
            if (_coinPrefab == null)
            {
                MakePrefabs(economy);
            }

            if (Resources.LoadAll<MergeTurret>("Turrets").Length == 0)
            {
                Robots.ForEach(robot => Resources.Register("Turrets", robot));
                Enemies.ForEach(enemy => Resources.Register("Enemies", enemy));
            }
        }

        private static void MakePrefabs(EconomyData economy)
        {
            _coinPrefab = new GameObject("Coin").AddComponent<FlyingCoin>();
            Set(_coinPrefab, "_flySpeed", 0.08f);
            _projectilePrefab = new GameObject("Projectile").AddComponent<ProjectileFx>();
            _returnParticlesPrefab = new GameObject("ReturnParticles").AddComponent<ParticleSystem>();
            _muzzlePrefab = new GameObject("MuzzleFlash").AddComponent<ParticleSystem>();
            _healthBarPrefab = HealthBarPrefab();
            _slotPrefab = SlotPrefab();
            _storeRowPrefab = StoreRowPrefab();
            _rewardBarPrefab = RewardBarPrefab();

            foreach (Component prefab in new Component[]
                     {
                         _coinPrefab, _projectilePrefab, _returnParticlesPrefab, _muzzlePrefab, _healthBarPrefab, _slotPrefab,
                         _storeRowPrefab, _rewardBarPrefab
                     })
            {
                EngineHost.MarkAsset(prefab.gameObject);
            }

            Robots.Clear();
            float earnings = economy.FirstUnitEarnings;
            for (int level = 1; level <= RobotLevels; level++)
            {
                Robots.Add(RobotPrefab(level, earnings));
                earnings *= economy.EarningsIncrement;
            }

            Enemies.Clear();
            Enemies.Add(EnemyPrefab("Enemy1", 1, 5f, 1f, false));
            Enemies.Add(EnemyPrefab("Enemy2", 2, 6f, 0.8f, false));
            Enemies.Add(EnemyPrefab("Enemy3", 3, 4.5f, 1.3f, false));
            Enemies.Add(EnemyPrefab("Enemy4", 4, 7f, 0.9f, false));
            Enemies.Add(EnemyPrefab("Boss1", 1, 3f, 2.5f, true));
        }

        /// <summary>
        /// Levels 1-9 carry one gun, 10-19 two, 20-30 three; two-gun robots of even level fire them
        /// in turn; every third level spins a gattling barrel, every fifth lobs its shots.
        /// </summary>
        private static GameObject RobotPrefab(int level, float damagePerSecond)
        {
            var root = new GameObject("Robot" + level);
            var turret = root.AddComponent<MergeTurret>();
            Set(root.GetComponent<Cooldown>(), "_cooldownTime", 1f - 0.025f * (level - 1));

            var body = Node("Body", root.transform, new Vector3(0, 0.5f, 0));
            var animator = body.AddComponent<Animator>();

            int guns = level < 10 ? 1 : level < 20 ? 2 : 3;
            var weapons = new Weapon[guns];
            Transform barrel = null;
            for (int i = 0; i < guns; i++)
            {
                var gun = Node("Weapon" + (i + 1), body.transform, new Vector3((i - (guns - 1) / 2f) * 0.6f, 0.5f, 0));
                var recoil = Node("Recoil", gun.transform);
                barrel = Node("Barrel", recoil.transform).transform;
                var point = Node("ProjectilePoint", recoil.transform, new Vector3(0, 0, 1.2f));
                var flash = Node("MuzzleLight", point.transform).AddComponent<LightTransient>();

                var gunAnimator = gun.AddComponent<WeaponAnimator>();
                Set(gunAnimator, "_squeezeTransform", recoil.transform);
                Set(gunAnimator, "_lightFX", flash);
                weapons[i] = new Weapon { Animator = gunAnimator, ProjectilePoint = point.transform };
            }

            Set(turret, "_level", level);
            Set(turret, "_bodyTransform", body.transform);
            Set(turret, "_muzzleParticleSystemPrefab", _muzzlePrefab);
            Set(turret, "_weapons", weapons);
            Set(turret, "_characterAnimator", animator);
            Set(turret, "_damagePerSecond", damagePerSecond);
            Set(turret, "_isSerialShooting", guns == 2 && level % 2 == 0);
            turret.SelectedWeapon = weapons[0];

            var shots = root.AddComponent<MergeTurretProjectileEffect>();
            Set(shots, "_projectile", _projectilePrefab);
            Set(shots, "_projectileSpeed", 40f);
            Set(shots, "_isSlerped", level % 5 == 0);
            Set(shots, "_progressionCurve", AnimationCurve.Linear(0, 0, 1, 1));

            if (level % 3 == 0)
            {
                Set(root.AddComponent<GattlingMergeTurretFireEffect>(), "_barrelTransform", barrel);
            }

            EngineHost.MarkAsset(root);
            return root;
        }

        private static GameObject EnemyPrefab(string name, int level, float speed, float size, bool isBoss)
        {
            var root = new GameObject(name);
            var enemy = root.AddComponent<MergeEnemy>();
            var animation = root.AddComponent<EnemyAnimation>();
            var body = Node("Body", root.transform);
            body.transform.localScale = Vector3.one * size;
            var aim = Node("Aim", body.transform, new Vector3(0, 0.8f, 0));

            Set(enemy, "_level", level);
            Set(enemy, "_movementSpeed", speed);
            Set(enemy, "_aimTransform", aim.transform);
            Set(enemy, "_bodyTransform", body.transform);
            Set(enemy, "_healthBarOffset", new Vector2(0, isBoss ? 90 : 50));
            Set(enemy, "_isBoss", isBoss);
            Set(animation, "_body", body.transform);

            if (isBoss)
            {
                Set(root.AddComponent<ShakeTrigger>(), "_force", 0.5f);
            }

            EngineHost.MarkAsset(root);
            return root;
        }

        /// <summary>
        /// The bar is its own fill image, so its width (set from the bound life) is the bar's.
        /// </summary>
        private static HealthBar HealthBarPrefab()
        {
            Image fill = Img("HealthBar", null, 0, 0, 100, 12, "healthbar", Color.red);
            fill.raycastTarget = false;

            fill.gameObject.AddComponent<CanvasFollowWorldObject>();
            var bar = fill.gameObject.AddComponent<HealthBar>();
            Set(bar, "_fillImage", fill);
            return bar;
        }

        /// <summary>
        /// An inventory slot: a frame, and the unit shown in it (robot image, chest, level badge).
        /// The unit's own transparent image is its hit area while the robot image pops in.
        /// </summary>
        private static MergeTurretButtonUi SlotPrefab()
        {
            Image frame = Img("Slot", null, 0, 0, 200, 200, "slot_frame");
            Image unit = Img("Unit", frame.transform, 0, 0, 200, 200, null, new Color(1, 1, 1, 0));

            Image robot = Img("UnitImage", unit.transform, 0, 0, 170, 170, null);
            Image chest = Img("Chest", unit.transform, 0, 0, 150, 150, "chest");
            var hover = chest.gameObject.AddComponent<HoverMovement>();
            Set(hover, "_direction", Vector3.up);
            Set(hover, "_power", 8f);
            Set(hover, "_speed", 4f);
            Image badge = Img("NumberBackground", unit.transform, -65, -65, 60, 60, "level_badge");
            TextMeshProUGUI level = Txt("LevelText", unit.transform, -65, -65, 60, 60, "");
            var merge = Node("MergeParticles", unit.transform).AddComponent<ParticleSystem>();
            var rays = Node("RaysParticles", unit.transform).AddComponent<ParticleSystem>();

            var instance = unit.gameObject.AddComponent<MergeTurretInstanceUi>();
            Set(instance, "_backgroundImage", robot);
            Set(instance, "_availableColor", Color.white);
            Set(instance, "_unavailableColor", Color.gray);
            Set(instance, "_levelText", level);
            Set(instance, "_chestContainer", chest.gameObject);
            Set(instance, "_numberBackground", badge.gameObject);
            Set(instance, "_mergeParticles", merge);
            Set(instance, "_raysParticles", rays);
            Set(instance, "_uncoloredMaterial", new Material { name = "uncolored" });

            var slot = frame.gameObject.AddComponent<MergeTurretButtonUi>();
            Set(slot, "_instance", instance);
            return slot;
        }

        /// <summary>
        /// One store row, 1000 x 58: level, thumbnail, name, power and speed bars, buy button.
        /// </summary>
        private static StoreRow StoreRowPrefab()
        {
            Image back = Img("StoreRow", null, 0, 0, 1000, 58, "row_back");
            TextMeshProUGUI level = Txt("RowLevelText", back.transform, -470, 0, 50, 50, "");
            Image thumbnail = Img("RowThumbnail", back.transform, -410, 0, 50, 50, null);
            Image lockMark = Img("RowUnknownMark", back.transform, -410, 0, 50, 50, "question_mark");
            TextMeshProUGUI robotName = Txt("RowNameText", back.transform, -250, 0, 240, 50, "");
            ProgressBar power = Bar("RowPowerBar", back.transform, 30, 12, 220, 14);
            ProgressBar speed = Bar("RowSpeedBar", back.transform, 30, -12, 220, 14);
            Button buy = Btn("RowBuyButton", back.transform, 340, 0, 280, 50, "buy_button");
            Image currency = Img("RowCurrencyIcon", buy.transform, 230, 0, 40, 40, "coin");
            TextMeshProUGUI price = Txt("RowPriceText", buy.transform, 370, 0, 180, 40, "");
            Image gloss = Img("RowGloss", back.transform, 0, 0, 1000, 58, "gloss");
            var glosser = gloss.gameObject.AddComponent<UIGlosser>();

            var row = back.gameObject.AddComponent<StoreRow>();
            Set(row, "_powerBar", power);
            Set(row, "_speedBar", speed);
            Set(row, "_nameText", robotName);
            Set(row, "_levelText", level);
            Set(row, "_priceText", price);
            Set(row, "_buyButton", buy);
            Set(row, "_currencyIcon", currency);
            Set(row, "_coinSprite", SpriteNamed("coin"));
            Set(row, "_gemSprite", SpriteNamed("gem"));
            Set(row, "_lockerSprite", SpriteNamed("locker"));
            Set(row, "_unitThumbnail", thumbnail);
            Set(row, "_unavailableThumbnailMark", lockMark.gameObject);
            Set(row, "_glosser", glosser);
            return row;
        }

        private static RewardBar RewardBarPrefab()
        {
            Image back = Img("RewardBar", null, 0, 0, 700, 110, "reward_back");
            Image thumbnail = Img("RewardThumbnail", back.transform, -250, 0, 90, 90, null);
            TextMeshProUGUI quantity = Txt("RewardQuantity", back.transform, 100, 0, 300, 80, "");

            var bar = back.gameObject.AddComponent<RewardBar>();
            Set(bar, "_thumbnail", thumbnail);
            Set(bar, "_quantityText", quantity);
            return bar;
        }

        /// <summary>
        /// A progress bar: a back image and its fill image of the same rect.
        /// </summary>
        private static ProgressBar Bar(string name, Transform parent, float x, float y, float w, float h)
        {
            Image back = Img(name, parent, x, y, w, h, "bar_back", new Color(0.25f, 0.25f, 0.25f, 1));
            Image fill = Img(name + "Fill", back.transform, x, y, w, h, "bar_fill", new Color(0.3f, 0.8f, 1f, 1));
            var bar = back.gameObject.AddComponent<ProgressBar>();
            Set(bar, "_fill", fill);
            return bar;
        }
    }
}
