/*
 * Runs the title screen's opening. On Awake, the eclipse overlay is painted with the master
 * background colour and shown, and the beach scene and the crowman object are switched off. Run
 * then fades the eclipse, brings back only the beach scene, waits for the eclipse and then for a
 * controller, and hands over to the master menu. Controller notifications stay muted from the fade
 * until a controller is found.
 */
namespace MasterManagerInternal {
  using System.Collections;
  using UnityEngine;

  public class TitleScreenController : MonoBehaviour {
    private void Awake() {
      ShowEclipse();
      ModifyBeachScene();
    }

    private void ModifyBeachScene() {
      _beachScene.SetActive(false);
      _crowman.SetActive(false);
    }

    public void Run(MasterMenuResetMode resetMode, bool reassignControllers = true) {
      StartCoroutine(RunCoroutine(resetMode, reassignControllers));
    }

    private IEnumerator RunCoroutine(MasterMenuResetMode resetMode, bool reassignControllers = true) {
      var hardwareManager = HardwareManager.I;
      var inputManager = InputManager.I;
      _eclipse.Fade(_eclipsePreset);
      _beachScene.SetActive(true);
      hardwareManager.showPlayerControllerNotifications = false;
      // The loop leaves only once progress is above the threshold: with the default 0.25, a
      // progress of exactly 0.25 still waits another frame.
      while ((_eclipse.progress <= _eclipseMandatoryProgress)) {
        yield return null;
      }
      
      yield return inputManager.WaitForAnyController(reassignControllers);
      _eclipse.Boost(_eclipseBoostSpeed);
      hardwareManager.showPlayerControllerNotifications = true;
      MasterMenu.I.Show(resetMode, _menuFadeOutDuration);
    }

    private void ShowEclipse() {
      _eclipse.Init();
      _eclipse.Paint(_masterBackgroundColor).Show();
    }

    [SerializeField] private UIEclipse _eclipse;

    [SerializeField] private EclipsePreset _eclipsePreset;

    [SerializeField] private GameObject _beachScene;

    [SerializeField] private GameObject _crowman;

    [SerializeField] private float _eclipseMandatoryProgress = 0.25f;

    [SerializeField] private float _eclipseBoostSpeed = 2.5f;

    [SerializeField] private float _menuFadeOutDuration = 0.5f;

    [SerializeField] private ColorReference _masterBackgroundColor = (ColorReference) Color.black;
  }
}
