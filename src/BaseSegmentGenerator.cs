/*
 * Common ScriptableObject base for every segment generator type.
 */
using UnityEngine;

public abstract class BaseSegmentGenerator : ScriptableObject
{

}
