/*
 * Registers the scene's artefacts by name, tracks which of them the player owns as items, and
 * raises static events when artefacts appear and are confirmed. Init must run once before any
 * lookup. When the last owned artefact is confirmed, it reports a win only if the install count
 * equals the number of registered artefacts.
 */
using System;
using System.Collections.Generic;
using DALRITRO.Items;
using DALRITRO.Utilities;
using UnityEngine;

public class SWE_ArtefactManager : MonoBehaviour
{
    [SerializeField] SWE_Artefact[] _artefacts;

    public delegate void AllArtsConfirmed(bool isWin);
    public static event AllArtsConfirmed allArtefactsConfirmed;
    public static event Action<ArtName> artefactAppeared, artefactConfirmed;

    readonly Dictionary<ArtName, SWE_Artefact> _arts = new Dictionary<ArtName, SWE_Artefact>(Comparers.ArtNameComparer);
    readonly HashSet<ArtName> _availableMusicArts = new HashSet<ArtName>();

    public int installedArtsCount { get; private set; }

    public bool playerHasMusicArts => _availableMusicArts.Count > 0;

    public void Init()
    {
        for (var i = 0; i < _artefacts.Length; i++)
        {
            var artefact = _artefacts[i];
            artefact.Init();
            // Dictionary.Add throws on a repeated key, so every artefact in _artefacts needs a
            // distinct artName.
            _arts.Add(artefact.artName, artefact);
        }
        CaptureAvailableMusicArts();
    }

    void CaptureAvailableMusicArts()
    {
        // Owned arts without a scene artefact are ignored.
        foreach (var artItem in ItemManager.I.GetAvailableArts())
        {
            var artName = artItem.artName;
            if (_arts.ContainsKey(artName))
            {
                _availableMusicArts.Add(artName);
            }
        }
    }

    public SWE_Artefact GetArtefact(ArtName artName)
    {
        // Gives null for an unregistered name, so StartArtefactAppearing needs a registered one.
        _arts.TryGetValue(artName, out var result);
        return result;
    }

    public void RaiseArtefactAppearedEvent(ArtName art)
    {
        DelegateUtility.InvokeSafe(artefactAppeared, art);
    }

    public void RaiseAllArtefactConfirmedEvent(bool isWin)
    {
        allArtefactsConfirmed?.Invoke(isWin);
    }

    public void OnArtefactInstallConfirm(ArtName art)
    {
        DelegateUtility.InvokeSafe(artefactConfirmed, art);
        installedArtsCount++;
        _availableMusicArts.Remove(art);

        // For example, with 5 registered and 3 owned, the third confirm empties the set and
        // reports isWin false, since 3 is not 5.
        if (!playerHasMusicArts)
        {
            int totalArtsCount = _arts.Count;
            bool isWin = installedArtsCount == totalArtsCount;
            RaiseAllArtefactConfirmedEvent(isWin);
        }
    }

    public void StartArtefactAppearing(ArtName art)
    {
        var artefact = GetArtefact(art);
        artefact.PlayAppearAnimation();
    }
}
