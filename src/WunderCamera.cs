/*
 * Runs a rig of child components on one camera object. It finds and cross-links the slave, guide,
 * encloser and anchors, then drives them each frame together with a list of effectors and
 * subordinates. Update fits the guide and slave, clears the shared external offset, runs effectors
 * that may write it, refreshes anchors and velocity, and finally applies subordinates that can
 * rely on up-to-date anchors. Zoom scales the guide and encloser by its inverse. Effectors of
 * known types found at Init are exposed as typed properties.
 */
using UnityEngine;
using WunderCameraExtra;
using System;

[ExecuteInEditMode]
[DisallowMultipleComponent]
public class WunderCamera : MonoBehaviour
{
	#region Declarations

	[Serializable]
	public class AnchorStableEnum : StableEnum<Anchor>
	{
		/// <summary>
		/// Lets a plain Anchor value be assigned wherever an AnchorStableEnum is expected.
		/// </summary>
		public static implicit operator AnchorStableEnum(Anchor value)
		{
			return new AnchorStableEnum { _value = value };
		}
	}

	[Serializable]
	public class FocusPointModeStableEnum : StableEnum<FocusPointMode>
	{
		public static implicit operator FocusPointModeStableEnum(FocusPointMode value)
		{
			return new FocusPointModeStableEnum { _value = value };
		}
	}

	public enum Anchor
	{
		BottomLeft,
		Left,
		TopLeft,
		Top,
		TopRight,
		Right,
		BottomRight,
		Bottom,
		Center,
		/// <summary>
		/// Always last, so its value 9 equals the number of real anchors; the anchor indexer maps
		/// it to the center.
		/// </summary>
		COUNT
	}

	public enum FocusPointMode
	{
		Local,
		World
	}

	/// <summary>
	/// One instance is shared with every effector; externalOffset is zeroed each frame and added
	/// into velocity.
	/// </summary>
	public class ExposedData
	{
		public Vector3 externalOffset;
	}

	[Serializable]
	public class EffectorList : CustomPropertyList<BaseWunderCameraEffector>
	{
	}

	[Serializable]
	public class SubordinateList : CustomPropertyList<BaseWunderCameraSubordinate>
	{
	}

	#endregion

	#region Fields

	/// <summary>
	/// Cached values, so no new vectors are built in per-frame code.
	/// </summary>
	private static readonly Vector3	kVector3Zero = Vector3.zero;
	private static readonly Vector2	kVector2One = Vector2.one;

	[SerializeField]
	private WunderCameraSlave _slave;

	[SerializeField]
	private WunderCameraGuide _guide;

	[SerializeField]
	private WunderCameraEncloser _encloser;

	[SerializeField]
	private WunderCameraAnchors _anchors;

	[SerializeField]
	private FocusPointMode _focusPointMode;

	[SerializeField]
	private EffectorList _lateEffectors;

	[SerializeField]
	private SubordinateList _lateSubordinates;

	[SerializeField]
	private Vector2 _localFocusPoint = Vector2.zero;

	[SerializeField]
	private Vector2 _worldFocusPoint = Vector2.zero;

	[SerializeField]
	private float _zoom = 1f;

	/// <summary>
	/// Declared as a FloatRange but stored as a FloatRangeReference; both the getter and the setter
	/// rely on conversions between the two, and the current value is read through .value.
	/// </summary>
	[SerializeField]
	private FloatRangeReference _zoomRange = new FloatRange(0.01f, 100f);

	private RectTransform _guideTransform;
	private RectTransform _encloserTransform;
	private Transform _transform;

	private ExposedData _exposedData = new ExposedData();

	private Vector3 _prevPosition;
	private Vector3 _velocity;

	/// <summary>
	/// Frame number of the last guide and slave fit, starting at int.MinValue.
	/// </summary>
	private int _updateFrame;
	private int _lateUpdateFrame;

	private bool _isInited;

