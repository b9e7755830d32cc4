/*
 * Serializable list of bud configs, binding the generic config list base to FlowerBud entries.
 */
using System;

namespace Quests.FlowerBudsInternal
{
  [Serializable]
  public class FlowerBudConfigList : BaseGeneratableConfigList<FlowerBud, FlowerBudConfig>
  {

  }
}
