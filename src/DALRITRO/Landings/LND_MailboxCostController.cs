/*
 * Shows a cost as text on its own GameObject, hides it by deactivating that object, and hands
 * punches to the assigned Puncher so the cost display can react.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALRITRO.Landings
{
    public class LND_MailboxCostController : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] private Puncher _puncher;

        public void Show(int cost)
        {
            _text.text = cost.ToString();
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        public void Punch()
        {
            _puncher.Punch();
        }
    }
}
