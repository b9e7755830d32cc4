/*
 * Serializable list of plain environment item configs that adds nothing to its generic base.
 */
using System;

[Serializable]
public class BaseEnvironmentItemConfigList : BasePoolRecyclableGeneratableConfigList<EnvironmentItem, BaseEnvironmentItemConfig>
{

}
