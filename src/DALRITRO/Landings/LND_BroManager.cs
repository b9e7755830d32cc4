/*
 * Ties the landing scene's bro to coop mode, scene loads, races and pulls. Init runs once: it
 * initializes the controller, shows or hides the bro at once according to the current coop mode,
 * and subscribes to events. OnDestroy unsubscribes and forces the shared BroManager state to a
 * settled value. Two values drive transitions: the shared state (where the bro is) and _nextState
 * (where it should go). UpdateState compares them and either starts a delayed appear or disappear
 * coroutine or retargets _nextState so the running transition is followed by its reverse. Mode
 * changes made while the master menu is on wait for the menu to close.
 */
using System;
using System.Collections;
using UnityEngine;

using DALRITRO.Utilities;

namespace DALRITRO.Landings
{
    /// <summary>
    /// It activate other bro related components when coop mode is turned on,
    /// and disable them when single mode is turned on. 
    /// </summary>
    public class LND_BroManager : MonoBehaviour
    {
        // fields
        [SerializeField]
        private LND_BroController _bro = default;
        [SerializeField]
        private WalkManager _walk = default;
        [SerializeField]
        private GumPresenter _gumPresenter = default;
        [SerializeField]
        private LND_BroLocationHelper _locationHelper = default;
        private bool _isInited;
        /// <summary>
        /// True while the pull walk tween runs; SaveLocation then stores the route end point
        /// instead of a position partway along the walk.
        /// </summary>
        private bool _isAppearingByFoot;
        /// <summary>
        /// Set when a coop change arrives while the master menu is on; OnMenuStateChanged applies
        /// it once the menu leaves the On state.
        /// </summary>
        private bool _isStateDirty;
        /// <summary>
        /// The requested target state. Coroutines check it after their delay, and UpdateState
        /// rereads it when a transition ends.
        /// </summary>
        private BroState _nextState;
        /// <summary>
        /// At most one appear or disappear coroutine runs; each new one stops the previous one
        /// first.
        /// </summary>
        private Coroutine _coopChangeCoroutine;
        private BroManager _manager;

        // properties
        private BroState state
        {
            get { return _manager.state; }
            set { _manager.state = value; }
        }

        // constants
        private const float kCoopChangeDelay = 0.5f;
        private const BroDirection kAppearByFootDirection = BroDirection.Left;

        // Unity event functions
        private void OnDestroy()
        {
            if (_isInited)
            {
                Unsubscribe();
                // Without this, an unfinished transition would leave Appearing or Disappearing in
                // the shared BroManager.
                ForceUpdateState();
            }
        }

        // methods
        /// <summary>
        /// Init BroManager according to current coop mode.
        /// </summary>
        public void Init()
        {
            if (_isInited)
            {
                return;
            }

            _isInited = true;
            _manager = BroManager.I;

            // Seeded from the shared state so it still holds a value if the coop mode matches
            // neither case below.
            _nextState = state;
            // The controller must be initialized before SetInitialBroState, because
            // AppearImmediately and DisappearImmediately use the WalkManager and transform set in
            // its Init.
            InitBro();
            SetInitialBroState();
            Subscribe();
        }

        private void InitBro()
        {
            _bro.Init(_walk, _gumPresenter);
        }

        private void SetInitialBroState()
        {
            // Only _nextState and the bro change here; the shared state is not written.
            CoopMode mode = CoopManager.I.mode;
            switch (mode)
            {
                case CoopMode.Single:
                    _nextState = BroState.Inactive;
                    SetInactiveState();
                    break;
                case CoopMode.Coop:
                    _nextState = BroState.Active;
                    SetActiveState();
                    break;
            }
        }

        private void SetActiveState()
        {
            SceneType previousSceneType = SceneLoadManager.I.previousSceneType;
            // When returning from the shop, the location saved on leaving for it is restored;
            // otherwise the helper's appear point and derived facing are used.
            if (SceneType.Shop == previousSceneType)
            {
                LND_BroLocationData data = _locationHelper.lastLocation;
                _bro.AppearImmediately(data.position, data.direction);
            }
            else
            {
                _bro.AppearImmediately(_locationHelper.appearPoint, _locationHelper.direction);
            }
        }

        private void SetInactiveState()
        {
            _bro.DisappearImmediately();
        }

