/*
 * Coordinates two groups of fireflies. The jar group wanders inside the jar and later flies out
 * through the exit to scene points. Three seconds after that, the scene group's root is shown and
 * those fireflies slide to their own points. Every firefly calls back into OnFireFlyTakePlace once
 * it arrives and melts. When the arrivals equal the size of both groups combined, the jar artefact
 * install is confirmed on SWE_Manager.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

public class SWE_FireFlyManager : MonoBehaviour
{
//  FIELDS

  [SerializeField] private PositionHelper _jarPositionsHelper;
  [SerializeField] private SWE_FireFlyPosHelper _scenePositionsHelper;

  [SerializeField] private SWE_FireFly[] _jarFireFlies;
  [SerializeField] private SWE_FireFly[] _sceneFireFlies;

  [SerializeField] private Transform _jarExitPos;
  [SerializeField] private Transform _sceneFireFliesRoot;

  private int _fireFliesCount;
  private int _meltFireFLies;

//  UNITY

  private void Start()
  {
    // The arrival target is fixed once in Start from both serialized arrays. For example, 7 jar
    // plus 5 scene fireflies gives 12.
    _fireFliesCount = _jarFireFlies.Length + _sceneFireFlies.Length;
    InitFireFlies();
  }

//  PUBLIC METHODS

  public void MoveInJar()
  {
    for (int i = 0; i < _jarFireFlies.Length; i++)
    {
      _jarFireFlies[i].MoveInJar(_jarPositionsHelper.all);
    }
  }

  public void MoveToScenePoint()
  {
    StartCoroutine(MoveCoroutine());
  }

//  INIT

  private void InitFireFlies()
  {
    for (int i = 0; i < _sceneFireFlies.Length; i++)
    {
      _sceneFireFlies[i].Init(OnFireFlyTakePlace);
    }

    for (int i = 0; i < _jarFireFlies.Length; i++)
    {
      _jarFireFlies[i].Init(OnFireFlyTakePlace);
    }
  }

//  COROUTINES

  private IEnumerator MoveCoroutine()
  {
    Vector3 exitPosition = _jarExitPos.position;

    for (int i = 0; i < _jarFireFlies.Length; i++)
    {
      // Jar fireflies take world positions from the helper's reserved pool, so their targets never
      // coincide with each other.
      Vector3 scenePos = _scenePositionsHelper.GetPosForJarFireFly();
      _jarFireFlies[i].MoveToScenePointThroughJarExit(exitPosition, scenePos);
    }

    // The fixed wait staggers the scene group behind the jar group's flight. Nothing checks
    // whether the jar fireflies have actually arrived.
    yield return new WaitForSeconds(3f);

    // The scene fireflies stay hidden under this root until now, so they appear only after the
    // delay.
    _sceneFireFliesRoot.gameObject.SetActive(true);

    for (int i = 0; i < _sceneFireFlies.Length; i++)
    {
      Vector3 scenePos = _scenePositionsHelper.GetPosForSceneFireFly();
      _sceneFireFlies[i].MoveToScenePointInstantly(scenePos);
    }
  }

//  EVENT HANDLERS

  private void OnFireFlyTakePlace()
  {
    _meltFireFLies++;

    // Equality means confirmation fires once, on the last expected arrival. With 12 fireflies it
    // fires on the twelfth call only.
    if (_meltFireFLies == _fireFliesCount)
    {
      SWE_Manager.I.artefacts.OnArtefactInstallConfirm(ArtName.Jar);
    }
  }
}
