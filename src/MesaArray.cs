/*
 * Serializable array of Mesa entries, used by MesaContainer.
 */
using UnityEngine;
using System;

[Serializable]
public class MesaArray : CustomPropertyArray<Mesa>
{

}
