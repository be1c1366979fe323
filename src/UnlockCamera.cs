/*
 * Preview singleton that shows an inert copy of a turret prefab under a container and hides itself
 * when closed. It is hidden when the singleton initializes and shown by DisplayTurret.
 */
using Assets._3rd_party.JellyTools.External_Utils;
using Assets.Scripts._1_Merge.Turret;
using UnityEngine;

public class UnlockCamera : MonoSingleton<UnlockCamera>
{
    [SerializeField] private Transform _container;

    private MergeTurret _copy;

    public void DisplayTurret(int level)
    {
        gameObject.SetActive(true);
        var turret = MergeTurretAccess.GetTurretPrefab(level);

        _copy = Instantiate(turret);
        _copy.transform.SetParent(_container);
        _copy.transform.localPosition = Vector3.zero;
        _copy.transform.localRotation = Quaternion.identity;
        // Disabling the MergeTurret component keeps the copy as a static display model.
        _copy.enabled = false;
        
    }

    public void Close()
    {
        // Removes every child of the container, not only the last copy, so copies from repeated
        // DisplayTurret calls are cleared as well.
        _container.ForEachChild(child => { Destroy(child.gameObject); }, false);

        gameObject.SetActive(false);
    }

    protected override void InternalInit()
    {
        gameObject.SetActive(false);
    }

    protected override void InternalOnDestroy()
    {
    }
}
