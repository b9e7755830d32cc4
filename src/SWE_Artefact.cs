/*
 * Base for artefacts that appear through an animator state chosen by each subclass and report to
 * the artefact manager on the SWE_Manager singleton. Init must run before the screen-position
 * properties are read, because it caches the camera and the world positions of the install and
 * slot transforms. Those positions are captured only once, so later movement of the transforms
 * does not change the returned screen points.
 */
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;

public abstract class SWE_Artefact : MonoBehaviour
{
    [SerializeField] protected Animator _animator;
    [SerializeField] protected Transform _installTransform, _installSlotTransform;
    [SerializeField] protected float _installScale;
    [Optional][SerializeField] protected AudioSource _audioSource;

    Camera _camera;
    Vector2 _installPos, _installSlotPos;

    public abstract SWE_Musician musician { get; }

    public abstract ArtName artName { get; }

    protected abstract int appearStateHash { get; }

    public virtual void Init()
    {
        _camera = UnitySemiSingleton<SWE_Manager>.I.wunderCamera.slave.camera;
        _installPos = _installTransform.position;
        _installSlotPos = _installSlotTransform.position;
    }

    public virtual float installScale => _installScale;

    public virtual Vector2 installScreenPos => RectTransformUtility.WorldToScreenPoint(_camera, _installPos);

    public virtual Vector2 installSlotScreenPos => RectTransformUtility.WorldToScreenPoint(_camera, _installSlotPos);

    public virtual void PlayAppearAnimation()
    {
        _animator.Play(appearStateHash);
    }

    /// <summary>
    /// Overrides call base here so the manager still raises its appeared event.
    /// </summary>
    protected virtual void AnimEvent_ArtefactAppeared()
    {
        UnitySemiSingleton<SWE_Manager>.I.artefacts.RaiseArtefactAppearedEvent(artName);
    }

    [Button]protected void PlayAppearSound()
    {
        AudioSourceUtility.PlayIfHasClip(_audioSource);
    }

    /// <summary>
    /// Subclasses call this, often after a delay, to make the manager count the install and
    /// possibly finish the round.
    /// </summary>
    protected void ConfirmInstall()
    {
        UnitySemiSingleton<SWE_Manager>.I.artefacts.OnArtefactInstallConfirm(artName);
    }
}