	private WunderCameraExtra.WunderCameraTrigger _trigger;
	private WunderCameraExtra.WunderCameraParallax _parallax;
	private WunderCameraExtra.WunderCameraFollower _follower;
	private WunderCameraExtra.WunderCameraFloater _floater;
	private WunderCameraExtra.WunderCameraShaker _shaker;

	#endregion

	#region Constructors

	/// <summary>
	/// Sets _updateFrame before any serialized field is deserialized or Awake runs.
	/// </summary>
	public WunderCamera()
	{
		_updateFrame = int.MinValue;
	}

	#endregion

	#region Properties

	public WunderCameraExtra.WunderCameraTrigger trigger
	{
		get { return _trigger; }
	}

	public WunderCameraExtra.WunderCameraParallax parallax
	{
		get { return _parallax; }
	}

	public WunderCameraExtra.WunderCameraFollower follower
	{
		get { return _follower; }
	}

	public WunderCameraExtra.WunderCameraFloater floater
	{
		get { return _floater; }
	}

	public WunderCameraExtra.WunderCameraShaker shaker
	{
		get { return _shaker; }
	}

	public WunderCameraSlave slave
	{
		get { return _slave; }
	}

	public WunderCameraAnchors anchors
	{
		get { return _anchors; }
	}

	public WunderCameraBounds bounds
	{
		// Returns a new object built from the encloser's bounds, so changing it does not affect
		// the camera; use boundsRef for the live object.
		get { return WunderCameraBounds.Create(_encloser.bounds); }
		set
		{
			// Values are copied into the existing bounds object, and the focus point is re-applied
			// afterward.
			_encloser.bounds.CopyFrom(value);
			UpdateFocusPoint();
		}
	}

	public WunderCameraBounds boundsRef
	{
		get { return _encloser.bounds; }
	}

	public float zoom
	{
		get { return _zoom; }
		set
		{
			_zoom = value;
			// UpdateZoom uses transforms set by Link, so it needs a linked guide and encloser.
			UpdateZoom();
		}
	}

	public float clampedZoom
	{
		// Example: with the default range 0.01 to 100, a zoom of 500 reads as 100.
		get { return _zoomRange.value.Clamp(_zoom); }
	}

	public FloatRange zoomRange
	{
		get { return _zoomRange; }
		set
		{
			_zoomRange = value;
			UpdateZoom();
		}
	}

	public Vector2 localFocusPoint
	{
		get { return _localFocusPoint; }
		set
		{
			_localFocusPoint = value;
			UpdateLocalFocusPoint();
		}
	}

	public Vector2 worldFocusPoint
	{
		get { return _worldFocusPoint; }
		set
		{
			_worldFocusPoint = value;
			UpdateWorldFocusPoint();
		}
	}

	public FocusPointMode focusPointMode
	{
		get { return _focusPointMode; }
		set
		{
			_focusPointMode = value;

			UpdateFocusPoint();
		}
	}

	public Vector3 velocity
	{
		get { return _velocity; }
	}

	#endregion

	#region Methods

	public void AddEffector(BaseWunderCameraEffector effector)
	{
		_lateEffectors.Add(effector);
		// Initialized at once; it is not captured into follower, floater or shaker, which are
		// filled only during Init.
		effector.Init(this, _exposedData);
	}

	public bool RemoveEffector(BaseWunderCameraEffector effector)
	{
		// Removal leaves any typed property that points to this effector unchanged.
		return _lateEffectors.RemoveFast(effector);
	}

	public bool ContainsEffector(BaseWunderCameraEffector effector)
	{
		return _lateEffectors.Contains(effector);
	}

	public void AddSubordinate(BaseWunderCameraSubordinate subordiante)
	{
		_lateSubordinates.Add(subordiante);
		subordiante.Init(this);
	}

	public bool RemoveSubordinate(BaseWunderCameraSubordinate subordiante)
	{
		return _lateSubordinates.RemoveFast(subordiante);
	}

