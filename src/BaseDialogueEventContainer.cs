/*
 * Empty asset base that the concrete dialogue event containers derive from.
 */
using UnityEngine;

public abstract class BaseDialogueEventContainer : ScriptableObject
{
}
