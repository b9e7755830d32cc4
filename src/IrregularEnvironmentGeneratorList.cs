/*
 * Serializable array of irregular environment generators for the controller.
 */
using UnityEngine;
using System;

[Serializable]
public class IrregularEnvironmentGeneratorList : CustomPropertyArray<IrregularEnvironmentGenerator>
{

}
