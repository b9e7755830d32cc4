/*
 * Asset type that holds the deer mirage's timing settings and can be created from the editor's
 * asset menu.
 */
using UnityEngine;

namespace Mirage
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Race/Mirages/Deer")]
    public class DeerMiragePreset : BaseThemedMiragePreset
    {
    }
}