        private void SaveLocation()
        {
            BroDirection direction = _bro.isLookingLeft ? BroDirection.Left : BroDirection.Right;
            // During a pull walk, the route end point is stored so the bro comes back where the
            // walk would have finished.
            Vector3 position = _isAppearingByFoot ? _locationHelper.pullRoute.localEndPoint : _bro.localPosition;
            _locationHelper.SaveLocation(direction, position);
        }

        private void ForceUpdateState()
        {
            // The coroutine is stopped first so it cannot write the shared state after this.
            this.StopCoroutineSafe(ref _coopChangeCoroutine);

            if (!BroManager.isDestroyed)
            {
                // Transitional targets are mapped to their end states, e.g. Disappearing becomes
                // Inactive, so only settled states are left behind.
                switch (_nextState)
                {
                    case BroState.Appearing:
                        state = BroState.Active;
                        break;
                    case BroState.Disappearing:
                        state = BroState.Inactive;
                        break;
                    default:
                        state = _nextState;
                        break;
                }
            }
        }

        /// <summary>
        /// Lock bro so player can't control it.
        /// </summary>
        public void Lock()
        {
            if (_isInited)
            {
                _bro.Lock();
            }   
        }

        /// <summary>
        /// Unlock bro in case player can control it.
        /// </summary>
        public void Unlock()
        {
            if (_isInited)
            {
                _bro.Unlock();
            }   
        }
        
        private void OnAppear()
        {
            this.StopCoroutineSafe(ref _coopChangeCoroutine);
            _coopChangeCoroutine = StartCoroutine(OnAppearCoroutine());
        }

        private void OnDisappear()
        {
            this.StopCoroutineSafe(ref _coopChangeCoroutine);
            _coopChangeCoroutine = StartCoroutine(OnDisappearCoroutine());
        }

        private IEnumerator OnAppearCoroutine()
        {
            // After the delay, _nextState is checked again, since a mode change during the wait
            // may have retargeted it.
            yield return new WaitForSeconds(kCoopChangeDelay);

            // Single mode was requested again during the delay, so the appear does not start.
            if (_nextState == BroState.Disappearing || _nextState == BroState.Inactive)
            {
                yield break;
            }

            state = BroState.Appearing;
            _nextState = BroState.Active;
            _bro.Appear(_locationHelper.appearPoint, _locationHelper.direction);
            // Appear sets isReady false right away, so this polls once per frame until
            // AnimEvent_AppearEnd sets it true.
            while (!_bro.isReady)
            {
                yield return null;
            }
            state = BroState.Active;
            // Rereads _nextState: if Single was requested during the animation, TryTransitToSingle
            // has set it to Disappearing, and with state now Active this starts the disappear.
            UpdateState();
        }

        private IEnumerator OnDisappearCoroutine()
        {
            yield return new WaitForSeconds(kCoopChangeDelay);

            // Coop mode was requested again during the delay, so the disappear does not start.
            if (_nextState == BroState.Appearing || _nextState == BroState.Active)
            {
                yield break;
            }

            state = BroState.Disappearing;
            _nextState = BroState.Inactive;
            _bro.Disappear();
            // Waits until the controller reports ready again, which marks the end of the disappear
            // sequence.
            while (!_bro.isReady) { yield return null; }
            state = BroState.Inactive;
            // If Coop was requested during the disappear, _nextState is Appearing, and with state
            // Inactive this starts a new appear.
            UpdateState();
        }

        // Subscription methods are below

        // LND_2_1 and LND_2_4_1 indirectly invoke disappear or appear methods and broadcast boroadcast state
        // Use event OnPullStart to lock bro
        private void OnRaceIsStarting()
        {
            // Only locks the bro; nothing in this handler unlocks it.
            _bro.Lock();
        }

        private void OnPullStart()
        {
            LND_Route route = _locationHelper.pullRoute;
            // Walk returns false when the bro is not ready, and in that case the by-foot flag
            // stays false.
            if (_bro.Walk(route.localStartPoint, route.localEndPoint, BroDirection.Left, OnBroPullWalkEnd))
                _isAppearingByFoot = true;
        }

        private void OnBroPullWalkEnd()
        {
            _isAppearingByFoot = false;
        }

