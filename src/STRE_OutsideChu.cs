/*
 * Drives the character outside the maze: when the manager raises onLeaveInside its step particles
 * switch to the outside setting, and WalkAway plays the walk-away animation, mirrors the sprite
 * and moves it. It subscribes in Awake and skips unsubscribing if the manager is already gone.
 */
using DG.Tweening;
using UnityEngine;

public class STRE_OutsideChu : MonoBehaviour
{
    [SerializeField]
    Animator animator = default;
    [SerializeField]
    Transform _chuTransform = default;
    [SerializeField]
    StepParticleController _stepParticles = default;

    readonly static int kWalkAwayHash = Animator.StringToHash("WalkAway");
    readonly static int kStopHash = Animator.StringToHash("Stop");

	void Awake()
	{
        Subscribe();
	}

    private void OnDestroy()
    {
        UnSubscribe();
    }

    void Subscribe()
    {
        STRE_Manager.I.onLeaveInside += OnLeaveInsidePart;
    }

    void UnSubscribe()
    {
        if (!STRE_Manager.isDestroyed)
        {
            STRE_Manager.I.onLeaveInside -= OnLeaveInsidePart;
        }
    }

    void OnLeaveInsidePart()
    {
        SetOutsideStepParticlesLocation();
    }

    protected void Flip()
    {
        Vector3 scale = _chuTransform.localScale;
        // Negating the x scale mirrors the sprite, so a second call restores it.
        scale.x *= -1;

        _chuTransform.localScale = scale;
    }

    public void WalkAway()
    {
        animator.SetTrigger(kWalkAwayHash);
        Flip();

        // Moves 0.5 units toward negative x over 4 seconds, then jumps at once to x -100 and
        // triggers Stop.
        float destination = _chuTransform.position.x + -0.5f;
        _chuTransform.DOMoveX(destination, 4f).OnComplete(() => {
            _chuTransform.DOMoveX(-100, 0f);
            animator.SetTrigger(kStopHash);
        } );
    }

    void SetOutsideStepParticlesLocation()
    {
        _stepParticles.SetColor(StepLocation.STE);
    }
}
