/*
 * Asset mapping car names to car controllers. Populate builds the dictionary from the serialized
 * list, keyed by each controller's carName and compared with Comparers.CarNameComparer.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
    [CreateAssetMenu(menuName = "ScriptableObjects/Landings/Common/LND_CarContainer")]
    public class LND_CarContainer : BaseKeyValueContainer<CarName, LND_CarController>
    {
        [SerializeField]
        protected Cars _cars = new Cars();

        [System.Serializable]
        public class Cars : CustomPropertyArray<LND_CarController> { }

        protected override void Populate()
        {
            LND_CarController[] list = _cars.list;
            int count = list.Length;
            // Capacity is preset to the list length, so filling the dictionary needs no resizing.
            _container = new System.Collections.Generic.Dictionary<CarName, LND_CarController>(count, Comparers.CarNameComparer);

            for (int i = 0; i < count; i++)
            {
                LND_CarController item = list[i];
                CarName key = item.carName;
                // Assigns through the indexer, so for a duplicate carName the later controller
                // overwrites the earlier one instead of throwing.
                _container[key] = item;
            }
        }
    }
}
