/*
 * Moves a water body between four marked heights that match the Level values. UpdateLevel
 * refreshes the crater counter and cancels any unfinished move, snapping the current level to the
 * nearest mark. It then raises or lowers the water with a rigidbody tween lasting one second per
 * level crossed. A rise from None waits for the crater counter's trigger, then also starts waves
 * and bubbles. When a move ends, reaching None stops waves and bubbles, Medium or High may ask the
 * manager for dialogue, and the meteorite is told the level reached.
 */
using BitStrap;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class RME_Water : MonoBehaviour {
    public enum Level { None, Low, Medium, High }

    #region Constants
    private const int kMediumLevelDialogueAttempts = 5;
    private const int kHighLevelDialogueAttempts = 5;

    private const float kLevelMoveDuration = 1f; // Sec
    #endregion

    #region Serialized fields
    /// <summary>
    /// Indexed by (int)Level, so it needs one entry per Level value, from None at 0 to High at 3.
    /// </summary>
    [SerializeField]
    private Transform[] _waterLevels = new Transform[4];

    [SerializeField]
    private Transform _water = null;

    [SerializeField]
    private Rigidbody2D _rigidbody = null;

    [SerializeField]
    private RME_WavesManager _wavesManager = null;

    [SerializeField]
    private ParticleSystem _bubblesParticles = null;

    [SerializeField]
    private RME_CraterCounter _craterCounter = null;

    [SerializeField]
    private RME_Meteorite _meteorite = null;
    #endregion

    #region Non-public fields
    private int _levelIndex = 0;

    private int _mediumLvlCounter;
    private int _highLvlCounter;
    private float _duration;

    /// <summary>
    /// Set to the target as soon as a move starts, not when it ends. DestroyMoveTween corrects it
    /// from the water's real position if the move is cut short.
    /// </summary>
    private Level _currentLevel = Level.None;
    private Tween _moveTween = null;
    #endregion

    #region Public methods
    public void UpdateLevel(Level targetLevel) {
        _craterCounter.RefreshCounter();

        if (targetLevel == _currentLevel) { return; }

        DestroyMoveTween();

        if (targetLevel > _currentLevel) {
            IncreaseLevel(targetLevel);
        } else {
            DecreaseLevel(targetLevel);
        }

        _meteorite.SetTargetLevel(targetLevel);
    }
    #endregion

    #region Non-public methods
    private void UpdateWaterPos(Level targetLevel) {
        Vector3 newPos = _waterLevels[(int)targetLevel].position;
        // Example: moving from Low to High crosses two levels, so the move lasts 2 seconds.
        _duration = Mathf.Abs((int)_currentLevel - (int)targetLevel) * kLevelMoveDuration;
        _currentLevel = targetLevel;

        _moveTween = _rigidbody.DOMove(newPos, _duration)
            .OnComplete(() => OnWaterLevelReached(targetLevel));
    }

    private void OnWaterLevelReached(Level level) {
        switch (level) {
            case Level.None:
                WavesStop();
                BubblesParticlesStop();
                break;

            case Level.Medium:
                IncrementMediumLevelCounter();
                break;

            case Level.High:
                IncrementHighLevelCounter();
                break;
        }

        _meteorite.SetCurrentLevel(level);
    }

    private void IncrementHighLevelCounter() {
        // Dialogue plays on the first arrival and then on every fifth. Counts 0, 5 and 10 play;
        // counts 1 to 4 do not.
        if (_highLvlCounter == 0 || _highLvlCounter % kHighLevelDialogueAttempts == 0) {
            UnitySemiSingleton<RME_Manager>.I.PlayHighLevelDialogue();
        }

        _highLvlCounter++;
    }

    private void IncrementMediumLevelCounter() {
        if (_mediumLvlCounter == 0 || _mediumLvlCounter % kMediumLevelDialogueAttempts == 0) {
            UnitySemiSingleton<RME_Manager>.I.PlayMediumLevelDialogue();
        }

        _mediumLvlCounter++;
    }

    private void IncreaseLevel(Level targetLevel) {
        // It seems a terrible violation from design
        // since we treat water level separately from particles system
        // we have to change it manually when the trigger is done
        Level currLevel = _currentLevel;

        // Only a rise from an empty level waits for the particle trigger; other rises move at
        // once.
        if (currLevel == Level.None) {
            UpdateLevelOnParticleTrigger(targetLevel);
        } else {
            UpdateWaterPos(targetLevel);
        }
    }

    private void DecreaseLevel(Level targetLevel) {
        UpdateWaterPos(targetLevel);
    }

    private void UpdateLevelOnParticleTrigger(Level targetLevel) {
        _craterCounter.InvokeOnTrigger(() => OnParticlesTriggered(targetLevel));
    }

    private void OnParticlesTriggered(Level targetLevel) {
        UpdateWaterPos(targetLevel);
        WavesSwing();
        BubblesParticlesPlay();
    }

    private void DestroyMoveTween() {
        if (_moveTween == null) { return; }

        // A completed tween leaves _currentLevel already correct, so it is recalculated only after
        // an interrupted move.
        if (!_moveTween.IsComplete()) {
            _moveTween.Kill();
            SetCurrentLevel();
        }
    }

    private void SetCurrentLevel() {
        _currentLevel = GetClosestLevel();
    }

    private Level GetClosestLevel() {
        int closestLevel = 0;
        float dist = float.MaxValue;

        for (int i = 0; i < _waterLevels.Length; i++) {
            // Picks the nearest mark by 2D distance. Ties keep the lower index because the
            // comparison is strict.
            float d = Vector2.Distance(_water.position, _waterLevels[i].position);

            if (dist > d) {
                closestLevel = i;
                dist = d;
            }
        }

        return (Level)closestLevel;
    }

    private void BubblesParticlesPlay() {
        _bubblesParticles.Play();
    }

    private void BubblesParticlesStop() {
        _bubblesParticles.Stop();
    }

    private void WavesSwing() {
        _wavesManager.Swing();
    }

    private void WavesStop() {
        _wavesManager.Stop();
    }

    private void OnDrawGizmos() {
        for (int i = 0; i < _waterLevels.Length; i++) {
            Transform t = _waterLevels[i];
            var left = new Vector3(t.position.x - 0.5f, t.position.y);
            var right = new Vector3(t.position.x + 0.5f, t.position.y);
        }
    }
    #endregion
}
