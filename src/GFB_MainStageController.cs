/*
 * Scripts the opening of the boss stage. Gameplay generation is switched off, the bear boss
 * appears passive, and a random reveal dialogue plays. After a pause the boss audio, gameplay
 * generation and the boss's active state are switched on in that order. Run resolves the manager
 * before starting the coroutine, since the coroutine uses it from its first step.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

public class GFB_MainStageController : MonoBehaviour
{
    [SerializeField]
    private float _bossAppearanceDelay = 1f, _gameplayDelay = 4f, _dialogueDelay = 4f;
    
    [SerializeField]
    private GFB_BearBoss _bearBoss;

    [SerializeField]
    private DialogueContainer _revealDialogues;

    private GFB_Manager _manager;

    private RaceDialoguePlayer _dialoguePlayer;

    public void Run()
    {
        Init();

        StartCoroutine(RunCoroutine());
    }

    private void Init()
    {
        // The 'as' cast gives null if the current race manager is not a GFB_Manager.
        _manager = UnitySemiSingleton<BaseRaceManager>.I as GFB_Manager;

        _dialoguePlayer = _manager.dialoguePlayer;
    }

    private IEnumerator RunCoroutine()
    {
        _manager.DisableGameplayGeneration();

        yield return new WaitForSeconds(_bossAppearanceDelay);

        _bearBoss.Run(GFB_BearBossHelper.State.Passive);

        // With defaults the dialogue starts 1 + 4 = 5 s after Run, and gameplay starts 4 s after
        // the dialogue finishes.
        yield return new WaitForSeconds(_dialogueDelay);

        _dialoguePlayer.Play(_revealDialogues.GetRandomDialogue());

        yield return _dialoguePlayer.wait;

        yield return new WaitForSeconds(_gameplayDelay);

        _manager.bossAudioController.RunBoss();

        _manager.EnableGameplayGeneration();

        _bearBoss.SetActive();
    }
}
