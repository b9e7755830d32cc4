/*
 * Fires a salt projectile at the eye boss, but only in races run by an RMB_Manager. Init reads the
 * race manager; when it is that type, Init marks the modificator usable and keeps the boss. Use
 * then waits for the holder's launch event, and each event pops one projectile and sends it at the
 * boss.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SaltModificator : BaseNonQuestCannonModificator<SaltProjectile, SaltModificatorPreset>
{
    [SerializeField] private SaltModificatorPreset _preset;

    private EyeBoss _eye;
    private bool _isUsable;

    public override ModificatorName type { get { return ModificatorName.Salt; } }
    protected override SaltModificatorPreset preset { get { return _preset; } }

    public override void Init(BaseVehicleController vehicle, ModificatorController owner, ModificatorHolderDispatcher dispatcher)
    {
        base.Init(vehicle, owner, dispatcher);

        RMB_Manager manager = UnitySemiSingleton<BaseRaceManager>.I as RMB_Manager;

        if (manager)
        {
            _isUsable = true;
            _eye = manager.boss;
        }
    }
    public override bool Use()
    {
        if (!_isUsable)
        {
            return false;
        }
        if (null == _holder)
        {
            return false;
        }

        _holder.onLaunch += OnLaunch;
        _holder.Use();

        InformOnAnyUse();
        return true;
    }

    /// <summary>
    /// Returns true only while the current scene is the RMB scene.
    /// </summary>
    protected override bool ProjectilesCondition()
    {
        return SceneLoadManager.I.currentSceneName == SceneName.RMB;
    }

    private void OnLaunch()
    {
        _holder.onLaunch -= OnLaunch;
        _pool.Pop().Launch(_eye);
    }
}
