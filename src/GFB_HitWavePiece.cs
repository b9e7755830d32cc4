/*
 * Plays one animated segment of the hit wave. After an optional delay it steps through a sprite
 * list at a fixed frame time and starts its particles after the first frame. In parallel it
 * briefly arms the shared damager at its own position. Init sets up the child wave's local offset,
 * scale and rotation and hides the renderer, and Place and Play are then called on every run.
 */
using System.Collections;
using UnityEngine;
using DALRITRO.Utilities;

public class GFB_HitWavePiece : MonoBehaviour
{
    [SerializeField]
    private Transform _wave;

    [SerializeField]
    private ParticleSystem _particles;

    [SerializeField]
    private SpriteRenderer _renderer;

    [SerializeField]
    private RawSpriteContainer _sprites;

    private Transform _transform;

    private Coroutine _playCoroutine;

    private GFB_HitWaveDamager _damager;
    private Coroutine _damagerCoroutine;

    public void Init(GFB_HitWaveDamager damager, float scale, float offset, float angle)
    {
        _transform = transform;

        _damager = damager;

        _renderer.enabled = false;

        // These changes go to the child _wave, so Place, which moves this object's own transform,
        // leaves them intact.
        _wave.ReplaceLocalY(offset);
        _wave.RescaleLocalY(scale);
        _wave.RotateLocalZ(angle);
    }

    public void Place(Vector2 position)
    {
        _transform.ReplaceXY(position);
    }

    public void Place(Vector3 position)
    {
        _transform.position = position;
    }

    public void Play(float framerate, float delay = 0f)
    {
        // A call made while already playing is ignored rather than restarting the animation.
        if (_playCoroutine == null) _playCoroutine = StartCoroutine(PlayCoroutine(framerate, delay));
    }

    [BitStrap.Button]
    public void Stop()
    {
        if (_playCoroutine != null)
        {
            this.StopCoroutineSafe(ref _playCoroutine);
            // The renderer is hidden only if the animation was running. The damager coroutine
            // below is stopped either way.
            _renderer.enabled = false;
        }

        this.StopCoroutineSafe(ref _damagerCoroutine);
    }

    private IEnumerator PlayCoroutine(float framerate, float delay = 0f)
    {
        // One wait object is reused for every frame.
        var wait = new WaitForSeconds(framerate);

        var sprites = _sprites.sprites;
        var count = sprites.Length;

        // With an empty sprite list nothing is shown, the damager is never armed, and the
        // coroutine only clears itself.
        if (count > 0)
        {
            if (delay > 0f) yield return new WaitForSeconds(delay);

            this.StopCoroutineSafe(ref _damagerCoroutine);
            _damagerCoroutine = StartCoroutine(DamagerCoroutine());

            _renderer.sprite = sprites[0];
            _renderer.enabled = true;

            yield return wait;

            _particles.Play();

            // Example: 5 sprites at 0.0417 s each stay visible for about 0.21 s.
            for (var i = 1; i < count; i++)
            {
                _renderer.sprite = sprites[i];
                yield return wait;
            }
        }

        _renderer.enabled = false;

        // Clearing the handle lets the next Play start again.
        _playCoroutine = null;
    }

    private IEnumerator DamagerCoroutine()
    {
        var delay = _damager.delay;
        // The damager's delay counts from when this piece first becomes visible, not from the
        // start of the wave.
        if (delay > 0f) yield return new WaitForSeconds(delay);

        if (!_damager.isInactive)
        {
            _damager.state = GFB_HitWaveDamager.State.Active;
            _damager.Place(_transform.position);
        }

        yield return CoroutineUtility.fixedUpdate;

        // The damager stays Active until the fixedUpdate yield completes. It is only returned to
        // Awaiting if nothing made it inactive in the meantime.
        if (!_damager.isInactive) _damager.state = GFB_HitWaveDamager.State.Awaiting;
    }
}
