/*
 * Runs a timed turbo, bought in units of _unitDuration seconds with gems or a rewarded video. The
 * end time is stored in MergeProgress.TurboDueTime. Each frame Update compares it with the clock
 * and switches IsDoubled through SetTurbo, which refreshes the gold-per-second display. It also
 * shows the countdown, enables the buy buttons below the cap and lights one indicator per
 * remaining unit.
 */
using System;
using Assets.Scripts.UI;
using Assets.Scripts.UI.Merge;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TurboManager : MonoSingleton<TurboManager>
{
	[SerializeField]
	private int _maxUnits = 12;

	[SerializeField]
	private int _gemPrice = 4;

	[SerializeField]
	private int _unitDuration = 150;

	[SerializeField]
	private TextMeshProUGUI _timeLeftText; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _timeLeftMiniText; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _gemPriceText; //Assigned via Inspector

	[SerializeField]
	private Button _gemButton; //Assigned via Inspector

	[SerializeField]
	private Button _rvButton; //Assigned via Inspector

	[SerializeField]
	private Transform _unitsDisplayTransform; //Assigned via Inspector

	[SerializeField]
	private Color _onColor; //Assigned via Inspector

	[SerializeField]
	private Color _offColor; //Assigned via Inspector

	[SerializeField]
	private GameObject _panel; //Assigned via Inspector

	private float _maxTotalTime;

	private int _remainingTime;

	private int _lastRefreshedCount = -1;

	public bool IsDoubled;

	protected override void InternalInit()
	{
		// With defaults this is 12 × 150 = 1800 seconds.
		_maxTotalTime = _maxUnits * _unitDuration;

		_rvButton.onClick.AddListener(OnRvClicked);
		_gemButton.onClick.AddListener(OnGemClicked);
		_gemPriceText.text = _gemPrice.ToString();
	}

	private void OnGemClicked()
	{
		if (_gemPrice > MergeProgress.Instance.Gems)
		{
			GemShopPopup.instance.Open("Turbo popup: no gems", true);
			return;
		}

		MergeProgress.Instance.ChangeGems(-_gemPrice);
		AddUnit();
	}

	private void OnRvClicked()
	{
		if (!IronSourceManager.IsRVAvailable)
		{
			MessagePrompter.instance.ShowMessage(MessageType.NoVideos, 2.6f);
			return;
		}

		IronSourceManager.instance.ShowRV(OnRVCompleted);
		AnalyticsManager.SetLastRVTrigger("Turbo");
	}

	private void OnRVCompleted(bool success)
	{
		if (!success)
		{
			return;
		}

		AddUnit();
	}

	public void OpenPanel()
	{
		//This will solve the problem of having an up-to-date "RV" button, even when Turbo time is exhausted.
		if (GetCurrentUnits() >= _maxUnits)
		{
			// At the cap both buy buttons are disabled before the panel shows.
			_rvButton.interactable = _gemButton.interactable = false;
		}

		_panel.SetActive(true);
	}

	public void ClosePanel()
	{
		_panel.SetActive(false);
	}

	private void Update()
	{
		//Units
		var remainingTime = MergeProgress.Instance.TurboDueTime - DateTime.Now;

		if (remainingTime.TotalSeconds <= 0)
		{
			_timeLeftText.text = "00:00";
			_timeLeftMiniText.text = "";

			if (IsDoubled)
			{
				SetTurbo(false);
			}
		}
		else
		{
			// Hours are dropped; the default cap of 1800 s fits in minutes and seconds.
			var rawTime = new TimeSpan(0, remainingTime.Minutes, remainingTime.Seconds);
			_timeLeftMiniText.text = _timeLeftText.text = TimeSpanUtil.GetMinutesFormattedTime(rawTime);

			if (!IsDoubled)
			{
				SetTurbo(true);
			}

			// A partly used unit counts as whole, so the cap is reached while time is still at its
			// highest.
			if (GetCurrentUnits() >= _maxUnits)
			{
				_rvButton.interactable = _gemButton.interactable = false;
			}
			else
			{
				_rvButton.interactable = _gemButton.interactable = true;
			}
		}

		TryRefreshCountDisplay(GetCurrentUnits());


		if (Input.GetKeyDown(KeyCode.T))
		{
			AddUnit();
		}
	}

	public void SetTurbo(bool isDoubled)
	{
		IsDoubled = isDoubled;

		CurrencyDisplay.instance.UpdateGoldPerSecond();
	}

	private void AddUnit()
	{
		// While turbo runs, the new unit extends the stored end time. Otherwise the unit starts
		// from now, so an already passed end time adds nothing.
		if (IsDoubled)
		{
			MergeProgress.Instance.ChangeTurboDueTime(MergeProgress.Instance.TurboDueTime.AddSeconds(_unitDuration));
		}
		else
		{
			MergeProgress.Instance.ChangeTurboDueTime(DateTime.Now.AddSeconds(_unitDuration));
		}

		TryRefreshCountDisplay(GetCurrentUnits());
	}

	private int GetCurrentUnits()
	{
		// 200 s left with 150-second units gives ceil(1.33) = 2. A passed end time gives a
		// negative value, clamped to 0.
		return Mathf.Clamp(Mathf.CeilToInt((float)(MergeProgress.Instance.TurboDueTime - DateTime.Now).TotalSeconds / _unitDuration), 0, int.MaxValue);
	}

	private void TryRefreshCountDisplay(int count)
	{
		// Indicators are repainted only when the count changes; the initial -1 forces the first
		// paint.
		if (_lastRefreshedCount == count)
		{
			return;
		}

		for (int i = 0; i < _maxUnits; i++)
		{
			// The display transform must have at least _maxUnits children; indicator i is lit
			// while i < count.
			var image = _unitsDisplayTransform.GetChild(i).GetComponent<Image>();
			image.color = count <= i ? _offColor : _onColor;
		}

		_lastRefreshedCount = count;
	}

	protected override void InternalOnDestroy()
	{
	}
}
