/*
 * Runs the intro by switching between the race's main camera and a separate bear camera on a timed
 * list, moving the enabled AudioListener along with the camera. Init must run before Run, because
 * it resolves both cameras and starts on the main one. Run's coroutine waits for each entry's
 * delay and then toggles, applying that entry's zoom only when switching to the bear camera. After
 * the list ends it waits for readyForMainSwitch to be set from outside, then returns to the main
 * camera.
 */
using System.Collections;
using System;
using UnityEngine;
using DALRITRO.Utilities;

public class GFB_IntroCameraController : MonoBehaviour
{
    private enum Mode
    {
        Main = 0,
        Bear = 1
    }

    [Serializable]
    public struct CameraToggleData
    {
        public float delay, zoom;

        public static readonly CameraToggleData Default = new CameraToggleData { delay = 1, zoom = 1 };
    }

    [Serializable]
    public class CameraToggleDataList : CustomPropertyArray<CameraToggleData> { }

    private const float kMinTotalDuration = 20;

    [SerializeField]
    private WunderCamera _bearWunderCamera;

    [SerializeField]
    private AudioListener _mainListener, _bearListener;

    [SerializeField]
    private CameraToggleDataList _toggleData;

    private Mode _mode;

    private WunderCamera _mainWunderCamera;
    private Camera _mainCamera, _bearCamera;

    private Coroutine _scenarioCoroutine;

    private bool _readyForMainSwitch;

    public Coroutine scenarioCoroutine
    {
        get { return (_scenarioCoroutine); }
    }

    public bool readyForMainSwitch
    {
        set { _readyForMainSwitch = value; }
        get { return (_readyForMainSwitch); }
    }

    public Camera activeCamera
    {
        // This reports Bear as soon as the mode changes, even though the bear camera is only
        // enabled at frame end.
        get { return (_mode == Mode.Bear) ? _bearCamera : _mainCamera; }
    }

    public void Init()
    {
        var bossManager = UnitySemiSingleton<BaseRaceManager>.I;
        _mainWunderCamera = bossManager.camera;
        _mainCamera = _mainWunderCamera.slave.camera;
        _bearCamera = _bearWunderCamera.slave.camera;

        SwitchCameraTo(Mode.Main);
    }

    private void OnDestroy()
    {
        // Stops the scenario if the object is destroyed mid-intro.
        this.StopCoroutineSafe(ref _scenarioCoroutine);
    }

    public void Run()
    {
        _scenarioCoroutine = StartCoroutine(ScenarioCoroutine());
    }

    private void SwitchCameraTo(Mode mode, float zoom = 1f)
    {
        _mode = mode;

        switch (_mode)
        {
            case Mode.Main:
                _bearListener.enabled = false;
                _mainListener.enabled = true;

                _bearCamera.enabled = false;
                _mainCamera.enabled = true;

                break;
            case Mode.Bear:
                // The zoom is applied at once, while the camera and listener swap waits until the
                // end of the frame.
                _bearWunderCamera.zoom = zoom;

                // NOTE: THIS IS A WORKAROUND TO RESOLVE ENABLING ISSUE
                this.InvokeFrameEnd(() =>
                {
                    _mainListener.enabled = false;
                    _bearListener.enabled = true;

                    _mainCamera.enabled = false;
                    _bearCamera.enabled = true;
                });

                break;
        }
    }

    private void ToggleCamera(float zoom = 1f)
    {
        switch (_mode)
        {
            // Zoom only matters when toggling into bear mode. Example: entries {1,1}, {2,1.5},
            // {3,2} give bear at zoom 1 after 1 s, main after 3 s (1.5 unused), and bear at zoom 2
            // after 6 s.
            case Mode.Main: SwitchCameraTo(Mode.Bear, zoom: zoom); break;
            case Mode.Bear: SwitchCameraTo(Mode.Main); break;
        }
    }

    private IEnumerator ScenarioCoroutine()
    {
        var toggleData = _toggleData.list;

        for (int i = 0, count = toggleData.Length; i < count; i++)
        {
            var dataPoint = toggleData[i];

            var delay = dataPoint.delay;
            var zoom = dataPoint.zoom;

            yield return new WaitForSeconds(delay);

            ToggleCamera(zoom);
        }

        // With an odd number of entries the bear camera stays active until the flag is set.
        yield return new WaitUntil(() => _readyForMainSwitch);

        SwitchCameraTo(Mode.Main);
    }
}
