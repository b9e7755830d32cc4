/*
 * A pooled collectable flower of one colour. Spawn shows it and resets its local transform;
 * touching an object tagged VehicleBody hides it, plays its burst particles and sound, and passes
 * its colour to the callback given to Init. Pool pushes and pops only toggle the whole GameObject.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Quests.FlowersInternal
{
  public class Flower : Poolable<Flower>
  {
    [SerializeField]
    private GameObject _body = null;

    [SerializeField]
    private ParticleSystem _explosionParticles = null;

    [SerializeField]
    private FlowersQuest.Color _color;

    [SerializeField]
    private Collider2D _collider = null;

    [SerializeField]
    private AudioSource _collectAudio = null;

    private GameObject _gameObject = null;

    private Transform _transform = null;

    private Action<FlowersQuest.Color> _onCollect = null;

    private void OnTriggerEnter2D(Collider2D other)
    {
      if (other.CompareTag("VehicleBody"))
      {
        // Hiding the body and disabling the collider at once keeps a second contact from
        // collecting the flower again until the next Spawn.
        SetState(false);
        _explosionParticles.Play();
        _onCollect.InvokeSafe(_color);
        _collectAudio.Play();
      }
    }

    public FlowersQuest.Color color { get { return _color; } }

    public override void OnPush()
    {
      _gameObject.SetActive(false);
    }

    public override void OnPop()
    {
      _gameObject.SetActive(true);
    }

    public override void OnInstantiate()
    {
      base.OnInstantiate();
      _gameObject = gameObject;
      _transform = transform;
    }

    public void Init(Action<FlowersQuest.Color> onCollect)
    {
      _onCollect = onCollect;
    }

    public void Spawn()
    {
      SetState(true);
      _transform.ResetLocal();
    }

    private void SetState(bool isShown)
    {
      _body.SetActive(isShown);
      _collider.enabled = isShown;
    }
  }
}
