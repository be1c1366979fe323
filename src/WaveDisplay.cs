/*
 * Shows the wave number, kill progress toward the boss and a summon-boss button, driven by events
 * from MergeEnemyManager and MergeProgress. When the remaining count reaches zero, the button
 * replaces the description and bar; pressing it summons the boss and hides the button. A change of
 * boss-level state hides the button and restores the description, plus the bar outside boss
 * levels.
 */
using System;
using Assets.Scripts._1_Merge.Enemies;
using Assets.Scripts.UI.Merge;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WaveDisplay : MonoSingleton<WaveDisplay>
{
	[SerializeField]
	private ProgressBar _remainingEnemiesBar; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _levelText; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _descriptionText; //Assigned via Inspector

	[SerializeField]
	private Button _summonButton; //Assigned via Inspector

	[SerializeField]
	private string _prefixFormat = "Wave {0}";

	protected override void InternalInit()
	{
		_summonButton.gameObject.SetActive(false);

		MergeEnemyManager.instance.BossLevelStateChanged += OnBossLevelStateChanged;
		MergeEnemyManager.instance.RemainingEnemyCountChanged += OnRemainingEnemyCountChanged;
		MergeProgress.Instance.WaveChanged += OnWaveChanged;

		// The current values are applied once at start; a count equal to KillsForBoss puts the bar
		// at zero.
		OnRemainingEnemyCountChanged(MergeEnemyManager.instance.KillsForBoss);
		OnWaveChanged(MergeProgress.Instance.Wave);

		//Updated display of waves when pressing "skip level"
		MergeEnemyManager.instance.RemainingEnemyCountChanged += OnRemainingEnemyCountChanged;

		_summonButton.onClick.AddListener(OnClickedSummonBoss);
	}

	private void OnClickedSummonBoss()
	{
		MergeEnemyManager.instance.SummonBoss();
		_summonButton.gameObject.SetActive(false);
	}

	private void OnWaveChanged(int wave)
	{
		// The wave number is zero-based and shown plus one, so wave 0 reads "WAVE 1".
		_levelText.text = String.Format("WAVE {0}", wave + 1);
	}

	private void OnRemainingEnemyCountChanged(int count)
	{
		if (count == 0)
		{
			_summonButton.gameObject.SetActive(true);
			_descriptionText.gameObject.SetActive(false);
			_remainingEnemiesBar.gameObject.SetActive(false);
			return;
		}

		_descriptionText.text = string.Format("Kill <b>{0}</b> enemies", count);
		var totalKills = MergeEnemyManager.instance.KillsForBoss;

		// With KillsForBoss 10 and 4 remaining, the bar shows 6 of 10.
		_remainingEnemiesBar.SetProgress((totalKills - count), totalKills);
	}

	private void OnBossLevelStateChanged(bool isBossLevel)
	{
		_summonButton.gameObject.SetActive(false);
		_descriptionText.gameObject.SetActive(true);

		if (!isBossLevel)
		{
			_remainingEnemiesBar.gameObject.SetActive(true);

			_remainingEnemiesBar.SetProgress(0f);

			return;
		}

		_descriptionText.text = "Boss level!";
	}

	protected override void InternalOnDestroy()
	{
		MergeProgress.Instance.WaveChanged -= OnWaveChanged;
	}
}
