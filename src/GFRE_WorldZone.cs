/*
 * Input zone for the world view. Each update checks, in order, the master menu, then the pointer,
 * then clue dismissal, and the first check that reports true ends handling for that frame.
 */
using DALRITRO;
public class GFRE_WorldZone : InputZone
{

    #region Fields

    [UnityEngine.SerializeField]
    private ClueSpeechBubble _deermanClue;

    [UnityEngine.SerializeField]
    private GFRE_PointerController _pointer;

    #endregion

    #region Properties

    public override ZoneName zoneName
    {
        get { return ZoneName.World; }
    }

    /// <summary>
    /// After the base initialisation, the current backlight is locked.
    /// </summary>
    public override void Init(InputZoneManager owner)
    {
        base.Init(owner);

        currentBacklight.Lock();
    }

    public override void UpdateInput() 
    {
        if (CheckMasterMenuForAllInputPlayers()) return;
        if (CheckPointerInput()) return;

        CheckClueInput();
    }

    #endregion

    #region Logic

    private void CheckClueInput()
    {
        if (inputPlayer.GetButtonDown(32))
        {
            Input_LeftClue();
        }
    }

    /// <summary>
    /// Returns whether the pointer is enabled, not whether it was pressed, so clue input never runs
    /// while the pointer is enabled. An active pointer responds to use, while an inactive one is
    /// pressed with button 32.
    /// </summary>
    private bool CheckPointerInput()
    {
        bool isEnabled = _pointer.isEnabled;

        if (isEnabled)
        {
            if (_pointer.isActive)
            {
                if (inputPlayer.use)
                {
                    Input_Pointer();
                    return isEnabled;
                }
            }
            else
            {
                if (inputPlayer.GetButtonDown(32))
                {
                    Input_Pointer();
                }
            }
        }

        return isEnabled;
    }

    #endregion

    #region Input

    private void Input_Pointer()
    {
        _pointer.OnPointerPress();
    }

    /// <summary>
    /// Does nothing when no clue bubble is assigned.
    /// </summary>
    private void Input_LeftClue()
    {
        if(null != _deermanClue)
        {
            _deermanClue.Hide(false);
        }
    }

    #endregion
}
