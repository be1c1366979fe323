/*
 * Shows one slot's turret on the canvas and handles drag-and-drop between slots. Level,
 * availability and chest state are not stored here; they are read each time from the owning
 * button's Data, and every change goes back through Owner.Set. A drop moves the turret into an
 * empty slot or merges it into a slot of equal level, clearing this slot. A merge that reaches a
 * new highest level records it and shows the record popup shortly after. SetLevel, the only
 * setter, refreshes the visuals and replays the pop-in scale.
 */
using Assets.Scripts._1_Merge;
using System;
using System.Collections;
using System.Linq;
using Assets.Scripts._1_Merge.Meta;
using Assets.Scripts._1_Merge.UI;
using Assets.Scripts.UI.Merge;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The UI representation of a turret on the canvas. The actual turret is instantiated offscreen.
/// </summary>
public class MergeTurretInstanceUi : MonoBehaviour, IPointerClickHandler
{
	[SerializeField]
	private Image _backgroundImage; //Assigned via Inspector

	[SerializeField]
	private Color _availableColor = Color.green;

	[SerializeField]
	private Color _unavailableColor = Color.white;

	[SerializeField]
	private TextMeshProUGUI _levelText; //Assigned via Inspector

	[SerializeField]
	private GameObject _chestContainer; //Assigned via Inspector

	[SerializeField]
	private GameObject _numberBackground; //Assigned via Inspector

	[SerializeField]
	private ParticleSystem _mergeParticles; //Assigned via Inspector

	[SerializeField]
	private ParticleSystem _raysParticles; //Assigned via Inspector

	[SerializeField]
	private Material _uncoloredMaterial; //Assigned via Inspector

	public MergeTurretButtonUi Owner { get; private set; }

	public int Level { get { return Owner.Data.Level; } }

	public bool IsAvailable { get { return Owner.Data.IsAvailable; } }

	public bool IsInChest { get { return Owner.Data.IsInChest; } }


	/// <summary>
	/// Raised after each successful merge with the resulting level, never for a plain transfer.
	/// </summary>
	public static event Action<int> MergeIntoLevel;

	public void Setup(MergeTurretButtonUi owner)
	{
		Owner = owner;

		RefreshDisplay();
		ScaleBackgroundImage();
	}

	private void RefreshDisplay()
	{
		// Text
		_levelText.gameObject.SetActive(Level > 0);
		_numberBackground.gameObject.SetActive(Level > 0 && !IsInChest);

		// Background
		if (Level == 0)
		{
			// An empty slot keeps its image object but becomes fully transparent.
			var color = _backgroundImage.color;
			color.a = 0f;
			_backgroundImage.color = color;
		}
		else
		{
			_backgroundImage.color = Color.white;

			_backgroundImage.gameObject.SetActive(true);

			_backgroundImage.color = IsAvailable ? _availableColor : _unavailableColor;

			// Uses the thumbnail of the first robot entry whose Level equals this level.
			_backgroundImage.sprite = MonoSingleton<ContentDataManager>.instance.ContentMetadata.Robots.FirstOrDefault(c => c.Level == Level).Thumbnail;
		}


		_levelText.text = Level.ToString();

		_backgroundImage.gameObject.SetActive(!IsInChest);

		_chestContainer.gameObject.SetActive(IsInChest);

		if (IsInChest)
		{
			_raysParticles.Play();
		}
	}

	/// <summary>
	/// The unavailable occupied target is sent back to the UI before any check, so this happens
	/// even when the drop is then rejected. Transfer is tried before merge, so an empty target
	/// always takes the turret. Dropping a level-3 turret on a level-3 one gives the target level 4
	/// and clears this slot.
	/// </summary>
	public bool TryHandleDroppedOnOtherInstance(MergeTurretInstanceUi otherInstance)
	{
		// Return an occupied, unavailable turret to the UI
		if (otherInstance != null && otherInstance.Level > 0 && !otherInstance.IsAvailable)
		{
			MergeUiTouchController.instance.ReturnTurretToUI(otherInstance);			
		}	

		if (otherInstance == null || otherInstance == this || IsInChest || otherInstance.IsInChest)
		{
			return false;
		}

		if (TryTransferToOther(otherInstance))
		{
			return true;
		}

		return TryMergeIntoOther(otherInstance);
	}

	public void OnDragStart()
	{
		_numberBackground.SetActive(false);

		_mergeParticles.Stop();
	}

	public void OnDragEnd()
	{
		_numberBackground.SetActive(Level > 0 && !IsInChest);
	}

	private bool TryMergeIntoOther(MergeTurretInstanceUi otherInstance)
	{
		if (Level != otherInstance.Level)
		{
			return false;
		}

		var newLevel = Level + 1;

		// The target is marked available, and the source is cleared to level 0.
		otherInstance.SetLevel(newLevel, true, false);
		SetLevel(0, false, false);

		AnimationUtils.SafeInvoke(MergeIntoLevel, newLevel);

		// HighestUpgradeLevel only ever rises here; the popup waits 0.3 seconds.
		if (MergeProgress.Instance.HighestUpgradeLevel < newLevel)
		{
			MergeProgress.Instance.HighestUpgradeLevel = newLevel;
			StartCoroutine(DelayShowRecordPopup(newLevel));
		}
		return true;
	}

	private IEnumerator DelayShowRecordPopup(int newLevel)
	{
		yield return new WaitForSeconds(0.30f);
		MergeRecordPopup.instance.Show(newLevel);
	}	

	private bool TryTransferToOther(MergeTurretInstanceUi otherInstance)
	{
		if (otherInstance.Level > 0)
		{
			return false;
		}

		otherInstance.SetLevel(Level, true, false);
		SetLevel(0, false, false);

		return true;
	}

	public void SetLevel(int level, bool isAvailable = false, bool isInChest = false)
	{
		// Particles play only when an occupied slot goes up in level: 3 to 4 emits 8. Filling an
		// empty slot emits none.
		if (level > Level && Level > 0)
		{
			_mergeParticles.Emit(level*2);
		}
		
		Owner.Set(level, isAvailable, null, isInChest);

		RefreshDisplay();
		ScaleBackgroundImage();
	}

	private void ScaleBackgroundImage()
	{
		// The scale restarts at zero and eases back to one over 0.3 seconds with a slight
		// overshoot.
		_backgroundImage.transform.localScale = Vector3.zero;
		
		LeanTween.scale(_backgroundImage.gameObject, Vector3.one, 0.3f).setEaseOutBack();
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		// The rays started by a chest slot stop on the first click.
		MergeUiTouchController.instance.TurretInstanceClicked(this);
		_raysParticles.Stop();
	}
}
