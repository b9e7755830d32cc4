/*
 * Shows its game object only in scenes whose type is in the inspector mask, and rechecks this on
 * every scene load.
 */
namespace MasterMenuInternal {
  using System;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class SceneTypeDependentItem : MonoBehaviour {
    private void Start() {
      // The handler stays subscribed while the object is inactive, so a later load can turn it
      // back on; OnDestroy removes it.
      SceneLoadManager.onSceneLoaded += OnSceneLoaded;
      // Applies the current scene at once rather than waiting for the next load.
      OnSceneLoaded(SceneHelper.GetUnitySceneName());
    }

    private void OnDestroy() {
      SceneLoadManager.onSceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(SceneName name) {
      var sceneType = SceneHelper.GetSceneType(name);
      var isTypeIncluded = (_sceneType & sceneType) == sceneType;
      gameObject.SetActive(isTypeIncluded);
    }

    [SerializeField, EnumFlag] private SceneType _sceneType = SceneType.Race;
  }
}
