/*
 * Concrete vehicle loader that uses the base loading sequence unchanged.
 */
using DG.Tweening;
using SC.Math;
using DALRITRO.Utilities;
using WunderCameraExtra;
using UnityEngine;

public class UsualVehicleLoader : BaseVehicleLoader 
{

}
