/*
 * Builds the ground as a chain of straight planks that follow the path generator, keeping planks
 * laid up to _endMomentOffset ahead of the current moment. Each tick advances the path generator,
 * and once the build frontier _nextMoment is reached, UpdatePlanks lays new planks from the last
 * end point, taking them from a fixed ring of pre-instantiated planks. Rebuild rewinds the
 * frontier to the plank under a given moment and lays the chain again from that plank's start.
 * Rain state changes are passed on to every pooled plank. Init creates the pool and prebuilds the
 * first stretch.
 */
using UnityEngine;
using Weather;
using DALRITRO.Utilities;
using DALRITRO.Collections;

public class SWR_GroundSurfaceGenerator : TickableGenerator, IGroundSurfaceGenerator
{
    private const int kDefaultPoolSize = 32;
    private const float kDefaultEndMomentOffset = 2.0f;

    [SerializeField]
    private Transform _spawnParent = null;

    [SerializeField]
    private BasePathGenerator _pathGenerator = null;
    [SerializeField]
    private float _prebuildMoment = 4.0f;
    [SerializeField]
    private float _endMomentOffset = kDefaultEndMomentOffset;
    [SerializeField]
    private float _minPlankLength = 0.01f;

    [SerializeField]
    private SWR_SurfacePlank _plankPrefab = null;
    [SerializeField]
    private int _poolSize = kDefaultPoolSize;

    /// <summary>
    /// End point of the last plank laid; the next plank starts here.
    /// </summary>
    private Vector2 _prevPoint = Vector2.zero;

    private float _moment = 0.0f;
    /// <summary>
    /// Build frontier: the x up to which planks have been laid.
    /// </summary>
    private float _nextMoment = 0.0f;

    private PlankRingPool _plankPool = null;

    public BasePathGenerator pathGenerator
    {
        get
        {
            return _pathGenerator;
        }
    }

    protected override float momentOffset
    {
        get
        {
            // With the default end offset of 2 this is -3.
            return -1.0f - _endMomentOffset;
        }
    }

    #region Unity Events
    private void Awake()
    {
        Subscribe();
    }

    private void OnDestroy()
    {
        Unsubscribe();
    }
    #endregion

    #region IGroundSurfaceGenerator
    public void Rebuild(float fromMoment, float toMoment)
    {
        // Binary search over the pool; when no plank covers fromMoment the result is -1, and then
        // only UpdatePlanks runs from the current state.
        int planckIndex = _plankPool.FindPlankIndex(fromMoment);

        if(planckIndex >= 0)
        {
            SWR_SurfacePlank plank = _plankPool[planckIndex];
            // The ring is rotated by the found index, then the frontier is set back to fromMoment
            // and the chain restarts from the found plank's start, so UpdatePlanks lays planks
            // again up to toMoment plus the end offset.
            _plankPool.Rotate(planckIndex);

            _nextMoment = fromMoment;
            _moment = toMoment;
            _prevPoint = plank.start;
        }

        UpdatePlanks();
    }

    public void Rebuild(float fromMoment)
    {
        // Uses the current frontier as the target, so the stretch already built is laid again.
        Rebuild(fromMoment, _nextMoment);
    }
    #endregion

    #region Overrides
    public override void Init()
    {
        base.Init();

        // The path generator is initialised first, and the pool must exist before Prebuild because
        // laying planks pops from it.
        InitGenerator();
        InitPool();
        Prebuild();
    }

    protected override void Tack(float moment)
    {
        if(isActiveAndEnabled)
        {
            _moment = moment;

            if (null != _pathGenerator)
            {
                _pathGenerator.Tick(_moment);
            }

            // Planks are laid only once the moment reaches the frontier; between planks only the
            // path generator ticks.
            if (_nextMoment <= _moment)
            {
                UpdatePlanks();
            }
        }
        else
        {
            // While inactive, the frontier follows the moment, so no planks are laid for the
            // stretch passed while disabled.
            _nextMoment = moment;
        }
    }
    #endregion

    private void UpdatePlanks()
    {
        // Example with moment 10, end offset 2, frontier 11.5 and minimum length 0.01: the
        // frontier steps by 0.01 and the path is queried each time. If the path returns x 12.3,
        // one plank from the previous point to that point is laid and the frontier jumps to 12.3,
        // which ends the loop.
        while (_nextMoment <= _moment + _endMomentOffset)
        {
            _nextMoment += _minPlankLength;

            Vector2 nextPoint = new Vector2(_nextMoment, 0.0f);
            // GetNextEndPoint may move the point. A plank is laid only when its x lies more than
            // _minPlankLength past the previous end; otherwise the loop keeps stepping.
            _pathGenerator.GetNextEndPoint(ref nextPoint);

            if (nextPoint.x > _prevPoint.x + _minPlankLength)
            {
                SpawnPlank(_prevPoint, nextPoint);

                _nextMoment = nextPoint.x;
                _prevPoint = nextPoint;
            }
        }
    }

