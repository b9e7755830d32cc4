/*
 * Concrete serializable list type of decoration configs for the generic base list.
 */
using System;
using UnityEngine;

[Serializable]
public class DecorationConfigList : BasePoolRecyclableGeneratableConfigList<BaseDecoration, DecorationConfig>
{

}
