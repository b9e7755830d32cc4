/*
 * A totem part that also shows or hides a separate body object whenever its state changes.
 */
using UnityEngine;

namespace Obstacles.TotemInternal
{
    public class BarrelTotemPart : BaseTotemPart
    {
        [SerializeField] private GameObject _bodyGameObject = null;

        public override bool state
        {
            set
            {
                base.state = value;
                _bodyGameObject.SetActive(value);
            }
        }
    }
}
