/*
 * Moves one firefly through its motor at one of two speeds. It glows while it wanders inside the
 * jar. When it reaches its scene point it plays the melt animation and invokes the callback stored
 * by Init.
 */
using System;
using DG.Tweening;
using UnityEngine;
using DALRITRO.Utilities;

public class SWE_FireFly : MonoBehaviour
{
//  CONST & STATIC

  private static readonly int kMeltPlayHash = Animator.StringToHash("FireFlyMelt");

  /// <summary>
  /// The in-jar speed is a tenth of the scene speed. Because the motor times each move as distance
  /// divided by speed, a 1-unit hop in the jar takes 10 s.
  /// </summary>
  private const float kMoveSpeedInJar = 0.1f;
  private const float kMoveSpeed = 1f;

//  FIELDS

  [SerializeField] private Animator _animator;
  [SerializeField] private SWE_FireFlyMotor _motor;
  [SerializeField] private GameObject _glow;

  private Action _onTakePlace;

//  PUBLIC METHODS

  public void Init(Action onTakePlace)
  {
    _onTakePlace = onTakePlace;
  }

  public void MoveInJar(Vector3[] positions)
  {
    _glow.SetActive(true);
    _motor.Init(kMoveSpeedInJar, positions);
  }

  public void MoveToScenePointThroughJarExit(Vector3 exitPosition, Vector3 scenePosition)
  {
    _motor.MoveToScenePoint(kMoveSpeed, exitPosition, scenePosition);
  }

  public void MoveToScenePointInstantly(Vector3 scenePosition)
  {
    _motor.MoveToScenePointInstantly(kMoveSpeed, scenePosition);
  }

  /// <summary>
  /// The motor calls this when its final tween to the scene point completes, for both the jar-exit
  /// path and the instant path.
  /// </summary>
  public void OnMoveToScenePointComplete()
  {
    _animator.Play(kMeltPlayHash);
    _onTakePlace.InvokeSafe();
  }
}
