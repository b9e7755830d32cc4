/*
 * Works out the water level from which yokes sit at their success angle and passes it to the
 * water. This runs once in Awake and again whenever the yellow yoke finishes turning.
 */
using UnityEngine;

public class RME_YokesManager : MonoBehaviour
{
    #region Non-public serialized fields
    [SerializeField] private RME_Water _water = null;

    [SerializeField] private RME_Yoke _yellow = null;
    [SerializeField] private RME_Yoke _green = null;
    [SerializeField] private RME_Yoke _red = null;
    #endregion

    #region Unity lifecycle
    private void Awake()
    {
        UpdateWaterLevel();
    }
    #endregion

    #region Non-public methods
    public void UpdateWaterLevel()
    {
        bool isCorrectYellow = _yellow.IsInSuccessAngle();
        bool isCorrectGreen = _green.IsInSuccessAngle();
        bool isCorrectRed = _red.IsInSuccessAngle();

        RME_Water.Level level = GetWaterLevel(isCorrectYellow, isCorrectGreen, isCorrectRed);
        _water.UpdateLevel(level);
    }

    public RME_Water.Level GetWaterLevel(bool yellowYokeSuccess, bool greenYokeSuccess, bool redYokeSuccess)
    {
        // Levels build up in the order red, green, yellow. Red alone gives Low, red and green give
        // Medium, and all three give High. Any result without red gives None, for example yellow
        // and green only.
        if (yellowYokeSuccess && greenYokeSuccess && redYokeSuccess)
        {
            return RME_Water.Level.High;
        }
        else if (greenYokeSuccess && redYokeSuccess)
        {
            return RME_Water.Level.Medium;
        }
        else if (redYokeSuccess)
        {
            return RME_Water.Level.Low;
        }

        return RME_Water.Level.None;
    }
    #endregion
}
