/*
 * Spawns a water lily whose flower, leaf width, leaf offset and leaf color come from the preset,
 * then starts an endless DOTween yoyo on the root. Pushing stops the tween and returns the root to
 * local zero, so the next spawn starts from rest.
 */
using UnityEngine;
using DG.Tweening;
using DALRITRO.Utilities;

public class WaterLily : EnvironmentItem
{

    private static readonly Vector3 kDefaultPosition = Vector3.zero;


    [SerializeField]   private    Transform _root;
    [SerializeField]   private    SpriteRenderer _flower;
    [SerializeField]   private    SpriteRenderer _leaf;
    [SerializeField]   private    WaterLilyPreset _preset;


    private Transform       _leafTransform;
    private Tween           _movementTween;
    private float           _leafSpriteWidth;


    public override void OnInstantiate() {
        base.OnInstantiate();
        _leafTransform = _leaf.transform;
        _leafSpriteWidth = SpriteUtility.SpriteWidth(_leaf.sprite);
    }


    public override void OnSpawn(Vector3 point, BasePathGenerator pathGenerator) {
        base.OnSpawn(point, pathGenerator);
        Randomize();
    }

    public override void OnPush() {
        base.OnPush();
        _movementTween.KillSafe();
        _root.localPosition = kDefaultPosition;
    }


    private void Randomize() {
        bool isFlower = _preset.hasFlower;

        if (isFlower) {
            _flower.sprite = _preset.flowerSprite;
        }
        _flower.enabled = isFlower;


        float leafWidth = _preset.leafWidth;
        // The offset scales with both leaf width and the cached sprite width: width 1.2, factor
        // 0.5 and sprite width 2 give 1.2.
        float leafOffset = leafWidth * _preset.leafOffsetFactor * _leafSpriteWidth;


        _leafTransform.RescaleLocalX(leafWidth);
        _leafTransform.ReplaceLocalX(leafOffset);

        _leaf.color = _preset.leafColor;


        var movement = _preset.movement;
        float amp = movement.amp;
        float speed = movement.speed;
        // Duration of one leg: amp 0.2 at speed 0.1 gives 2 seconds, and Abs keeps it positive for
        // negative inputs.
        float time = Mathf.Abs(amp / speed);

        switch (movement.type) {
            case WaterLilyPreset.MovementType.Horizontal: {
                // A random sign picks the side; the root starts at -amp and tweens to +amp.
                float oneOrMinusOne = RandomUtility.minusOneOrOne;
                amp *= oneOrMinusOne;
                _root.ReplaceLocalX(-amp);
                _movementTween = _root.DOLocalMoveX(amp, time);
            } break;

            case WaterLilyPreset.MovementType.Vertical:
            default: {
                // Moves from the current y, which OnPush resets to zero, down to -amp.
                _movementTween = _root.DOLocalMoveY(-amp, time);
            } break;
        }

        _movementTween.SetLoops(-1, LoopType.Yoyo).SetEase(movement.ease);
    }

}
