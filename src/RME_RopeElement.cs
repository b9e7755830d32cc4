/*
 * One link of the rope: a physics body with a joint to another body, plus two sliced sprites drawn
 * as a bar from this element to whatever the joint connects to. Awake caches the connected body's
 * transform and the primary sprite's width and transform. UpdateSprite, driven each frame by the
 * rope, redraws only while the element is enabled and its transform reports a change, then clears
 * that flag. ConnectToRigidBody rewires the joint, zeroes this body's motion and re-caches the
 * connected transform so the sprite follows the new partner.
 */
using UnityEngine;

public class RME_RopeElement : MonoBehaviour {
    #region Constants
    /// <summary>
    /// Added to the sprite height so that neighbouring segment sprites overlap slightly. For
    /// example, a gap of 0.2 gives a sprite 0.21 tall.
    /// </summary>
    private const float kSpriteOverlapHeight = 0.01f;
    #endregion

    #region Non-public fields
    [SerializeField] private Rigidbody2D _rigidbody = null;
    [SerializeField] private BoxCollider2D _collider = null;

    [SerializeField] private Joint2D _joint = null;

    [SerializeField] private SpriteRenderer _primaryRenderer = null;
    [SerializeField] private SpriteRenderer _secondaryRenderer = null;

    [SerializeField] protected Transform _elementTransform = null;

    [SerializeField] protected Transform _connectedTransform = null;
    [SerializeField] protected Transform _rendererTransform = null;

    [SerializeField] private float _spriteWidth = 0.02f;

    private bool _isEnabled = true;
    #endregion

    #region Public properties
    public Rigidbody2D rigidBody {
        get { return _rigidbody; }
    }

    public BoxCollider2D boxCollider {
        get { return _collider; }
    }

    public Transform connectedTransform {
        get { return _connectedTransform; }
    }

    public Joint2D joint {
        get { return _joint; }
    }
    #endregion

    #region Unity lifecycle
    private void Awake() {
        RefreshConnectedTransform();
        Capture();
    }
    #endregion

    #region Public methods
    public void UpdateSprite() {
        if (!_isEnabled) { return; }

        if (IsChanged()) {
            UpdateSpriteTransform();
            UpdateSpriteHeight();

            ClearTransformChangedStatus();
        }
    }
    #endregion

    #region Virtual methods
    protected virtual bool IsChanged() {
        return _elementTransform.hasChanged;
    }

    protected virtual void ClearTransformChangedStatus() {
        _elementTransform.hasChanged = false;
    }

    protected virtual void UpdateSpriteTransform() {
        Vector3 direction = _connectedTransform.localPosition - _elementTransform.localPosition;
        // With forward as Z, LookRotation turns the sprite's up axis toward the connected body
        // within the 2D plane. The direction comes from local positions.
        Quaternion rotation = Quaternion.LookRotation(Vector3.forward, direction);

        _rendererTransform.SetPositionAndRotation(_elementTransform.position, rotation);
    }

    protected virtual void UpdateSpriteHeight() {
        float height = Vector2.Distance(_elementTransform.position, _connectedTransform.position);
        Vector2 size = new Vector2(_spriteWidth, height + kSpriteOverlapHeight);

        _primaryRenderer.size = size;
        _secondaryRenderer.size = size;
    }
    #endregion

    #region Public methods
    public void Enable(bool isEnabled) {
        rigidBody.simulated = isEnabled;
        _isEnabled = isEnabled;
    }

    public void ConnectToRigidBody(Rigidbody2D rb) {
        _joint.connectedBody = rb;

        // Clearing both velocities keeps the element from carrying its old motion into the new
        // joint.
        _rigidbody.angularVelocity = 0;
        _rigidbody.velocity = Vector2.zero;

        RefreshConnectedTransform();
    }
    #endregion

    #region Non-public methods
    private void RefreshConnectedTransform() {
        _connectedTransform = _joint.connectedBody.transform;
    }

    private void Capture() {
        _spriteWidth = _primaryRenderer.size.x;
        _rendererTransform = _primaryRenderer.transform;
    }
    #endregion
}
