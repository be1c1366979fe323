/*
 * One inventory slot in the turret UI. Setup binds it to a slot index and loads that slot's saved
 * data, and Set replaces the data, saves it under the slot index, shows the turret view and passes
 * itself to it. Setup must run before Set, otherwise the data is saved under slot -1.
 */
using Assets.Scripts._1_Merge.Meta;
using UnityEngine;

/// <summary>
/// Container for a single turret button
/// </summary>
public class MergeTurretButtonUi : MonoBehaviour
{
    [SerializeField] private MergeTurretInstanceUi _instance;
    
    public int SlotIndex { get; private set; } = -1;
    public InventorySlotData Data { get; private set; }


    private void Awake()
    {
        // The turret view stays hidden until Set shows it.
        _instance.gameObject.SetActive(false);
    }

    public void Set(int level, bool isAvailble, string turretId = null, bool isInChest = false)
    {
        _instance.gameObject.SetActive(true);

        Data = new InventorySlotData(level, isAvailble, turretId, isInChest);
        MergeProgress.Instance.SetInventorySlot(SlotIndex, Data);
        _instance.Setup(this);
    }

    public void Setup(int slotIndex)
    {
        SlotIndex = slotIndex;
        Data = MergeProgress.Instance.GetInventorySlotData(SlotIndex);
        
        // Passes the loaded values back through Set, which writes the unchanged data to the save
        // again.
        Set(Data.Level, Data.IsAvailable, Data.TurretId, Data.IsInChest);
    }
}
