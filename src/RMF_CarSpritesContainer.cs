/*
 * Asset mapping car names to sprites. Populate fills the base container's dictionary from the
 * serialized list, sized to the list and keyed with the car-name comparer.
 */
using System;
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/RMF/RMF_CarSpritesContainer")]
public class RMF_CarSpritesContainer : BaseKeyValueContainer<CarName, Sprite>
{
  protected override void Populate()
  {
    var length = _sprites.list.Length;
    _container = new Dictionary<CarName, Sprite>(length, Comparers.CarNameComparer);
    for (int i = 0; i < length; ++i)
    {
      var entry = _sprites.list[i];
      var name = entry.name;
      // Indexer assignment means a duplicate car name keeps the last listed sprite instead of
      // throwing as Add would.
      _container[name] = entry.sprite;
    }
  }

  [Serializable]
  public class Car
  {
    public CarName name;
    public Sprite sprite;
  }

  [Serializable]
  public class CarList : CustomPropertyArray<Car> { }

  [SerializeField] private CarList _sprites = new CarList();
}
