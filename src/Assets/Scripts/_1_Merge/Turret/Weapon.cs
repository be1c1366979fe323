/*
 * Inspector data for one weapon of a turret; MergeTurret fills MuzzleParticles at runtime, so that
 * field is hidden.
 */
using System;
using UnityEngine;
namespace Assets.Scripts._1_Merge.Turret
{
    [Serializable]
    public class Weapon
    {
        public WeaponAnimator Animator;
        [HideInInspector] public ParticleSystem MuzzleParticles;
        public Transform ProjectilePoint;
    }
}
