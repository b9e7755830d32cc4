/*
 * Fades a tame pet in and out through alpha tweens on a material that belongs to this pet. After a
 * full fade-in, it waits a set delay and then tells the pet to disappear. Init must run first,
 * because it creates the material and the delay object that the fades use.
 */
using System.Collections;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
public class FBL_TamePetGlitchController :
    MonoBehaviour,
    LND_ITamePetSubscriber
{
    [SerializeField]
    private float _disappearDelay = 1f;

    [SerializeField]
    private AnimationCurve _appearCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    [SerializeField]
    private AnimationCurve _disappearCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);

    [SerializeField]
    private Material _sourceMaterial = null;



    LND_TamePetBase _pet;

    Material _mat;

    Tween _tween;

    WaitForSeconds _wait;

    Coroutine _coroutine;



    public void Init(LND_TamePetBase pet)
    {
        _pet  = pet;
        // Clones the source material so that fading this pet does not change other users of the
        // shared material.
        _mat  = new Material(_sourceMaterial);
        // Created once and reused by every disappear coroutine.
        _wait = new WaitForSeconds(_disappearDelay);
        var renderers = pet.GetComponentsInChildren<SpriteRenderer>();
        SetMaterial(renderers);
    }

    void SetMaterial(SpriteRenderer[] renderers)
    {
        for (int i = 0, imax = renderers.Length; i < imax; ++i)
        {
            renderers[i].material = _mat;
        }
    }

    void OnAppearComplete()
    {
        _coroutine = StartCoroutine(DisappearCoroutine());
    }

    IEnumerator DisappearCoroutine()
    {
        yield return _wait;

        _pet.Disappear();
    }



    public void OnAppear(float duration)
    {
        // Stops a pending disappear and the running tween, so that overlapping appear and
        // disappear calls never fight over the alpha.
        this.StopCoroutineSafe(ref _coroutine);
        _tween.KillSafe();

        _tween =
            _mat
            .DOFade(1f, duration)
            .SetEase(_appearCurve)
            .OnComplete(OnAppearComplete);
    }

    public void OnDisappear(float duration)
    {
        // A disappear that has already started cancels any pending delayed Disappear call from an
        // earlier appear.
        this.StopCoroutineSafe(ref _coroutine);
        _tween.KillSafe();

        _tween =
            _mat
            .DOFade(0f, duration)
            .SetEase(_disappearCurve);
    }
}
}
