/*
 * Sustained scissors holder that is hidden until Use activates it. One second after Use it
 * deactivates itself unless MarkAsCuttingMint was called in the meantime.
 */
using DALRITRO.Utilities;
using UnityEngine;

public class SustainedScissorsModificatorHolder : BaseModificatorHolder
{
    private const float kUnuseAtIdleTime = 1f;

    [SerializeField]
    private Transform _chopPoint;
    [SerializeField]
    private Collider2D _collider;
    private GameObject _gameObject;
    bool _isCuttingMint;

    public override ModificatorHolder type => ModificatorHolder.SustainedScissors;

    private void Awake()
    {
        _gameObject = gameObject;    
        // Deactivating its own object in Awake keeps it hidden until the first Use.
        _gameObject.SetActive(false);
    }
    
    public void Use()
    {
        _gameObject.SetActive(true);
        // Once cutting is marked, the check leaves it active, and only Unuse hides it and clears
        // the mark.
        CoroutineUtility.Invoke(this, CheckUnuse, kUnuseAtIdleTime);
    }

    private void CheckUnuse()
    {
        if (!_isCuttingMint)
        {
            Unuse();
        }
    }

    public void Unuse()
    {
        _gameObject.SetActive(false);
        _isCuttingMint = false;
    }

    public void MarkAsCuttingMint()
    {
        _isCuttingMint = true;
    }
}
