/*
 * Fills a reward row with the sprite for a reward type and an "x{quantity}" label, blank when
 * quantity is zero or below.
 */
using Assets.Scripts._1_Merge.Meta;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardBar : MonoBehaviour
{
	[SerializeField]
	private Image _thumbnail; //Assigned via Inspector

	[SerializeField]
	private TextMeshProUGUI _quantityText; //Assigned via Inspector

	public void Show(RewardType rewardType, int quantity = 0)
	{
		_quantityText.text = quantity > 0 ? string.Format("x{0}", quantity) : "";
		_thumbnail.sprite = ContentDataManager.instance.GetRewardSprite(rewardType);
	}
}
