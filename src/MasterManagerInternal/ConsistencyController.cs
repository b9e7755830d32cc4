/*
 * Guards start-up against inconsistent save or options data: Check reports the state, and on
 * failure shows the notice, hides the master menu, waits for any controller input and quits.
 */
namespace MasterManagerInternal {
  using System.Collections;
  using DALRITRO.Utilities;
  using UnityEngine;

  public class ConsistencyController : MonoBehaviour {
    private bool isConsistent {
      get {
        return SaveManager.I.isConsistent && OptionsManager.I.isConsistent;
      }
    }

    private void Awake() {
      _canvasGroup.alpha = kMinAlpha;
    }

    public bool Check() {
      var result = isConsistent;
      // The quit runs as a coroutine, so Check returns false at once.
      if ((!result)) {
        StartCoroutine(RunCoroutine());
      }
      
      return result;
    }

    private IEnumerator RunCoroutine() {
      _canvasGroup.alpha = kMaxAlpha;
      MasterMenu.I.Hide(0, false);
      yield return InputManager.I.WaitForAnyController(false);
      ApplicationUtility.Quit();
    }

    private const float kMinAlpha = 0;

    private const float kMaxAlpha = 1;

    [SerializeField] private CanvasGroup _canvasGroup;
  }
}
