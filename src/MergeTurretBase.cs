/*
 * Turret base that owns the turret currently standing on it and saves its level to MergeProgress
 * under its own name. Awake restores the saved turret. AssignTurret replaces the turret, saves the
 * level and notifies listeners, and SnapTurret does the same and then animates the new turret in
 * from where it was dropped. Level 0 means an empty base.
 */
using System;
using Assets.Scripts._1_Merge.Turret;
using Assets.Game.Scripts.Gameplay;
using UnityEngine;

public class MergeTurretBase : MonoBehaviour
{
    [SerializeField] private ParticleSystem _appearanceParticles;

    public int Level { get; private set; }
    public MergeTurret ActiveTurret { get; private set; }

    public int Index;

    public string Id => name;

    public event Action<int> ActiveLevelChanged;

    private void Awake()
    {
        AssignTurret(MergeProgress.Instance.GetTurretLevel(this));
    }

    public void Upgrade()
    {
        // Only raises Level; it neither replaces the turret nor saves the new value.
        Level++;
    }

    public void SnapTurret(int level, Vector3 origin)
    {
        AssignTurret(level);

        // A drop within 5 units of the base skips the animation and leaves the turret where
        // AssignTurret put it.
        if (Vector3.Distance(origin, transform.position) < 5)
            return;

        var height = GetComponent<BoxCollider>().size.y;
        
        // Lifts the start point by the collider height so the turret tweens onto the top of the
        // base over 0.25 s.
        origin.y += height;
        ActiveTurret.transform.position = origin;
        
        
        LeanTween.moveLocal(ActiveTurret.gameObject, Vector3.zero + Vector3.up * height, .25f).setEaseInOutCubic();
    }

    public void AssignTurret(int level)
    {
        if (level == 0)
        {
            if (ActiveTurret != null)
            {
                Destroy(ActiveTurret.gameObject);
                ActiveTurret = null;
            }
        }
        else
        {
            if (ActiveTurret != null)
                Destroy(ActiveTurret.gameObject);
            // InstantiateTurret may return null, so Setup runs only when a turret was created.
            ActiveTurret = MergeTurretAccess.InstantiateTurret(level);
            if (ActiveTurret != null)
                ActiveTurret.Setup(this);
        }

        Level = level;
        // Level is saved for every call, including 0, so an emptied base also stays empty after a
        // reload.
        MergeProgress.Instance.SetTurretLevel(this);

        AnimationUtils.SafeInvoke(ActiveLevelChanged, level);
    }

    public void Appear()
    {
        _appearanceParticles.Play();
        Shakeable.instance.Shake(.6f);
    }

    private void OnDestroy()
    {
        // Clears all subscribers so none of them keep referring to the destroyed base.
        ActiveLevelChanged = null;
    }
}
