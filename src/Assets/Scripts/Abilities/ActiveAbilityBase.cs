using Assets.Scripts.Data;
using UnityEngine;

namespace Assets.Scripts.Abilities
{
	[RequireComponent(typeof(Cooldown))]
	public class ActiveAbilityBase : MonoBehaviour
	{
		[SerializeField]
		private AbilityType _type;

		[SerializeField]
		private Sprite _buttonSprite;

		public AbilityType Type => _type;

		public Sprite ButtonSprite => _buttonSprite;

		public Cooldown Cooldown => GetComponent<Cooldown>();
	}
}
