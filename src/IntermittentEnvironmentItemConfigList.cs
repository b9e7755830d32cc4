/*
 * Serializable list of intermittent item configs that adds nothing to its generic base.
 */
using System;

[Serializable]
public class IntermittentEnvironmentItemConfigList : BasePoolRecyclableGeneratableConfigList<EnvironmentItem, IntermittentEnvironmentItemConfig>
{

}
