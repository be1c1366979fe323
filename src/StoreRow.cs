/*
 * One shop row for one turret level. Setup writes the name, level and stat bars. SetupAvailability
 * then picks a tier from the highest level reached, and RefreshByState turns that tier into a
 * price, icon and look. A gold change or re-enable runs these again. A buy checks funds, needs an
 * empty slot, charges, sends an analytics event and places the level in the first empty slot.
 */
using System.Numerics;
using Assets.Scripts._1_Merge;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Merge;
using Assets.Scripts._1_Merge.Turret;
using Assets.Scripts._1_Merge.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StoreRow : MonoBehaviour
{
	[SerializeField]
	private ProgressBar _powerBar; //Assigned via Inspector

	[SerializeField]
	private ProgressBar _speedBar; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _nameText; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _levelText; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _priceText; //Assigned via Inspector

	[SerializeField]
	private Button _buyButton; //Assigned via Inspector

	[SerializeField]
	private Image _currencyIcon; //Assigned via Inspector

	[SerializeField]
	private Sprite _coinSprite; //Assigned via Inspector

	[SerializeField]
	private Sprite _gemSprite; //Assigned via Inspector

	[SerializeField]
	private Sprite _lockerSprite; //Assigned via Inspector

	[SerializeField]
	private Image _unitThumbnail; //Assigned via Inspector

	[SerializeField]
	private GameObject _unavailableThumbnailMark; //Assigned via Inspector

	[SerializeField]
	private UIGlosser _glosser; //Assigned via Inspector

	public enum AvailabilityTypes
	{
		Coins,
		Gems,
		Locked,
		Undiscovered
	}

	/// <summary>
	/// Holds the coin or gem price for the current tier, or 0 in free shop mode; OnClickedBuy
	/// charges this exact value.
	/// </summary>
	private BigInteger _buyPrice;

	private int _level;

	private MergeTurret _turretData;

	private AvailabilityTypes _availability;

	private bool isGemPrice;

	private bool isUnavailable;

	private void Awake()
	{
		_buyButton.onClick.AddListener(OnClickedBuy);

		MergeProgress.Instance.GoldChanged += OnGoldChanged;
	}

	private void OnDestroy()
	{
		MergeProgress.Instance.GoldChanged -= OnGoldChanged;
	}

	/// <summary>
	/// The coin price and its affordability depend on gold, so both tier and price are rebuilt.
	/// </summary>
	private void OnGoldChanged(BigInteger previousAmount, BigInteger newAmount)
	{
		SetupAvailability();
		RefreshByState(); //So it will update when the shop is active and new robots are unlocked
	}

	private void OnEnable()
	{
		// Stays null until the first Setup, so enabling a row before then does nothing.
		if (_turretData != null)
		{
			Setup(_turretData);
		}
	}


	public void Setup(MergeTurret turretData)
	{
		// In free shop mode RefreshByState returns at once, so this zero price and coin look stay.
		if (DebugPanel.FreeShopMode)
		{
			_buyPrice = 0;
			_priceText.text = "Free!";
			_currencyIcon.sprite = _coinSprite;
			_buyButton.interactable = true;
			SetBuyButtonInteractableLook(true);
		}

		_level = turretData.Level;
		var robotData = ContentDataManager.instance.GetRobotDataOfLevel(_level);

		_turretData = turretData;
		_nameText.text = robotData.Name;
		_levelText.text = turretData.Level.ToString();

		SetupAvailability();
		
		var cooldown = turretData.GetComponent<Cooldown>();
		// Speed is the shortest turret cooldown over this cooldown, so a shorter cooldown gives a
		// larger value.
		var speedProgress = MergeTurretAccess.ShortestTurretCooldown / cooldown.CooldownTime;

		// Damage per second times cooldown gives damage per shot, divided by HighestTurretPower:
		// 10 DPS with a 2 s cooldown against a power of 40 gives 0.5.
		var powerProgress = (turretData.DamagePerSecond * cooldown.CooldownTime) / MergeTurretAccess.HighestTurretPower;

		_powerBar.SetProgress(powerProgress);
		_speedBar.SetProgress(speedProgress);

		_unitThumbnail.sprite = robotData.Thumbnail;

		RefreshByState();
	}

	/// <summary>
	/// With highest level 8: levels 1–3 cost coins (first branch), 4 costs coins (last branch), 5–6
	/// cost gems, 7–8 are locked and 9 upward are undiscovered. The first branch wins, so levels
	/// below 4 never lock.
	/// </summary>
	private void SetupAvailability()
	{
		if (DebugPanel.FreeShopMode)
		{
			_availability = AvailabilityTypes.Coins;
			return;
		}

		var highestUpgradeLevel = MergeProgress.Instance.HighestUpgradeLevel;

		if (_level <= highestUpgradeLevel && _level < 4)
		{
			_availability = AvailabilityTypes.Coins;
		}
		else if (_level > highestUpgradeLevel)
		{
			_availability = AvailabilityTypes.Undiscovered;
		}
		else if (_level >= highestUpgradeLevel - 1)
		{
			_availability = AvailabilityTypes.Locked;
		}
		else if (_level >= highestUpgradeLevel - 3)
		{
			_availability = AvailabilityTypes.Gems;
		}
		else
		{
			_availability = AvailabilityTypes.Coins;
		}
	}

	private void RefreshByState()
	{
		if (DebugPanel.FreeShopMode)
		{
			return;
		}
	
		switch (_availability)
		{
			case AvailabilityTypes.Coins:
				_currencyIcon.sprite = _coinSprite;
				// The price depends on how many of this level were bought before. Each coin
				// purchase raises that count, so the next refresh shows a new price.
				_buyPrice = EconomyManager.instance.GetAlteredUnitPrice(_level, MergeProgress.Instance.GetPurchaseAmount(_level));
				_priceText.text = EconomyUtils.BigNumberToString(_buyPrice);

				// This only changes the colour; the button stays clickable, and OnClickedBuy
				// checks funds again.
				SetBuyButtonInteractableLook(_buyPrice <= MergeProgress.Instance.Gold);

				ShowUndiscoveredUI(false);

				break;
			case AvailabilityTypes.Gems:
				_currencyIcon.sprite = _gemSprite;
				// The gem price is read from UnitPrices indexed by level.
				_buyPrice = EconomyManager.instance.Metadata.UnitPrices[_level].GemPrice;
				_priceText.text = EconomyUtils.BigNumberToString(_buyPrice);

				SetBuyButtonInteractableLook(_buyPrice <= MergeProgress.Instance.Gems);
				ShowUndiscoveredUI(false);
				break;
			case AvailabilityTypes.Locked:
			{
				SetBuyButtonInteractableLook(false);
				_currencyIcon.sprite = _lockerSprite;
				_priceText.text = "";
				ShowUndiscoveredUI(false);
				break;
			}
			case AvailabilityTypes.Undiscovered:
			{
				ShowUndiscoveredUI(true);
				SetBuyButtonInteractableLook(false);
				_currencyIcon.sprite = _lockerSprite;
				_priceText.text = "";
				break;
			}
		}
	}

	private void SetBuyButtonInteractableLook(bool interactable)
	{
		_buyButton.image.color = interactable ? _buyButton.colors.normalColor : _buyButton.colors.disabledColor;
	}

	private void ShowUndiscoveredUI(bool undiscovered)
	{
		_unitThumbnail.color = undiscovered ? new Color(0f, 0f, 0f, 0.5f) : Color.white;

		_unavailableThumbnailMark.gameObject.SetActive(undiscovered);

		// Passing false keeps the current text, so the real name returns only when Setup writes it
		// again.
		_nameText.text = undiscovered ? "???" : _nameText.text;

		if (undiscovered)
		{
			_powerBar.SetProgress(-1f);
			_speedBar.SetProgress(-1f);
		}
	}

	/// <summary>
	/// In free shop mode every check is skipped, and the tier is Coins with price 0, so gold
	/// changes by zero.
	/// </summary>
	private void OnClickedBuy()
	{
		if (!DebugPanel.FreeShopMode)
		{
			switch (_availability)
			{
				case AvailabilityTypes.Coins:
				{
					if (MergeProgress.Instance.Gold < _buyPrice)
					{
						MessagePrompter.instance.ShowMessage(MessageType.NoCoins, 2.6f);
						return;
					}

					break;
				}
				case AvailabilityTypes.Gems:
				{
					if (MergeProgress.Instance.Gems < _buyPrice)
					{
						GemShopPopup.instance.Open("Robots shop: no gems", true);
						return;
					}

					break;
				}
				case AvailabilityTypes.Locked:
					return;
				case AvailabilityTypes.Undiscovered:
					return;
			}
		}

		// The slot check comes after the funds check but before any charge, so a full board costs
		// nothing.
		MergeTurretButtonUi emptyButton = MergeTurretContainerUi.instance.GetFirstEmptyButton();

		if (emptyButton == null)
		{
			MessagePrompter.instance.ShowMessage(MessageType.NoSlots, 2.6f);
			return;
		}

		if (_availability == AvailabilityTypes.Coins)
		{
			MergeProgress.Instance.IncreasePurchaseAmount(_level);
			MergeProgress.Instance.ChangeGold(-_buyPrice);
		}
		else if (_availability == AvailabilityTypes.Gems)
		{
			// The gem price is narrowed to int for ChangeGems.
			MergeProgress.Instance.ChangeGems(-(int)_buyPrice);
		}

		var itemString = "Robot level " + _level;
		
		// The analytics entry is keyed by the tier name, for example "Coins", with the price as a
		// float.
		var dictionary = new System.Collections.Generic.Dictionary<string, float> { { _availability.ToString(), (float)_buyPrice } };
		
		AnalyticsManager.SendInGamePurchaseEvent(itemString, dictionary, "Robot");
		
		GivePurchaseFeedback();

		// The bought turret goes in as available and not in a chest.
		emptyButton.Set(_level, true, null, false);
	}

	private void GivePurchaseFeedback()
	{
		SoundPlayer.instance.PlaySoundByType(SoundType.Purchase, SoundChannel.UI);
		_glosser.Gloss();
		DeviceVibration.Vibrate(1f);
	}
}
