/*
 * Empty marker that FoxRacePet looks up in RaceInventory to parent its UI.
 */
using UnityEngine;

namespace Race
{
    public class FoxRacePetPlaceholder : MonoBehaviour
    {
    }
}
