/*
 * Sun-ray effect at the maze entrance and exit, shown and hidden by the visibility raycasts like
 * tiles but never blocking them. It starts collapsed to zero width and half height and fully
 * transparent. KeepShown fades the rays in, scales the root back to one and starts a fixed hide
 * timer, or refreshes that timer if the rays are already shown. Hiding sets the animator's
 * IsHidden flag and fades and shrinks the rays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using SC.Math;
using BitStrap;

using Debug = UnityEngine.Debug;
using DALRITRO.Utilities;

public class STRE_SunRaysController : STRE_BaseHidableController
{
    private const float hideTimeout = 0.8f;
    private const float showDuration = 0.4f;

    private static readonly Vector3 kHiddenScale = new Vector3(0, 0.5f, 1);

    [SerializeField] private Transform raysRoot;
    [SerializeField] private SpriteRenderer[] rays;

    private int isHiddenHash;
    private Animator animator;

    private void Awake()
    {
        isHiddenHash = Animator.StringToHash("IsHidden");
        animator = GetComponent<Animator>();
    }

    private void Start() {
        HideImmediately();
    }

    /// <summary>
    /// The rays sort 11 above the order they are given, which the maze controller takes from the
    /// cell below the entrance or exit.
    /// </summary>
    public void SetOrder(int order) {
        for (int i = 0; i < rays.Length; i++)
            rays[i].sortingOrder = order + 11;
    }

    public override bool IsOccluder() {
        return false;
    }

    public override void KeepShown(int order = 0) {
        if (isHidden) {
            Show(showDuration);
        } else {
            if (waitForSeconds != null)
                waitForSeconds.waitTime = hideTimeout;
        }
    }

    public void ShowImmediately() {
        Show(0f);
    }

    private void Show(float duration) {
        StartHideCoroutine();

        isHidden = false;
        for (int i = 0; i < rays.Length; i++) {
            // Each ray's fade clears the animator flag when it finishes, so with several rays the
            // flag is set false once per ray.
            rays[i].DOFade(1, duration).OnComplete(() => {
                animator.SetBool(isHiddenHash, false);
            });
        }
        raysRoot.DOScaleX(1, duration).SetEase(Ease.InOutBack);
        raysRoot.DOScaleY(1, duration).SetEase(Ease.InOutBack);
    }

    private void HideImmediately() {
        Hide(0f);
    }

    private void Hide(float duration = showDuration) {
        if (duration > 0f) {
            animator.SetBool(isHiddenHash, true);
            for (int i = 0; i < rays.Length; i++) {
                rays[i].DOFade(0, duration);
            }

            // isHidden turns true only when the shrink ends, so KeepShown calls during the tween
            // only adjust the timer and do not show the rays again.
            raysRoot.DOScale(kHiddenScale, duration).SetEase(Ease.InOutBack).OnComplete(() => {
                isHidden = true;
            });
        } else {
            isHidden = true;
            for (int i = 0; i < rays.Length; i++) {
                rays[i].SetAlpha(0f);
            }
            raysRoot.localScale = kHiddenScale;
        }
    }

    private void StartHideCoroutine() {
        if (hideCoroutine == null)
            hideCoroutine = StartCoroutine(InvokeOnTimer(() => Hide(showDuration)));
    }

    private IEnumerator InvokeOnTimer(Action action) {
        waitForSeconds = new CoroutineUtility.WaitForSecondsExposed(hideTimeout);
        yield return waitForSeconds;
        action();
        hideCoroutine = null;
    }
}
