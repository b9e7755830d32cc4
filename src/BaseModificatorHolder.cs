/*
 * Base component that tags a holder object with its ModificatorHolder kind.
 */
using UnityEngine;

public abstract class BaseModificatorHolder : MonoBehaviour
{
    public abstract ModificatorHolder type { get; }
}
