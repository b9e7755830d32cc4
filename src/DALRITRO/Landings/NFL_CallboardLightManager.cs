/*
 * Keeps the callboard lights in step with quest selection. While a main quest is held or selected,
 * the lamp is lit and the neon sign is hidden; otherwise it is the reverse. Awake subscribes to
 * the static QuestManager events and then applies the current state. OnDestroy removes the
 * handlers so the static events stop calling a destroyed object.
 */
using UnityEngine;

namespace DALRITRO.Landings
{
  public class NFL_CallboardLightManager : MonoBehaviour
  {
    [SerializeField] GameObject _neonSign;
    [SerializeField] NFL_CallboardLamp _lamp;
    // ===== Messages ======================================================== //

    protected void Awake()
    {
      Subscribe();
      InitLight();
    }
    protected void OnDestroy()
    {
      Unsubscribe();
    }
    // ===== Methods ========================================================= //

    void InitLight()
    {
      // The starting state is read once here, and later changes arrive only through the events.
      // Both handlers ignore their quest argument, so passing null is harmless.
      if (QuestManager.I.hasMainQuest)
      {
        OnQuestSelected(null);
        return;
      }

      OnQuestDeselected(null);
    }
    void Subscribe()
    {
      QuestManager.onQuestSelected += OnQuestSelected;
      QuestManager.onQuestDeselected += OnQuestDeselected;
    }
    void Unsubscribe()
    {
      QuestManager.onQuestSelected -= OnQuestSelected;
      QuestManager.onQuestDeselected -= OnQuestDeselected;
    }
    void OnQuestSelected(Quest a)
    {
      EnableLamp();
      DisableNeonSign();
    }
    void OnQuestDeselected(Quest a)
    {
      DisableLamp();
      EnableNeonSign();
    }
    void EnableLamp()
    {
      _lamp.Enable();
    }
    void DisableLamp()
    {
      _lamp.Disable();
    }
    public void EnableNeonSign()
    {
      _neonSign.SetActive(true);
    }
    public void DisableNeonSign()
    {
      _neonSign.SetActive(false);
    }

  }
}
