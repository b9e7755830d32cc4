/*
 * Displays a vehicle's lives as a row of icons and keeps them in step with its damage and repair
 * events. Init subscribes, then builds one icon per max life and leaves the first damage-count
 * icons empty. _currentLifeIndex is the next icon to empty and equals the number of empty icons.
 * Clear unsubscribes.
 */
using UnityEngine;

public class InventoryLives : MonoBehaviour
{
    [SerializeField]
    private InventoryLife _lifePrefab = default;

    private bool _isActive = false;
    private int _currentLifeIndex = 0;
    private int _livesCount = default;
    private BaseVehicleController _vehicle = default;
    private InventoryLife[] _lives = default;

    public bool isActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            _isActive = value;
        }
    }

    public void Init(BaseVehicleController vehicle)
    {
        _isActive = true;
        _vehicle = vehicle;
        Subscribe();
        InitLives();
        gameObject.SetActive(true);
    }

    public void Clear()
    {
        Unsubscribe();
    }

    private void InitLives()
    {
        // For example, maxLives 3 and damage 1 give an empty icon 0, full icons 1 and 2, and an
        // index of 1.
        _currentLifeIndex = _vehicle.damage;
        _livesCount = _vehicle.maxLives;
        _lives = new InventoryLife[_livesCount];

        var transform = base.transform;
        for (int i = 0; i < _livesCount; i++)
        {
            var life = Instantiate(_lifePrefab, transform);
            bool isFull = i >= _currentLifeIndex;
            life.Fill(isFull);
            _lives[i] = life;
        }
    }

    private void OnVehicleDamage(IVehicleDamager _)
    {
        // Damage past the last icon is ignored, and nothing changes while isActive is false.
        if (_isActive && _currentLifeIndex >= 0 && _currentLifeIndex < _livesCount)
        {
            _lives[_currentLifeIndex].Fill(false);
            _currentLifeIndex++;
        }
    }

    private void OnVehicleRepair()
    {
        if (_isActive && _currentLifeIndex > 0)
        {
            // Repair decrements before filling, so it refills the most recently emptied icon.
            _currentLifeIndex--;
            _lives[_currentLifeIndex].Fill(true);
        }
    }

    private void Subscribe()
    {
        _vehicle.onUsualDamage += OnVehicleDamage;
        _vehicle.onRepair += OnVehicleRepair;
    }

    private void Unsubscribe()
    {
        _vehicle.onUsualDamage -= OnVehicleDamage;
        _vehicle.onRepair -= OnVehicleRepair;
    }
}
