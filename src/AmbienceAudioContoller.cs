/*
 * Starts the serialized ambience AudioSource when the race audio runs; Init ignores the vehicle it
 * is passed, so nothing has to be set up before Run.
 */
using UnityEngine;

public class AmbienceAudioContoller : BaseRaceAudioController
{
    [SerializeField] protected AudioSource _ambience = null;

    #region Public Section. Overrides
    public override void Init(BaseVehicleController a) { }

    #endregion

    #region Public Section. Methods
    public override void Run()
    {
        _ambience.Play();
    }
    #endregion
}