	public bool ContainsSubordinate(BaseWunderCameraSubordinate subordiante)
	{
		return _lateSubordinates.Contains(subordiante);
	}

	private void Reset()
	{
		// Unity calls Reset in the editor when the component is added or reset, so children are
		// found without pressing play.
		Link();
	}

	private void Awake()
	{
		Init();
	}

	private void Update()
	{
		// Called with the default argument, so the guide and slave are fitted every frame.
		UpdateInternal();
		// Cleared before effectors run so each frame's offset holds only what they write this
		// frame.
		ResetExternalOffset();
		ApplyLateEffectors();
		// Runs after the effectors, so anchors and velocity reflect their changes before
		// subordinates read them.
		LateRefresh();
		ApplyLateSubordinates();
	}

	public void Init()
	{
		// Init may be called both by Awake and by other code, and only the first call has effect.
		if (_isInited)
		{
			return;
		}

		_isInited = true;

		// Comes first, because Link and StorePreviousPosition need _transform.
		CaptureComponents();
		CaptureEffectors();
		CaptureSubordinate();
		Link();
		// Seeds the previous position so the first velocity is not measured from the origin.
		StorePreviousPosition();
		InitLateEffectors();
		InitLateSubordinates();
	}

	public void SetLocalFocus(Transform focusTarget)
	{
		// Converting to Vector2 drops the local z of the target.
		Vector2 localFocusPoint = _transform.InverseTransformPoint(focusTarget.position);

		this.localFocusPoint = localFocusPoint;
	}

	public void SetWorldFocus(Transform focusTarget)
	{
		worldFocusPoint = focusTarget.position;
	}

	private void UpdateInternal(bool onlyIfRequired = false)
	{
		int frame = Time.frameCount;

		// When onlyIfRequired is false the fit always runs; when true it runs only if _updateFrame
		// is not behind the current frame.
		if (!onlyIfRequired || _updateFrame >= frame)
		{
			_guide.Fit();
			_slave.Fit();

			_updateFrame = frame;
		}
	}

	private void Link()
	{
		// The true argument includes inactive children.
		_slave = GetComponentInChildren<WunderCameraSlave>(true);
		_guide = GetComponentInChildren<WunderCameraGuide>(true);
		_encloser = GetComponentInChildren<WunderCameraEncloser>(true);
		_anchors = GetComponentInChildren<WunderCameraAnchors>(true);

		if (null != _encloser)
		{
			_encloserTransform = _encloser.GetComponent<RectTransform>();
		}

		if (null != _guide)
		{
			_guideTransform = _guide.GetComponent<RectTransform>();
		}

		// The three are cross-linked only when all are present, so a partial rig is left unlinked.
		if (null != _encloser && null != _slave && null != _guide && null != _guideTransform)
		{
			_slave.Link(this, _guideTransform);
			_guide.Link(this, _encloser);
			_encloser.Link(this, _slave, _guide);
		}

		if (null != _anchors)
		{
			_anchors.Link(this);
		}
	}

	private void StorePreviousPosition()
	{
		_prevPosition = _transform.position;
	}

	private void CaptureComponents()
	{
		_transform = transform;

		_trigger = GetComponentInChildren<WunderCameraExtra.WunderCameraTrigger>(true);
	}

	private void CaptureEffectors()
	{
		for (int i = 0, iend = _lateEffectors.Count; i < iend; ++i)
		{
			BaseWunderCameraEffector effector = _lateEffectors[i];

			// Each effector is checked against every type; if two match one type, the later one in
			// the list wins.
			TryCaptureEffector(effector, ref _follower);
			TryCaptureEffector(effector, ref _floater);
			TryCaptureEffector(effector, ref _shaker);
		}
	}

