/*
 * Scriptable asset mapping each flower colour to its UI sprite, filled from an inspector list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Quests.FlowersInternal
{
  [CreateAssetMenu(
    menuName = "ScriptableObjects/Race/Quest/Container/FlowerQuestUISpriteContainer")]
  public class FlowerUISpriteContainer : BaseKeyValueContainer<FlowersQuest.Color, Sprite>
  {
    [Serializable]
    public class Flower
    {
      public FlowersQuest.Color name;
      public Sprite sprite = null;
    }

    [Serializable]
    public class FlowerList : CustomPropertyArray<Flower>
    {

    }

    [SerializeField]
    private FlowerList _sprites = new FlowerList();

    /// <summary>
    /// Rebuilds the lookup from the serialized list; a colour listed twice keeps the later sprite,
    /// e.g. RED at entries 0 and 3 maps to entry 3's sprite.
    /// </summary>
    protected override void Populate()
    {
      int count = _sprites.list.Length;
      _container = new Dictionary<FlowersQuest.Color, Sprite>(count);

      for (int i = 0; i < count; i++)
      {
        Flower item = _sprites.list[i];
        FlowersQuest.Color key = item.name;
        _container[key] = item.sprite;
      }
    }
  }
}
