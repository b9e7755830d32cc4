/*
 * Marker component with no members; it only tags its GameObject by type.
 */
using UnityEngine;

namespace ALDAREX
{
	public class ALDAREX_FeathersEndPlaceholder : MonoBehaviour
	{
	} 
}