        private void OnPullEnd(bool interrapted)
        {
            // On an interrupted pull, the bro is snapped to the route end and the flag is cleared
            // here, since Place stops the walk tween.
            if (interrapted && _isAppearingByFoot)
            {
                _isAppearingByFoot = false;
                _bro.Place(_locationHelper.pullRoute.localEndPoint, BroDirection.Left);
            }
        }

        private void OnSceneIsGoingToBeLoaded(SceneName sceneName)
        {
            SceneType sceneType = SceneHelper.GetSceneType(sceneName);
            switch (sceneType)
            {
                case SceneType.Shop:
                    // Pairs with SetActiveState, which restores this location when the next
                    // landing load comes from the shop.
                    SaveLocation();
                    break;
            }
        }

        // Switch state
        private void OnCoopModeChanged(CoopMode mode)
        {
            switch (mode)
            {
                case CoopMode.Single:
                    _nextState = BroState.Disappearing;
                    break;
                case CoopMode.Coop:
                    _nextState = BroState.Appearing;
                    break;
            }

            MasterMenuState state = MasterMenu.I.state;
            // While the menu is open, the new target is only recorded and the transition is
            // deferred.
            if (state == MasterMenuState.On)
            {
                _isStateDirty = true;
            }
            else
            {
                UpdateState();
            }
        }

        /// <summary>
        /// If hero is close to inventory screen, run all delayed events at once at menu close.
        /// E.g., show/hide bro, enabled/disable LND_2_1 trialling.
        /// </summary>
        private void OnMenuStateChanged(MasterMenuState state)
        {
            if (state != MasterMenuState.On && _isStateDirty)
            {
                UpdateState();
            }
        }

        private void UpdateState()
        {
            _isStateDirty = false;
            // Both the transitional and the settled form of a target lead to the same transit
            // method.
            switch (_nextState)
            {
                case BroState.Appearing:
                case BroState.Active:
                    TryTransitToCoop();
                    break;
                case BroState.Disappearing:
                case BroState.Inactive:
                    TryTransitToSingle();
                    break;
            }
        }

        private void TryTransitToCoop()
        {
            // Example: if the bro is mid-disappear, the target becomes Appearing, and the
            // disappear coroutine's final UpdateState then starts the appear.
            switch (state)
            {
                case BroState.Inactive:
                    OnAppear();
                    break;
                case BroState.Disappearing:
                    _nextState = BroState.Appearing;
                    break;
                case BroState.Active:
                case BroState.Appearing:
                    _nextState = BroState.Active;
                    break;
            }
        }

        private void TryTransitToSingle()
        {
            switch (state)
            {
                // Only a settled Active state starts a disappear; while appearing, the target is
                // retargeted and handled when the appear ends.
                case BroState.Active:
                    OnDisappear();
                    break;
                case BroState.Appearing:
                    _nextState = BroState.Disappearing;
                    break;
                case BroState.Inactive:
                case BroState.Disappearing:
                    _nextState = BroState.Inactive;
                    break;
            }
        }

        // Subscribption

        private void Subscribe()
        {
            LND_RaceStarter.onRaceIsStarting += OnRaceIsStarting;
            LND_ChuManager.onRegularPullStart += OnPullStart;
            LND_ChuManager.onRegularPullEnd += OnPullEnd;

            SceneLoadManager.onSceneIsGoingToBeLoaded += OnSceneIsGoingToBeLoaded;
            
            CoopManager.I.onModeChanged += OnCoopModeChanged;

            MasterMenu.I.onStateChanged += OnMenuStateChanged;
        }

        private void Unsubscribe()
        {
            LND_RaceStarter.onRaceIsStarting -= OnRaceIsStarting;
            LND_ChuManager.onRegularPullStart -= OnPullStart;
            LND_ChuManager.onRegularPullEnd -= OnPullEnd;

            SceneLoadManager.onSceneIsGoingToBeLoaded -= OnSceneIsGoingToBeLoaded;

            // Singletons that are already destroyed are skipped so teardown does not recreate or
            // access them.
            if (!CoopManager.isDestroyed)
            {
                CoopManager.I.onModeChanged -= OnCoopModeChanged;
            }

            if (!MasterMenu.isDestroyed)
            {
                MasterMenu.I.onStateChanged -= OnMenuStateChanged;
            }
        }
    }
}
