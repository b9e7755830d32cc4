/*
 * Hidable maze tile that slides its child sprite root between a shown position and a slightly
 * lowered hidden one. It starts hidden. Each KeepShown call either starts a show tween and a
 * single hide timer, or, if the tile is already shown, extends that timer. When the timer fires,
 * the handle is cleared and the tile tweens down; isHidden is set only after that tween completes.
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

public class STRE_TileController : STRE_BaseHidableController
{
    private const float kHideTimeoutAdd = 0.8f;
    private const float kHideTimeoutMul = 0.1f;
    private const float kAnimDurationAdd = 0.42f;
    private const float kAnimDurationMul = 0.12f;

    private static readonly Vector3 kShownPosition = Vector3.zero;
    private static readonly Vector3 kHiddenPosition = new Vector3(0.0f, -0.02f, 1);

    public MazeGenerator.TileType type;
    public Transform tile;

    private void Start() {
        HideImmediately();
    }

    public override bool IsOccluder() {
        return STRE_Helper.IsWall(type);
    }

    /// <summary>
    /// order is the hit's index along a ray, so farther tiles animate and linger longer. Order 3
    /// gives a show of 0.42 + 0.12·3 = 0.78 s, or a timeout of 0.8 + 0.1·3 = 1.1 s.
    /// </summary>
    public override void KeepShown(int order = 0) {
        if (isHidden) {
            float duration = kAnimDurationAdd + kAnimDurationMul * order;
            Show(duration);
        } else {
            if (waitForSeconds != null)
                waitForSeconds.waitTime = kHideTimeoutAdd + kHideTimeoutMul * order;
        }
    }

    public void ShowImmediately() {
        Show(0f);
    }

    private void Show(float duration) {
        StartHideCoroutine();
        isHidden = false;
        tile.DOLocalMove(kShownPosition, duration).SetEase(Ease.InOutBack);
    }

    private void HideImmediately() {
        Hide(0f);
    }

    private void Hide(float duration = kAnimDurationAdd) {
        if (duration > 0f) {
            tile.DOLocalMove(kHiddenPosition, duration).SetEase(Ease.InOutBack).OnComplete(() => {
                isHidden = true;
            });
        } else {
            tile.localPosition = kHiddenPosition;
            isHidden = true;
        }
    }

    private void StartHideCoroutine() {
        if (hideCoroutine == null)
            hideCoroutine = StartCoroutine(InvokeOnTimer(() => Hide(kAnimDurationAdd)));
    }

    private IEnumerator InvokeOnTimer(Action action) {
        waitForSeconds = new CoroutineUtility.WaitForSecondsExposed(kHideTimeoutAdd);
        yield return waitForSeconds;
        action();
        hideCoroutine = null;
    }
}
