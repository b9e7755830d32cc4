/*
 * A pooled salt pile made of sectors that blow up one after another after its detonator is
 * pressed. Each exploding sector hides its dynamite, wire and pieces, plays particles and sound,
 * and launches a random number of collectables towards a collect point. Each collected piece calls
 * the perform callback and lowers a counter. When the counter reaches zero, the recycler trigger
 * is moved to the collect point and enabled so the pile gets recycled. Init must run after each
 * pop to set the position and both callbacks; push hides the pile and calls the recycle callback.
 */
using DG.Tweening;
using DALRITRO.Utilities;
using System.Collections;
using UnityEngine;

public class SaltPile : PoolRecyclable<SaltPile>
{
    /// <summary>
    /// At least one collectable explodes from any sector that has collectables.
    /// </summary>
    private const int kMinCollectablesExplodeCount = 1;

    [System.Serializable]
    public struct Sector
    {
        public string name;
        public SpriteRenderer dynamite;
        public LineRenderer wire;
        public SpriteRenderer[] pieces;
        public ParticleSystem[] particles;
        public SaltCollectablePiece[] collectables;
        public RandomPitchAudioClipPlayer explodeAudio;
    }

    [SerializeField]
    private Sector[] _sectors;
    [SerializeField]
    private SaltQuestPreset _preset;

    private Transform _collectPoint;
    private GameObject _gameObject;

    private WaitForSeconds _delay;

    private Tween _jumpTween;

    private System.Action _onRecycle;
    private System.Action _onPerform;

    /// <summary>
    /// Raised by each sector's explode count and lowered once per collected piece.
    /// </summary>
    private int _exploadedPiecesCount;

    public override void OnInstantiate()
    {
        base.OnInstantiate();

        _gameObject = gameObject;
        // One cached wait, reused between every pair of sectors.
        _delay = new WaitForSeconds(_preset.explodeDelay);

        InitCollectables();
    }

    public void Init(Vector2 spawnPos, System.Action onRecycle, System.Action onPerform)
    {
        transform.position = spawnPos;

        _onRecycle = onRecycle;
        _onPerform = onPerform;
    }

    private void OnCollect()
    {
        _onPerform.InvokeSafe();

        // The recycler is enabled only when every exploded piece so far has been collected.
        if (--_exploadedPiecesCount <= 0)
        {
            EnableRecyclerTrigger();
        }
    }

    public void EnableRecyclerTrigger()
    {
        // Moved to the collect point so recycling happens where the pieces end up.
        _recyclerSlave.transform.position = _collectPoint.position;
        _recyclerSlave.state = true;
    }

    public override void OnPop()
    {
        base.OnPop();

        _gameObject.SetActive(true);

        RestoreExplosibles();
    }

    public override void OnPush()
    {
        _gameObject.SetActive(false);

        _onRecycle.InvokeSafe();
    }

    public void Explode()
    {
        // Recycling stays off from the detonation until EnableRecyclerTrigger runs after the
        // pieces are collected.
        DisableRecyclerTrigger();

        StartCoroutine(ExplodeCoroutine());
    }

    private void InitCollectables()
    {
        var vehicle = BaseRaceManager.I.vehicle;

        var modificator = (SlamModificator)vehicle.modificatorController.GetModificator(ModificatorName.Slam);

        // Pieces fly to the slam modificator's collect point, or to the vehicle itself when none
        // is set.
        _collectPoint = null == modificator.saltCollectPoint ? vehicle.transform : modificator.saltCollectPoint;

        for (int i = 0; i < _sectors.Length; i++)
        {
            var sector = _sectors[i];
            for (int j = 0; j < sector.collectables.Length; j++)
            {
                // Collectables are wired once per instance, and each one reports back through
                // OnCollect.
                sector.collectables[j].Init(_preset, _collectPoint, OnCollect);
            }
        }
    }

    private void DisableRecyclerTrigger()
    {
        _recyclerSlave.state = false;
    }

    private void RestoreExplosibles()
    {
        for (int i = 0; i < _sectors.Length; i++)
        {
            var sector = _sectors[i];

            // Undoes what ExplodeCoroutine hid, so a reused pile looks intact again.
            sector.dynamite.enabled = true;

            for (int j = 0; j < sector.pieces.Length; j++)
            {
                var sprite = sector.pieces[j];

                UpdatePiecesSprites(sprite);

                sprite.enabled = true;
                sector.wire.enabled = true;
            }


            for (int j = 0; j < sector.collectables.Length; j++)
            {
                sector.collectables[j].RestoreDefaults();
            }
        }
    }

    private void UpdatePiecesSprites(SpriteRenderer spriteRenderer)
    {
        spriteRenderer.sprite = _preset.pilePieceSprite;
    }

    private IEnumerator ExplodeCoroutine()
    {
        // One sector per iteration, with the explode delay after each one, so sectors go off in
        // array order.
        for (int i = 0; i < _sectors.Length; i++)
        {
            var sector = _sectors[i];

            sector.dynamite.enabled = false;
            sector.explodeAudio.Play();

            for (int j = 0; j < sector.pieces.Length; j++)
            {
                sector.pieces[j].enabled = false;
                sector.wire.enabled = false;
                // Particles are indexed by piece, so each sector needs at least as many particle
                // systems as pieces.
                sector.particles[j].Play();
            }

            ExplodeCollectables(sector);

            yield return _delay;
        }
    }

    private void ExplodeCollectables(Sector sector)
    {
        int collectablesCount = sector.collectables.Length;

        if (collectablesCount > 0)
        {
            // The integer Random.Range excludes its maximum, so with 4 collectables explodeCount
            // is 1 to 4, and the first explodeCount entries in array order explode.
            int explodeCount = Random.Range(kMinCollectablesExplodeCount, collectablesCount + 1);

            _exploadedPiecesCount += explodeCount;

            for (int i = 0; i < explodeCount; i++)
            {
                var piece = sector.collectables[i];

                piece.Explode();
            }
        }
    }
}
