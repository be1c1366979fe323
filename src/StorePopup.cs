/*
 * Fills the shop list on init: it destroys whatever children the container already holds, then
 * creates one row per turret prefab. Opening and closing toggle the object and send analytics
 * popup events.
 */
using Assets.Scripts._1_Merge.Turret;
using UnityEngine;

public class StorePopup : MonoSingleton<StorePopup>
{
	[SerializeField]
	private RectTransform _container; //Assigned via Inspector

	[SerializeField]
	private StoreRow _rowPrefab; //Assigned via Inspector

	protected override void InternalInit()
	{
		//Destroy all dummy instances
		foreach (Transform child in _container.transform)
		{
			Destroy(child.gameObject);
		}

		var turretPrefabs = MergeTurretAccess.TurretPrefabs;

		foreach (var turret in turretPrefabs)
		{
			var newRow = Instantiate(_rowPrefab, _container);
			newRow.Setup(turret);
		}
	}

	public void SetActive(bool isActive)
	{
		if (!isActive)
		{
			AnalyticsManager.SendPopupClosedEvent();
		}

		gameObject.SetActive(isActive);
	}

	public void OpenViaButton()
	{
		gameObject.SetActive(true);

		AnalyticsManager.SendPopupOpenedEvent("Shop button", false);
	}

	protected override void InternalOnDestroy()
	{
	}
}
