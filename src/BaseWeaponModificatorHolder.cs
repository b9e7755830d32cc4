/*
 * Base for the swinging holders: PlayWooshSound plays a clip chosen by the container's randomClip
 * as a one-shot on the shared woosh source.
 */
using UnityEngine;
using DALRITRO.Utilities;

public abstract class BaseWeaponModificatorHolder : BaseModificatorHolder
{
    #region Fields

    [SerializeField]
    protected RandomAudioClipContainer _wooshSounds;
    [SerializeField]
    protected AudioSource _wooshAudio;

    #endregion Fields

    #region Methods

    protected void PlayWooshSound()
    {
        _wooshAudio.PlayOneShot(_wooshSounds.randomClip);
    }

    #endregion Methods
}