    private void SpawnPlank(Vector2 startPoint, Vector2 endPoint)
    {
        SWR_SurfacePlank plank = _plankPool.Pop();

        // The angle comes from the start-to-end vector and is converted to degrees for the plank's
        // z rotation.
        float angle = GetAngleRad(startPoint, endPoint);
        float length = Vector2.Distance(startPoint, endPoint);

        plank.Spawn(startPoint, endPoint, angle * Mathf.Rad2Deg, length);
    }

    private void Prebuild()
    {
        // With the default 4 and end offset 2, planks are laid up to x 6 before the race starts; a
        // value of zero or less skips this.
        if(_prebuildMoment > 0.0f)
        {
            Tack(_prebuildMoment);
        }
    }

    private void InitPool()
    {
        _plankPool = new PlankRingPool(_poolSize, _plankPrefab, _spawnParent);
    }

    private void InitGenerator()
    {
        if(null != _pathGenerator)
        {
            _pathGenerator.Init();
        }
    }

    #region Subscription
    private void Subscribe()
    {
        // BaseRaceManager must be reachable in Awake; nothing is subscribed if the weather
        // controller has no Rain.
        Rain rain = BaseRaceManager.I.weatherController.Get(WeatherType.Rain) as Rain;

        if(null != rain)
        {
            rain.onStateChange += OnRainStateChange;
        }
    }

    private void Unsubscribe()
    {
        // Skipped once the race manager singleton is destroyed, so no lookup goes through it
        // during teardown.
        if(!UnitySemiSingleton<BaseRaceManager>.isDestroyed)
        {
            Rain rain = BaseRaceManager.I.weatherController.Get(WeatherType.Rain) as Rain;

            if (null != rain)
            {
                rain.onStateChange -= OnRainStateChange;
            }
        }
    }
    #endregion

    #region Event Handlers
    private void OnRainStateChange(bool state)
    {
        _plankPool.SetRainState(state);
    }
    #endregion

    private static float GetAngleRad(Vector2 start, Vector2 end)
    {
        Vector2 notNormalized = end - start;
        // Atan2(dy, dx): from (0,0) to (1,1) this gives π/4, which SpawnPlank turns into 45
        // degrees.
        return Mathf.Atan2(notNormalized.y, notNormalized.x);
    }

    /// <summary>
    /// Fixed-size pool that instantiates every item under root up front; no items are created
    /// afterwards.
    /// </summary>
    private class RingPool<T> where T : Object
    {
        protected RingBuffer<T> _buffer = null;
        protected int _capacity = 0;

        public RingPool(int capacity, T prototype, Transform root)
        {
            _capacity = capacity;
            _buffer = new RingBuffer<T>(capacity);

            for (int i = 0; i < capacity; i++)
            {
                T item = Object.Instantiate(prototype, root);
                _buffer.PushBack(item);
            }
        }

        public T Pop()
        {
            // The front item is handed out and pushed onto the back, so pooled instances are
            // reused rather than removed.
            T ret = _buffer.PeekFront();
            _buffer.PushBack(ret);

            return ret;
        }
    }

    private class PlankRingPool : RingPool<SWR_SurfacePlank>
    {
        public PlankRingPool(int capacity, SWR_SurfacePlank prototype, Transform root) : base(capacity, prototype, root)
        {}

        public SWR_SurfacePlank this[int index]
        {
            get
            {
                return _buffer[index];
            }
        }

        public void SetRainState(bool state)
        {
            // Covers all pooled planks, spawned or not.
            for(int i = 0; i < _capacity; i++)
            {
                _buffer[i].SetRainState(state);
            }
        }

        public void Rotate(int count)
        {
            _buffer.Rotate(count);
        }

        /// <summary>
        /// The binary search relies on plank x ranges rising with buffer index. It returns the
        /// index whose plank spans moment, inclusive at both ends, or -1.
        /// </summary>
        public int FindPlankIndex(float moment)
        {
            int left = 0;
            int right = _capacity - 1;

            while(left <= right)
            {
                int middle = left + (right - left) / 2;
                int index = middle;

                int cmp = GetInRange(_buffer[index], moment);

                if(cmp == 0)
                {
                    return index;
                }

                // A positive result means the moment lies past this plank's end, so the search
                // moves to higher indices.
                if(cmp > 0)
                {
                    left = middle + 1;
                }
                else
                {
                    right = middle - 1;
                }
            }

            return -1;
        }

        private static int GetInRange(SWR_SurfacePlank plank, float moment)
        {
            Vector2 start = plank.start;
            Vector2 end = plank.end;

            // Returns -1 before start, 1 past end and 0 inside.
            if(moment < start.x)
            {
                return -1;
            }

            if(moment > end.x)
            {
                return 1;
            }

            return 0;
        }
    }
}
