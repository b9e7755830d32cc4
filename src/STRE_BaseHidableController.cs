/*
 * Base for Unity components that hide; subclasses share a hide coroutine handle, a reusable wait,
 * and an isHidden flag starting true.
 */
using UnityEngine;
using UnityEngine.UI;
using DALRITRO.Utilities;

public abstract class STRE_BaseHidableController : MonoBehaviour
{
    protected Coroutine hideCoroutine;
    protected CoroutineUtility.WaitForSecondsExposed waitForSeconds;

    public abstract void KeepShown(int order = 0);
    public abstract bool IsOccluder();

    protected bool isHidden = true;
}
