using System;

/// <summary>
/// Serializable list of irregular item configs that adds nothing to its generic base.
/// </summary>
[Serializable]
public class IrregularEnvironmentItemConfigList : BasePoolRecyclableGeneratableConfigList<EnvironmentItem, IrregularEnvironmentItemConfig>
{

}