	private void CaptureSubordinate()
	{
		for (int i = 0, iend = _lateSubordinates.Count; i < iend; ++i)
		{
			BaseWunderCameraSubordinate subordinate = _lateSubordinates[i];

			TryCaptureSubordinate(subordinate, ref _parallax);
		}
	}

	private void TryCaptureEffector<T>(BaseWunderCameraEffector baseEffector, ref T effector)
		where T : BaseWunderCameraEffector
	{
		// An is check on null is false, so null list entries are skipped.
		if (baseEffector is T)
		{
			effector = (T)baseEffector;
		}
	}

	private void TryCaptureSubordinate<T>(BaseWunderCameraSubordinate baseSubordinate, ref T subordinate)
		where T : BaseWunderCameraSubordinate
	{
		if (baseSubordinate is T)
		{
			subordinate = (T)baseSubordinate;
		}
	}

	private void InitLateEffectors()
	{
		for (int i = 0, iend = _lateEffectors.Count; i < iend; ++i)
		{
			_lateEffectors[i].Init(this, _exposedData);
		}
	}

	private void InitLateSubordinates()
	{
		for (int i = 0, iend = _lateSubordinates.Count; i < iend; ++i)
		{
			_lateSubordinates[i].Init(this);
		}
	}

	private void ApplyLateEffectors()
	{
		for (int i = 0, iend = _lateEffectors.Count; i < iend; ++i)
		{
			// Unlike subordinates, entries are called without a null or enabled check.
			_lateEffectors[i].Apply();
		}
	}

	private void ApplyLateSubordinates()
	{
		for (int i = 0, iend = _lateSubordinates.Count; i < iend; ++i)
		{
			BaseWunderCameraSubordinate subordinate = _lateSubordinates[i];

			// Null and inactive subordinates are skipped.
			if (null != subordinate && subordinate.isActiveAndEnabled)
			{
				subordinate.Apply();
			}
		}
	}

	private void LateRefresh()
	{
		_anchors.Refresh();
		UpdateVelocity();
	}

	private void UpdateZoom()
	{
		// Example: zoom 2 gives s = 0.5, halving the guide and encloser so they cover a smaller
		// area; z scale is set to 0.
		float s = 1f / _zoomRange.value.Clamp(_zoom);
		Vector3 scale = new Vector3(s, s, 0f);

		_guideTransform.localScale = scale;
		_encloserTransform.localScale = scale;
	}

	private void UpdateFocusPoint()
	{
		switch (_focusPointMode)
		{
			case FocusPointMode.Local:
				UpdateLocalFocusPoint();
				break;
			case FocusPointMode.World:
				UpdateWorldFocusPoint();
				break;
		}
	}

	private void UpdateLocalFocusPoint()
	{
		UpdateLocalFocusPointInternal(_localFocusPoint);
	}

	private void UpdateWorldFocusPoint()
	{
		// The world point goes into the camera's local space before the shared local path.
		Vector2 localFocusPoint = _transform.InverseTransformPoint(worldFocusPoint);

		UpdateLocalFocusPointInternal(localFocusPoint);
	}

	private void UpdateLocalFocusPointInternal(Vector2 point)
	{
		if (null != _encloser)
		{
			Vector2 lossyScale = _transform.lossyScale;
		}
	}

	private void ResetExternalOffset()
	{
		_exposedData.externalOffset = kVector3Zero;
	}

	private void UpdateVelocity()
	{
		float deltaTime = Time.deltaTime;

		// A zero delta time, such as a frame with time stopped, keeps the last velocity and the
		// previous position.
		if (deltaTime > 0f)
		{
			Vector3 position = _transform.position;
			Vector3 delta = position - _prevPosition;

			// The offset effectors wrote this frame counts as movement.
			delta += _exposedData.externalOffset;

			// Example: 0.5 units of movement over 0.02 s gives a velocity of 25 units per second.
			_velocity = delta / deltaTime;
			_prevPosition = position;
		}
	}

	#endregion
}
