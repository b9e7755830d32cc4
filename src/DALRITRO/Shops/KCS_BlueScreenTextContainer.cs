/*
 * Stores text rows as an editor-created asset; rows returns the serialized array itself, not a
 * copy.
 */
using UnityEngine;

namespace DALRITRO.Shops
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Shops/KCS_BlueScreenTextContainer")]
    public class KCS_BlueScreenTextContainer : ScriptableObject
    {
        [SerializeField] string[] _rows = new string[0];

        public string[] rows =>_rows;
    }
}
