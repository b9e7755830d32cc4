/*
 * Runs one rotatable laser beam. Init caches the colors, the default rotation, the raycast mask
 * and a hit buffer. Enable resets the length and rotation, plays the turn-on animation and starts
 * the sound. While the laser is enabled and not stuck, Update rotates the beam from held
 * directional input and adjusts the pitch. FixedUpdate raycasts along the rotator's up axis and
 * remembers the first crystal that accepts the current color. HandleStuckInput locks the beam onto
 * that crystal: it aims at the crystal's stuck position, stretches the glow to reach it and
 * silences the sound. Disable clears the crystal and calls a virtual hook; Unstuck only clears the
 * stuck flag.
 */
using Challenges.KCE;
using DG.Tweening;
using DALRITRO.Utilities;
using UnityEngine;

public class KCE_Laser : MonoBehaviour
{
    // - FIELDS - - - - - - - - - - - - - -

    // Const

    private const float kPixelWidth = 0.02f;
    /// <summary>
    /// The pixel sprite is the glow height minus both offsets. For example, a glow of 5 gives a
    /// pixel of 4.8.
    /// </summary>
    private const float kGlowSpriteBotOffset = 0.1f;
    private const float kGlowSpriteTopOffset = 0.1f;

    /// <summary>
    /// Size of the non-allocating hit buffer, which caps the number of hits one raycast can report.
    /// </summary>
    private const int kMaxCrystalsCountForRaycast = 3;

    // Static

    private static readonly int kTurnOnTrigger = Animator.StringToHash("IsTurningOn");
    private static readonly int kTurnOffTrigger = Animator.StringToHash("IsTurningOff");

    private static readonly float kGlowTotalOffset = kGlowSpriteBotOffset + kGlowSpriteTopOffset;

    // Serilized

    [SerializeField] private float _laserSpeed = 20f;

    [SerializeField] private Animator _animator = null;
    [SerializeField] private KCE_LaserColorsPreset _colorsPreset = null;
    [SerializeField] private SpriteRenderer _glow = null;
    [SerializeField] private SpriteRenderer _pixel = null;
    [SerializeField] private Transform _rotator = null;
    [SerializeField] private KCE_LaserSound _sound = null;

    // Private

    // Colors

    private KCE_Color _currentColor = KCE_Color.Red;
    /// <summary>
    /// There is one entry per KCE_Color value, indexed by (int)color. InitColors fills slots 0 to 3
    /// from the preset.
    /// </summary>
    private Color[] _pixelColors = new Color[4];
    private Color[] _glowColors = new Color[4];

    // Rotations
    private Quaternion _defaultRotation;

    // State

    private bool _isEnabled = false;
    private bool _isStuck = false;

    // Lenght

    private float _defaultLength = 5f;

    // Stuckables

    private KCE_Crystal _hitCrystal = null;

    // Raycasts

    private LayerMask _raycastMask;
    private RaycastHit2D[] _hits;


    // - PROPERTIES - - - - - - - - - - - -

    public KCE_Color currentColor => _currentColor;
    public bool isEnabled => _isEnabled;
    /// <summary>
    /// Rotation, raycasting, stuck input and crystal clearing all run only while the laser is
    /// enabled and not stuck.
    /// </summary>
    private bool isUpdatable => !_isStuck && _isEnabled;


    // - METHODS - - - - - - - - - - - - - - - - -

    // Init
    public virtual void Init(LayerMask raycastMask)
    {
        InitColors();

        // The rotation is captured once here, and SetDefaultRotation applies it again on every
        // Enable.
        _defaultRotation = _rotator.localRotation;

        _raycastMask = raycastMask;
        _hits = new RaycastHit2D[kMaxCrystalsCountForRaycast];
    }

    // State
    // Enable
    public virtual void Enable()
    {
        _isEnabled = true;

        SetDefaultLength();
        SetDefaultRotation();

        ShowLaser(true);

        _sound.Enable();
    }

    // Disable
    public void Disable()
    {
        // The guard makes repeated Disable calls do nothing, so the turn-off trigger, the crystal
        // exit and the sound fade run once.
        if (_isEnabled)
        {
            _isEnabled = false;

            ShowLaser(false);

            ClearHitCrystal();

            _sound.Disable();

            DisableInternal();
        }
    }

    /// <summary>
    /// Subclass hook, called last and only when the laser was really enabled.
    /// </summary>
    protected virtual void DisableInternal()
    {


    }

    // Update
    private void Update()
    {
        UpdateLaserRotation();
        // The pixel height is updated every frame even while the laser is stuck or disabled, so it
        // follows the glow length set by Stuck.
        UpdatePixelHeight();
    }

    private void FixedUpdate()
    {
        if(!isUpdatable)
        {
            return;
        }

        Raycast();
    }

    // Raycast
    private void Raycast()
    {
        // The ray starts at the rotator, points along its up axis, reaches _defaultLength and only
        // hits layers in the mask. The returned count says how many slots of _hits are filled.
        var hitCount = Physics2D.RaycastNonAlloc(_rotator.position, _rotator.up, _hits, _defaultLength, _raycastMask);
        HandleLaserHits(hitCount, _hits);
    }

    // Update when wheel moved
    public void ClearHitCrystalOnWheelMove()
    {
        // A stuck laser keeps its crystal; only a free laser drops it, so the next raycast can
        // test it against the new color.
        if (isUpdatable)
        {
            ClearHitCrystal();
        }
    }

