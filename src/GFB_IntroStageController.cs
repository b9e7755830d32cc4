/*
 * Plays a one-time boss intro for this stage. Run first takes references from the race manager,
 * fits the stage onto the world's surface path and passes each listed transform to ReplaceZ, then
 * starts a coroutine. The coroutine pauses gameplay generation and waits for the camera scenario.
 * It then shows the boss as passive and plays the intro dialogue with input silenced. Finally it
 * restores input, starts the boss audio and generation, and hides the stage. Init must come before
 * ApplyPath, because ApplyPath reads _manager.
 */
using System.Collections;
using UnityEngine;

using DALRITRO;
using SC.Math;
using DALRITRO.Utilities;

public class GFB_IntroStageController: MonoBehaviour
{
    [SerializeField]
    private Transform[] _zeroPositionTransforms;
    [SerializeField]
    private PredefinedSegmentGenerator _segmentGenerator;
    [SerializeField]
    private GFB_IntroCameraController _cameraController;

    [SerializeField]
    private GFB_BearBoss _bearBoss;

    [SerializeField]
    private Dialogue _introDialogue;

    [SerializeField]
    private float _bossAppearanceDelay = 1.0f,
                  _dialogueDelay = 4.0f,
                  _gameplayDelay = 1.0f;

    private GFB_Manager _manager;

    private RaceDialoguePlayer _dialoguePlayer;

    public PredefinedSegmentGenerator segmentGenerator
    {
        get
        {
            return _segmentGenerator;
        }
    }

    public Camera activeCamera
    {
        get
        {
            return _cameraController.activeCamera;
        }
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Run()
    {
        Init();
        ApplyPath();
        ZeroTransformPositions();

        StartCoroutine(RunCoroutine());
    }

    private void Init()
    {
        // The race manager must be a GFB_Manager; otherwise the cast gives null and the next line
        // throws.
        _manager = UnitySemiSingleton<BaseRaceManager>.I as GFB_Manager;
        _dialoguePlayer = _manager.dialoguePlayer;

        _cameraController.Init();
    }

    private void ApplyPath()
    {
        var surfacePathGenerator = _manager.worldBuilder.surfacePathGenerator;

        Vector3 oldPosition = transform.position;
        
        Vector2 position = oldPosition;
        Vector2 newPosition;

        surfacePathGenerator.Sample(ref position, out newPosition, false);

        // The segment length is read here and later bounds how far the master path generators are
        // flattened from newPosition.
        var length = segmentGenerator.length;

        transform.position = oldPosition.Set(position);

        surfacePathGenerator.Apply(_segmentGenerator, newPosition);

        GeneratorHelper.FlattenMasterPathGeneratorsRecursively(surfacePathGenerator, newPosition, length);
    }

    private void ZeroTransformPositions()
    {
        for(int i=0; i<_zeroPositionTransforms.Length; ++i) {
            _zeroPositionTransforms[i].ReplaceZ(0.0f);
        }
    }

    private IEnumerator RunCoroutine()
    {
        _cameraController.Run();

        _manager.DisableGameplayGeneration();

        yield return _cameraController.scenarioCoroutine;

        yield return new WaitForSeconds(_bossAppearanceDelay);

        _bearBoss.Run(GFB_BearBossHelper.State.Passive);

        yield return new WaitForSeconds(_dialogueDelay);

        _manager.bossAudioController.StopCalm();

        // Input stays silenced through the dialogue and the following gameplay delay.
        _manager.inputSilenceHandler.state = true;

        _dialoguePlayer.Play(_introDialogue);
        yield return _dialoguePlayer.wait;

        yield return new WaitForSeconds(_gameplayDelay);

        _manager.inputSilenceHandler.state = false;

        _manager.bossAudioController.RunBoss();

        _manager.EnableGameplayGeneration();

        _bearBoss.SetActive();

        // This comes last because deactivating the GameObject stops this coroutine.
        Hide();
    }
}
