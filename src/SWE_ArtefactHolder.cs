/*
 * Forwards a press to the manager singleton, passing this holder's assigned musician.
 */
using BitStrap;
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_ArtefactHolder : MonoBehaviour
{
    [SerializeField] SWE_Musician _musician;

    public void OnPress()
    {
        UnitySemiSingleton<SWE_Manager>.I.OnArtefactHolderPress(_musician);
    }
}