    // > Visual - - - - -

    // Laser glow sprite
    private void UpdatePixelHeight()
    {
        // Width is fixed, and the height follows the glow minus the combined 0.2 offset.
        _pixel.size = new Vector2(kPixelWidth, _glow.size.y - kGlowTotalOffset);
    }

    // Show pixels
    private void ShowLaser(bool isShowing)
    {
        var pixelTrigger = isShowing ? kTurnOnTrigger : kTurnOffTrigger;
        _animator.SetTrigger(pixelTrigger);
    }

    // Update laser rotation
    private void UpdateLaserRotation()
    {
        if(!isUpdatable)
        {
            return;
        }

        var laserSpeed = _laserSpeed;

        var player = InputManager.I.primaryPlayer;

        // When both directions are held, left and up take precedence over right and down.
        if (player.leftHeld || player.upHeld)
        {
            // Rotate takes degrees, so at the default 20 per second a 0.016 second frame turns the
            // beam 0.32 degrees counter-clockwise.
            _rotator.Rotate(laserSpeed * Time.deltaTime * Vector3.forward);

            _sound.IncreasePitch();
        }
        else if (player.rightHeld || player.downHeld)
        {
            _sound.IncreasePitch();

            _rotator.Rotate((-laserSpeed) * Time.deltaTime * Vector3.forward);
        }
        else
        {
            _sound.DecreasePitch();
        }
    }

    // Handle input for stuck
    public void HandleStuckInput()
    {
        if (!isUpdatable)
        {
            return;
        }

        // The laser only locks on if the last FixedUpdate found a crystal that accepts the current
        // color.
        if (_hitCrystal != null)
        {
            Stuck(_hitCrystal);
        }
    }

    // > Stuckable - - - - -

    // Raycast
    private void HandleLaserHits(int hitCount, RaycastHit2D[] hits)
    {
        // Raycast hits the pixels sprite also, so hitCount is greater by 1 anyway
        if (hitCount <= 1)
        {
            ExitCrystal();
            return;
        }

        // Index 0 is skipped as the pixel-sprite hit. The loop is bounded by both the hit count
        // and the buffer length.
        for (var i = 1; i < hitCount && i < hits.Length; i++)
        {
            var collider = hits[i].collider;

            if (null != collider)
            {
                var crystal = collider.GetComponent<KCE_Crystal>();

                if (crystal != null && crystal.CanStuck(_currentColor))
                {
                    // EnterCrystal ignores new crystals while one is held, so the first accepting
                    // crystal in hit order wins.
                    EnterCrystal(crystal);
                }
            }
        }
    }

    // Enter/Exit
    private void EnterCrystal(KCE_Crystal crystal)
    {
        if (_hitCrystal == null && crystal.CanStuck(_currentColor))
        {
            _hitCrystal = crystal;
            _hitCrystal.LaserEnter(_currentColor);
        }
    }

    private void ExitCrystal()
    {
        ClearHitCrystal();
    }


    // Stuck
    public void Stuck(IStuckable stuckable)
    {
        // Both the laser and the target must be free, so a stuck state is never entered twice.
        if (_isStuck || stuckable.isStuck)
        {
            return;
        }

        _isStuck = true;

        var fromLaserToSnakePos = (stuckable.stuckPos - _rotator.position);
        // For example, a target 3 units away gives a glow of 3.2, and the pixel (glow minus 0.2)
        // then spans exactly 3 units.
        var lenght = fromLaserToSnakePos.magnitude + kGlowTotalOffset;

        // Forward stays on Z and up points at the target, so the rotator's up axis, which the
        // raycast also uses, aims at the stuck position.
        var laserRotation = Quaternion.LookRotation(Vector3.forward, fromLaserToSnakePos.normalized);

        _rotator.rotation = laserRotation;

        SetGlowHeight(lenght);

        stuckable.Stuck();

        // The sound stops at once here, without the one-second pitch fade that Disable uses.
        _sound.DisableInstantly();
    }


    // Clear hit crystal
    private void ClearHitCrystal()
    {
        if (_hitCrystal != null)
        {
            _hitCrystal.LaserExit();
            _hitCrystal = null;
        }
    }

    // Unstuck
    public void Unstuck()
    {
        // Length and rotation are left as they are; Enable is what restores both.
        _isStuck = false;
    }


    // > Glow - - - - -

    // Set length
    private void SetGlowHeight(float length)
    {
        _glow.size = new Vector2(kPixelWidth, length);
    }

    public void SetDefaultLength()
    {
        SetGlowHeight(_defaultLength);
    }


    // > Rotation - - - - -

    // Default
    private void SetDefaultRotation()
    {
        _rotator.rotation = _defaultRotation;
    }

    // Specific
    public void SetSpecificRotation(Quaternion rotation)
    {
        _rotator.rotation = rotation;
    }


    // > Colors - - - - -

    // Init
    private void InitColors()
    {
        for (var i = 0; i < _pixelColors.Length; i++)
        {
            // Array slot i holds the preset values of the color whose value is i.
            var type = (KCE_Color)i;
            var values = _colorsPreset[type];

            _pixelColors[i] = values.pixelColor;
            _glowColors[i] = values.glowColor;
        }
    }

    // Update
    public void UpdateColor(KCE_Color color)
    {
        _currentColor = color;

        // The color index must be below the array length of 4.
        _pixel.color = _pixelColors[(int)color];
        _glow.color = _glowColors[(int)color];
    }
}
