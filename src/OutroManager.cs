/*
 * Runs the outro as a sequence of stages. Every stage is initialised with one shared camera
 * switcher and hidden, then a coroutine runs them in array order, waiting on each stage's wait
 * before starting the next.
 */
using System.Collections;
using UnityEngine;

public class OutroManager : BaseSceneManager<OutroManager>
{
    [SerializeField] private OutroBaseStage[] _stages;

    private OutroCameraSwitcher _cameraSwitcher;

    #region Fields

    protected override Camera activeCamera
    {
        get { return _cameraSwitcher.slave.camera; }
    }

    #endregion

    protected override void AwakeInternal()
    {
        _zoneManager.Init();

        _cameraSwitcher = new OutroCameraSwitcher();
    }

    protected override void StartInternal()
    {
        InitStages();

        StartCoroutine(StagesCoroutine());
    }

    private void InitStages()
    {
        foreach (var item in _stages)
        {
            item.Init(_cameraSwitcher);
            item.Hide();
        }
    }

    #region Story

    private IEnumerator StagesCoroutine()
    {
        for (int i = 0; i < _stages.Length; ++i)
        {
            // The previous stage is hidden only when the next one starts, so the last stage stays
            // shown after the loop ends.
            if (i > 0)
            {
                _stages[i - 1].Hide();
            }

            var stage = _stages[i];
            stage.Run();

            yield return stage.wait;
        }
    }

    #endregion
}
