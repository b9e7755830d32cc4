/*
 * Backlight shown by enabling its own GameObject; SetActive is ignored on mobile builds.
 */
using UnityEngine;

public class BacklightSprite : MonoBehaviour
{
    public virtual bool isActive
    {
        get { return gameObject.activeSelf; }
    }
    public virtual void SetActive(bool isActive)
    {
        if (!DALRITRO.Utilities.ApplicationUtility.isMobile)
            gameObject.SetActive(isActive);
    }
}
