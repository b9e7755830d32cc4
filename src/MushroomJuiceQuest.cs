/*
 * Runs a pooled quest in which a spear hit knocks a random share of mushrooms loose, and each
 * collected mushroom calls Perform. OnPop picks and shows mushrooms, shows the stone and
 * subscribes to spear launches. OnPush restores the involved mushrooms, zeroes the counts, hides
 * the stone and unsubscribes.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class MushroomJuiceQuest : BaseQuestObstacle
{
    // @formatter:off
    [SerializeField] private Quests.MushroomJuiceInternal.Mushroom[] _mushrooms;
    [SerializeField] private MushroomJuiceQuestPreset                _preset;
    [SerializeField] private SpriteRenderer                          _stoneSprite;

    [SerializeField] private MushroomJuiceSpearTrigger _spearTrigger;
    // @formatter:on

    private int _involvedMushroomsCount;
    private int _collectedMushroomsCount;
    
    public override QuestName questName => QuestName.KC_MushroomJuice;

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Also unsubscribes here in case the object is destroyed while popped.
        Unsubscribe();
    }
    
    public override void OnInstantiate()
    {
        base.OnInstantiate();
        InitMushrooms();
        InitTrigger();
    }

    public override void OnPop()
    {
        base.OnPop();
        ShowMushrooms();
        ShowStone(true);
        Subscribe();
    }

    public override void OnPush()
    {
        base.OnPush();
        Restore();
        Unsubscribe();
    }

    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        AdjustSpawnHeight(point);
    }

    public override void Perform()
    {
        // Each mushroom's collection lands here. The pre-increment lets the last one, whose count
        // equals _involvedMushroomsCount, re-enable the recycler trigger, and every call adds one
        // done step.
        if (++_collectedMushroomsCount == _involvedMushroomsCount)
            EnableRecyclerTrigger(true);
        _passState = QuestObstaclePassState.Success;
        QuestManager.I.IncreaseDoneStepsCount(questName);
    }

    private void InitTrigger() => _spearTrigger.Init(Hit);

    private void ShowStone(bool isShown) => _stoneSprite.enabled = isShown;
    
    private void Restore()
    {
        for (var i = 0; i < _involvedMushroomsCount; i++) _mushrooms[i].Restore();
        _involvedMushroomsCount = 0;
        _collectedMushroomsCount = 0;
        ShowStone(false);
    }

    private void AdjustSpawnHeight(Vector2 point)
    {
        point.y           += _preset.spawnHeight;
        // Replaces the position after the base spawn handling, raised by spawnHeight: point (10,
        // 2) with spawnHeight 1.5 gives (10, 3.5).
        _transform.position =  point;
    }

    private void InitMushrooms()
    {
        var mushroomsCount = _mushrooms.Length;
        for (var i = 0; i < mushroomsCount; i++) _mushrooms[i].Init(Perform);
    }

    private void ShowMushrooms()
    {
        // Rounds the preset share of all mushrooms, so 8 mushrooms at 0.3 gives 2. The shuffle
        // makes those first entries a random subset.
        _involvedMushroomsCount = Mathf.RoundToInt(_mushrooms.Length * _preset.mushroomsCountPercent);
        _mushrooms.Shuffle();
        for (var i = 0; i < _involvedMushroomsCount; i++) _mushrooms[i].Show();
    }

    private void Hit()
    {
        for (var i = 0; i < _involvedMushroomsCount; i++) _mushrooms[i].Hit();
        // A spear hit with involved mushrooms disables the recycler trigger until every involved
        // mushroom is collected in Perform.
        if (_involvedMushroomsCount > 0) EnableRecyclerTrigger(false);
    }

    private void EnableRecyclerTrigger(bool enable) => _recyclerSlave.state = enable;

    private void OnSpearLaunch()
    {
        // A launch while spawned and still undecided counts as failure, and a later Perform still
        // sets Success.
        if (!isInPool && _passState == QuestObstaclePassState.Ignored)
            _passState = QuestObstaclePassState.Failure;
    }

    private void Subscribe()   => MushroomerModificatorHolder.onLaunch += OnSpearLaunch;
    private void Unsubscribe() => MushroomerModificatorHolder.onLaunch -= OnSpearLaunch;
}
