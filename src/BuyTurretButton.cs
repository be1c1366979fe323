/*
 * Shop button that buys a turret at the current free chest level. It reads that level from the
 * economy metadata, shows the turret's buy price and thumbnail, and recomputes the price on every
 * gold change by listening to MergeProgress.GoldChanged from Awake until OnDestroy. A click goes
 * ahead only when there is enough gold and an empty inventory slot.
 */
using System.Numerics;
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BuyTurretButton : MonoBehaviour
{
    /// <summary>
    /// Used only for the first prefab lookup; RefreshPrice replaces it with the free chest level.
    /// </summary>
    [SerializeField] private int _level = 1;
    [SerializeField] private TextMeshProUGUI _priceText;
    [SerializeField] private Image _robotImage;


    private MergeTurret _turretData;
    private BigInteger _price;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
        _turretData = MergeTurretAccess.GetTurretPrefab(_level);
        RefreshPrice();
        MergeProgress.Instance.GoldChanged += OnGoldChanged;
    }

    private void OnDestroy()
    {
        MergeProgress.Instance.GoldChanged -= OnGoldChanged;
    }

    private void OnGoldChanged(BigInteger previousAmount, BigInteger newAmount)
    {
        RefreshPrice();
    }

    private void RefreshPrice()
    { 
        // Prefab and thumbnail are reloaded only when the free chest level has moved; otherwise
        // the Image keeps its current sprite.
        if (_level != EconomyManager.instance.Metadata.GetFreeChestLevel())
        {
            _level = EconomyManager.instance.Metadata.GetFreeChestLevel();

            _turretData = MergeTurretAccess.GetTurretPrefab(_level);

            _robotImage.sprite = ContentDataManager.instance.GetRobotDataOfLevel(_level).Thumbnail;
        }
        
        _price = _turretData.CalculateBuyPrice();

        _priceText.text = EconomyUtils.BigNumberToString(_price);
    }

    private void OnClicked()
    {
        if (MergeProgress.Instance.Gold < _price)
        {
            MessagePrompter.instance.ShowMessage(MessageType.NoCoins, 2.6f);
            return;
        }

        var inventorySlot = MergeTurretContainerUi.instance.GetFirstEmptyButton();

        if(inventorySlot == null)
        {
            MessagePrompter.instance.ShowMessage(MessageType.NoSlots, 2.6f);
            return;
        }

        inventorySlot.Set(_level, true, null, false);

        // The count is raised before ChangeGold because ChangeGold fires GoldChanged, so the
        // RefreshPrice it triggers runs after the new count is stored.
        MergeProgress.Instance.IncreasePurchaseAmount(_level);
        MergeProgress.Instance.ChangeGold(-_price);

        DeviceVibration.Vibrate(1f);
        
        SoundPlayer.instance.PlaySoundByType(SoundType.Purchase, SoundChannel.UI);
    }
}
