/*
 * The base for yoke backlights. It ties accessibility to the attached Collider2D and mirrors the
 * show state onto a set of tips. Init enables every tip once. Show and Hide switch the tips to
 * active or passive only when the base call reports a change. UpdateInput here consumes nothing;
 * subclasses override it to turn input into the protected left and right events.
 */
using UnityEngine;
using UnityEngine.Events;

public abstract class RME_YokeBacklight : BaseBacklight
{
    [SerializeField]
    private BaseTip[] _tips;
    [SerializeField]
    protected UnityEvent _yokeLeftEvent;
    [SerializeField]
    protected UnityEvent _yokeRightEvent;

    private Collider2D _collider;

    /// <summary>
    /// Accessibility is the collider's enabled flag, so disabling accessibility also disables the
    /// collider. It relies on Awake having fetched the collider.
    /// </summary>
    public override bool isAccessible
    {
        get { return _collider.enabled; }
        protected set { _collider.enabled = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        _collider = GetComponent<Collider2D>();
    }

    public override void Init()
    {
        base.Init();
        InitTips();
    }

    private void InitTips()
    {
        for (int i = 0; i < _tips.Length; i++)
        {
            _tips[i].Enable(true);
        }
    }

    public override bool Show()
    {
        // The tips change only when the base Show succeeds, so a repeated Show leaves them as they
        // are and returns false.
        if (base.Show())
        {
            SetTipsActive();
            return true;
        }

        return false;
    }

    public override bool Hide()
    {
        // Likewise, the tips go passive only when the base Hide reports success.
        if (base.Hide())
        {
            SetTipsPassive();
            return true;
        }

        return false;
    }

    private void SetTipsActive()
    {
        for (int i = 0; i < _tips.Length; i++)
        {
            _tips[i].SetActive();
        }
    }

    private  void SetTipsPassive()
    {
        for (int i = 0; i < _tips.Length; i++)
        {
            _tips[i].SetPassive();
        }
    }

    public override bool UpdateInput(InputPlayer inputPlayer)
    {
        return false;
    }
}
