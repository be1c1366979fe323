using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Receives a general amount for the number of turrets and creates a grid of UI buttons out of it.
/// </summary>
public class MergeTurretContainerUi : MonoSingleton<MergeTurretContainerUi>
{
	[SerializeField]
	private RectTransform _container; //Assigned via Inspector

	[SerializeField]
	private int _count = 8;

	[SerializeField]
	private MergeTurretButtonUi _turretButtonPrefab; //Assigned via Inspector

	private readonly List<MergeTurretButtonUi> _buttons = new List<MergeTurretButtonUi>();

	public RectTransform Container { get { return _container; } }

	public IReadOnlyList<MergeTurretButtonUi> Buttons { get; private set; }

	protected override void InternalInit()
	{
		StartCoroutine(DelayedInit());
	}

	private IEnumerator DelayedInit()
	{
		// Waits one frame so MergeProgress has its Level before the slot count is read from the
		// level data.
		yield return null; //Wait for MergeProgress to initialize

		_count = EconomyManager.instance.Metadata.GetLevelData(MergeProgress.Instance.Level).Slots;

		// Wraps the live list, so buttons added later on level-up show through Buttons without
		// rebuilding it.
		Buttons = new ReadOnlyCollection<MergeTurretButtonUi>(_buttons);

		for (int i = 0; i < _count; i++)
		{
			MergeTurretButtonUi newButton = Instantiate(_turretButtonPrefab, _container);
			_buttons.Add(newButton);
			newButton.Setup(i);
		}

		MergeProgress.Instance.PlayerLevelUp += OnLevelUp;
	}

	private void OnLevelUp(int level)
	{
		int slots = EconomyManager.instance.Metadata.GetLevelData(level).Slots;

		// Adds one button per missing slot until the count matches, covering several level-ups in
		// one update; a level with fewer slots than there are adds none.
		while (slots > _count) //If player levels up multiple times in one update - add multiple new buttons
		{
			MergeTurretButtonUi newButton = Instantiate(_turretButtonPrefab, _container);
			_buttons.Add(newButton);
			newButton.Setup(_count++);
		}
	}

	public MergeTurretButtonUi GetFirstEmptyButton()
	{
		return GetEmptyButtons().FirstOrDefault();
	}

	public MergeTurretButtonUi GetRandomEmptyButton()
	{
		// Shuffles by sorting on a random key; returns null when every slot is occupied.
		return GetEmptyButtons().OrderBy(b => UnityEngine.Random.value).FirstOrDefault();
	}

	public MergeTurretButtonUi GetChestedButton()
	{
		// Returns null when no slot holds a chest, since First would throw on no match.
		if (Buttons.All(c => !c.Data.IsInChest))
		{
			return null;
		}

		return Buttons.First(c => c.Data.IsInChest);
	}

	private IEnumerable<MergeTurretButtonUi> GetEmptyButtons()
	{
		// A slot counts as empty when its level is 0.
		return Buttons.Where(b => b.Data.Level == 0);
	}

	protected override void InternalOnDestroy()
	{
		MergeProgress.Instance.PlayerLevelUp -= OnLevelUp;
	}
}
