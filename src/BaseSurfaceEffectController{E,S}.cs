/*
 * Plays particle effects that match the surface a body is touching. Link stores a
 * SurfaceContactReporter and builds one effect per effect object through the subclass's
 * CreateEffect. It then subscribes to the reporter's enter and exit events and activates the
 * inherited game object. Link must run before isActive, TryPlayEffects or the handlers touch the
 * effect collections. Enter and exit events only change each effect's contact count, and particles
 * start only when TryPlayEffects runs while the count is positive and the controller is active.
 * Turning isActive off zeroes every count and stops every particle system.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

/// <summary>
/// S is the concrete controller and E is its effect type; these self-referencing constraints give
/// each effect a back-reference typed as that controller.
/// </summary>
public abstract class BaseSurfaceEffectController<E, S> : BaseSurfaceEffectController where S : BaseSurfaceEffectController<E, S> where E : BaseSurfaceEffectController<E, S>.BaseEffect<S>
{
    /// <summary>
    /// The map is keyed by surface particle type for the enter and exit handlers; the list holds
    /// the same effects for the bulk play and suppress loops.
    /// </summary>
    protected Dictionary<SurfaceParticlesType, E> _effectsMap;
    protected List<E> _effectsList;

    public abstract E CreateEffect(GameObject effectObject);

    public virtual bool isActive
    {
        get
        {
            return _isActive;
        }

        set
        {
            // Before Link the setter is ignored, so the flag keeps its earlier value.
            if (!_isLinked) return;
            if (_isActive != value)
            {
                _isActive = value;
                // Only deactivation acts at once; setting true again starts nothing, and playback
                // waits for the next TryPlay call.
                if (!_isActive)
                {
                    for (int effectIt = 0, effectCount = _effectsList.Count; effectIt < effectCount; ++effectIt)
                    {
                        _effectsList[effectIt].Suppress();
                    }
                }
            }
        }
    }

    #region Unity API
    private void OnDestroy()
    {
        Unsubscribe();
    }
    #endregion

    /// <summary>
    /// The collections are built before Subscribe, so a handler never runs against a missing map.
    /// </summary>
    public override void Link(SurfaceContactReporter reporter, Dictionary<SurfaceParticlesType, GameObject> effectObjects)
    {
        _isLinked = true;
        _isActive = true;

        _reporter = reporter;

        InitEffects(effectObjects);
        Subscribe();

        _gameObject.SetActive(true);
    }

    protected void TryPlayEffects()
    {
        for (int effectIt = 0, effectCount = _effectsList.Count; effectIt < effectCount; ++effectIt)
        {
            _effectsList[effectIt].TryPlay();
        }
    }

    #region Private Section. Init
    private void InitEffects(Dictionary<SurfaceParticlesType, GameObject> effectObjects)
    {
        int effectsCount = effectObjects.Count;
        _effectsList = new List<E>(effectsCount);
        _effectsMap = new Dictionary<SurfaceParticlesType, E>(effectsCount);

        foreach (var kvp in effectObjects)
        {
            var type = kvp.Key;
            var effectObject = kvp.Value;

            // Each effect object gets its own effect; keys can't repeat because they come from a
            // dictionary.
            E effect = CreateEffect(effectObject);
            _effectsList.Add(effect);
            _effectsMap.Add(type, effect);
        }
    }

    private void Subscribe()
    {
        _reporter.onEnter += OnEnter;
        _reporter.onExit += OnExit;
    }
    private void Unsubscribe()
    {
        // The reporter is only set by Link, so a controller destroyed before linking skips
        // unsubscribing.
        if (null != _reporter)
        {
            _reporter.onEnter -= OnEnter;
            _reporter.onExit -= OnExit;
        }
    }
    #endregion

    #region Private Section. Event Handlers
    private void OnEnter(BaseSurface surface)
    {
        var type = surface.particlesType;
        E effect = GetEffect(type);
        if (null != effect)
        {
            effect.OnEnter();
        }
    }
    private void OnExit(BaseSurface surface)
    {
        var type = surface.particlesType;
        E effect = GetEffect(type);
        if (null != effect)
        {
            effect.OnExit();
        }
    }
    #endregion

    #region Private Section. Utilities
    /// <summary>
    /// NONE yields null, so such surfaces start and end no effect. Other types fall back to
    /// DEFAULT: with entries for DEFAULT and type A, a surface of type B gets the DEFAULT effect,
    /// and with no DEFAULT entry it gets null.
    /// </summary>
    private E GetEffect(SurfaceParticlesType type)
    {
        E effect = null;
        if (type != SurfaceParticlesType.NONE)
        {
            if (!_effectsMap.TryGetValue(type, out effect))
            {
                _effectsMap.TryGetValue(SurfaceParticlesType.DEFAULT, out effect);
            }
        }
        return effect;
    }
    #endregion

    /// <summary>
    /// One effect per particle type; it counts how many surfaces of its type are in contact and
    /// drives every particle system under its object.
    /// </summary>
    public abstract class BaseEffect<C> where C : S
    {
        protected int _contactCounter;
        protected ParticleSystem[] _particleSystems;
        protected C _controller;

        /// <summary>
        /// Particles are stopped at creation, so an effect stays silent until a contact is counted
        /// and TryPlay runs.
        /// </summary>
        public BaseEffect(GameObject gameObject, C controller)
        {
            _controller = controller;
            ExtractParticles(gameObject);
            StopParticles();
        }

        public virtual void TryPlay()
        {
            if (_contactCounter > 0)
            {
                PlayParticles();
            }
        }
        public void Suppress()
        {
            // Counters reset here; OnExit keeps them from going negative for contacts opened
            // before the suppression.
            _contactCounter = 0; // Hack
            StopParticles();
        }

        public virtual void OnEnter()
        {
            _contactCounter += 1;
        }
        /// <summary>
        /// Exiting only lowers the count; it never stops particles that are already playing, which
        /// only Suppress does.
        /// </summary>
        public virtual void OnExit()
        {
            if (_contactCounter > 0)
            {
                _contactCounter -= 1;
            }
        }

        #region Protected Section. Utilities
        protected void PlayParticles()
        {
            // An inactive controller blocks playback even when contacts are counted.
            if (!_controller._isActive) return;

            for (int particleIt = 0, particleCount = _particleSystems.Length; particleIt < particleCount; ++particleIt)
            {
                _particleSystems[particleIt].Play();
            }
        }
        protected void StopParticles()
        {
            for (int particleIt = 0, particleCount = _particleSystems.Length; particleIt < particleCount; ++particleIt)
            {
                _particleSystems[particleIt].Stop();
            }
        }
        #endregion

        #region Private Section. Utilities
        private void ExtractParticles(GameObject gameObject)
        {
            // The true argument includes inactive children, so particle systems under disabled
            // objects are still driven.
            _particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
        }
        #endregion
    }
}
