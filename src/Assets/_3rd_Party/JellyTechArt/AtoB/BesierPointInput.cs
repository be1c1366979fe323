/*
 * Declares a component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace JellyTechArt.AtoB
{
	public class BesierPointInput : MonoBehaviour
	{
	}
}
