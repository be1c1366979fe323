/*
 * Controls one turret in the merge scene. Each frame, while enemies exist, it keeps or picks a
 * target, turns its body and weapons toward it, and fires whenever its Cooldown allows. Every
 * weapon shot raises Fired, and fire-effect components on the same object react to it.
 * SelectedWeapon, and so ProjectileSpawnTransform, points at the firing weapon when the event is
 * raised. Setup must run after the turret is placed on a base, because Position, used for
 * targeting and body aim, is set only there.
 */
using System;
using Assets.Scripts._1_Merge.Enemies;
using Assets.Scripts.Utils;
using System.Linq;
using System.Numerics;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Scripts._1_Merge.Turret
{
    [RequireComponent(typeof(Cooldown))]
    public class MergeTurret : MonoBehaviour
    {
        [SerializeField] private int _level;
        [SerializeField] private Transform _bodyTransform;

        [SerializeField] private ParticleSystem _muzzleParticleSystemPrefab;
        [SerializeField] private float _pickEnemyDelay = 0.2f;
        [SerializeField] private bool _xAxisRotationEnabled = true;
        
        [SerializeField] private Weapon[] _weapons;
        public           Weapon   SelectedWeapon;
        [SerializeField] private Animator _characterAnimator;
        
        [SerializeField] private float _damagePerSecond = 10;
        public                   bool  IsSerialShooting => _isSerialShooting;
        [SerializeField] private bool  _isSerialShooting = false;


        /// <summary>
        /// Earliest time a new target may be chosen; it starts at 0, so the first pick is
        /// immediate.
        /// </summary>
        private float _nextPickEnemyTime;
        /// <summary>
        /// Counts every shot; weapons are picked in turn by taking it modulo the weapon count.
        /// </summary>
        private int _shotsMade = 0;

        public float DamagePerSecond => _damagePerSecond;
        public Weapon[] Weapons => _weapons;
        public Cooldown Cooldown { get; private set; }
        public event Action Fired;

        public Vector3 Position { get; private set; }

        public int Level => _level;

        public Transform BodyTransform => _bodyTransform;
        public Transform ProjectileSpawnTransform => SelectedWeapon.ProjectilePoint;
        public MergeEnemy TargetedEnemy { get; private set; }

        private void Awake()
        {
            Cooldown = GetComponent<Cooldown>();
            // Replaces the inspector damage with the economy's earnings for this level; only
            // instances run Awake, so prefab assets keep the inspector value.
            _damagePerSecond = MonoSingleton<EconomyManager>.instance.GetUnitEarnings(_level);
            TryInstantiateMuzzleFlare();
        }

        private void TryInstantiateMuzzleFlare()
        {
            if (_muzzleParticleSystemPrefab == null)
            {
                return;
            }

            foreach (Weapon weapon in _weapons)
            {
                weapon.MuzzleParticles = Instantiate(_muzzleParticleSystemPrefab, weapon.ProjectilePoint);
                weapon.MuzzleParticles.transform.localPosition = Vector3.zero;
                // Cancels the weapon's inherited scale so the flare's world scale on x is 1: with
                // a lossy x of 0.5 the local scale doubles.
                weapon.MuzzleParticles.transform.localScale *= 1 / weapon.MuzzleParticles.transform.lossyScale.x;
                weapon.MuzzleParticles.transform.localRotation = Quaternion.identity;
            }
        }

        public void Setup(MergeTurretBase mergeTurretBase)
        {
            transform.parent = mergeTurretBase.transform;

            // Raises the turret by the collider's height so it sits on top of the base.
            float yAdjust = mergeTurretBase.GetComponent<BoxCollider>().size.y;
            Vector3 turretPosition = mergeTurretBase.transform.position + Vector3.up * yAdjust;
            transform.position = turretPosition;
            transform.localScale = Vector3.one * 1.5f;

            // Position then has y 0, so body aim and target distance are measured from ground
            // level rather than from the turret's raised spot.
            if (!_xAxisRotationEnabled)
            {
                turretPosition.y = 0;
            }

            Position = turretPosition;
        }

         private void Update()
        {
            if (MergeEnemyManager.instance == null)
            {
                return;
            }

            // With no enemies there is no targeting or firing, and the current target is left as
            // it was.
            if (MergeEnemyManager.instance.Enemies.Count == 0)
            {
                return;
            }
            
            TryPickNewTargetByDistance();

            if (!TargetedEnemy)
            {
                return;
            }

            LookAtTargetedEnemy();

            TryFireAtTargetedEnemy();
        }

        private void TryFireAtTargetedEnemy()
        {
            if (!Cooldown.TryActivate())
            {
                return;
            }
            
            if (MergeEnemyManager.instance.Enemies.Count == 0)
            {
                return;
            }


            if (_isSerialShooting)
            {
                // Serial mode fires one weapon per cooldown in turn: with three weapons the shots
                // go 0, 1, 2, 0 and so on. It needs at least one weapon, because the modulo
                // divides by the count.
                SelectedWeapon = _weapons[_shotsMade % (_weapons.Length)];

                SelectedWeapon.Animator.Shoot();

                if (SelectedWeapon.MuzzleParticles != null)
                {
                    SelectedWeapon.MuzzleParticles.Play();
                }

                // Fire picks the same index again before incrementing, so listeners see this
                // weapon.
                Fire();
            }
            else
            {
                // Volley mode animates every weapon and runs Fire once per weapon, so Fired is
                // raised that many times and _shotsMade grows by the weapon count. Since it starts
                // at 0, Fire picks the k-th weapon for the k-th pass of this loop.
                foreach (Weapon weapon in _weapons)
                {
                    weapon.Animator.Shoot();

                    if (weapon.MuzzleParticles != null)
                    {
                        weapon.MuzzleParticles.Play();
                    }
                    Fire();
                }
            }

            if (_characterAnimator != null)
            {
                _characterAnimator?.SetTrigger("Shoot");
            }
        }

        private void Fire()
        {
            // Set before the event so handlers read the firing weapon's projectile point.
            SelectedWeapon = _weapons[_shotsMade % (_weapons.Length)];
            AnimationUtils.SafeInvoke(Fired);
            _shotsMade++;
        }

        private void LookAtTargetedEnemy()
        {
            // Lerping by a rate times deltaTime eases toward the target direction. The body turns
            // from Position at rate 6, and the weapons turn from the transform's position at rate
            // 10, so the weapons settle faster.
            Vector3 direction = Vector3.Normalize(TargetedEnemy.transform.position - Position);
            _bodyTransform.forward = Vector3.Lerp(_bodyTransform.forward, direction, 6 * Time.deltaTime);

            Vector3 directionForWeapons = Vector3.Normalize(TargetedEnemy.transform.position - transform.position);
            foreach (Weapon weapon in _weapons)
            {
                weapon.Animator.transform.forward = Vector3.Lerp(weapon.Animator.transform.forward,
                                                                 directionForWeapons, 10 * Time.deltaTime);
            }
        }

        private void OnDestroy()
        {
            Fired = null;
        }

        private void TryPickNewTargetByDistance()
        {
            // The current target is kept while it is alive and within 30 units of the turret; only
            // otherwise is a new pick considered.
            if (TargetedEnemy && TargetedEnemy.Damageable.IsAlive &&
                Vector3.Distance(TargetedEnemy.transform.position, transform.position) < 30)
            {
                return;
            }

            // enough time must elapse between target swaps
            if (Time.time < _nextPickEnemyTime)
            {
                return;
            }

            // Picks the enemy nearest to Position; FirstOrDefault gives null if the list is empty.
            TargetedEnemy = MergeEnemyManager.instance.Enemies
                                                      .OrderBy(enemy => Vector3.Distance(Position,
                                                                                         enemy.transform.position))
                                                      .FirstOrDefault();

            // Blocks the next pick for _pickEnemyDelay seconds, 0.2 by default, even if this
            // target is lost sooner.
            _nextPickEnemyTime = Time.time + _pickEnemyDelay;
        }

        public BigInteger CalculateBuyPrice()
        {
            return EconomyManager.instance.GetAlteredUnitPrice(Level, MergeProgress.Instance.GetPurchaseAmount(Level));
        }
    }
}
