/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;

namespace Jalvanor.Parakeet.UI
{
	public class CategorySelection : MonoBehaviour
	{
	
	}
}
