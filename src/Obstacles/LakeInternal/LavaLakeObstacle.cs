/*
 * Specialises the lake obstacle for lava, reporting lava types and using its own serialized
 * preset. It keeps bubble particles and a heat haze in step with the lake. Bubbles are enabled on
 * spawn and disabled on push, and each Reinit resizes the haze and particles to the current
 * length. When the pass trigger exits while _isSafe is false, a lava lake photo is unlocked in the
 * travel book.
 */
using DALRITRO.Utilities;

using TravelBook;

using UnityEngine;

namespace Obstacles.LakeInternal
{

public class LavaLakeObstacle : BaseLakeObstacle
{
    #region Fields
    [SerializeField] private Transform      _heatHaze      = null;
    [SerializeField] private LakeBubbles[]  _particles     = null;
    [SerializeField] private LavaLakeObstaclePreset _preset  = null;
    #endregion


    #region Body
    public override UsualObstacleType type
    {
        get { return UsualObstacleType.Lava; }
    }
    public override DamagerType damagerType
    {
        get { return DamagerType.Lava; }
    }

    protected override BaseLakeObstaclePreset preset
    {
        get { return _preset; }
    }
    #endregion


    #region Methods
    public override void OnSpawn(Vector2 point)
    {
        base.OnSpawn(point);
        EnableParticles(true);
    }

    public override void OnPush()
	{
		base.OnPush();
        EnableParticles(false);
    }

    public override void OnPassTrigger(ObstaclePassTriggerState state)
	{
        base.OnPassTrigger(state);

        if (!_isSafe && state == ObstaclePassTriggerState.Exit)
            UnityAutoSingleton<TravelBookManager, UnityAutoSingleton.ImmortalAspect, TravelBookManager.ResourceAspect>.I.UnlockPhoto(ContentName.KC_Photo_LavaLake, false);
    }

    protected override void Reinit()
	{
		base.Reinit();
        ReinitHeatHaze();
        ParticlesReinit();
    }

    private void EnableParticles(bool isEnabled)
	{
		for (int i = 0, count = _particles.Length; i < count; ++i)
			_particles[i].enabled = isEnabled;
	}

    private void ReinitHeatHaze()
    {
        TransformUtility.RescaleLocalX(_heatHaze, _length);
        // The haze takes the lake length as its x scale and half of it as its local x, so a length
        // of 10 gives scale 10 at local x 5.
        TransformUtility.ReplaceLocalX(_heatHaze, _length * 0.5f);
    }

    private void ParticlesReinit()
    {
        for (int i = 0, count = _particles.Length; i < count; ++i)
			_particles[i].Reinit(_length);
    }
    #endregion
}

}
