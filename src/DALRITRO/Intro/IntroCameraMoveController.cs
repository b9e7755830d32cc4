/*
 * Moves the serialized transform to the target's current position in one DOTween sequence, with
 * the ease set on the whole sequence and onPosition inserted at positionTime seconds.
 */
using UnityEngine;

using DG.Tweening;

namespace DALRITRO.Intro
{
    public class IntroCameraMoveController : MonoBehaviour
    {
        [SerializeField] private Transform _transform;

        public void Move(float duration, Ease ease, Transform target, TweenCallback onPosition, float positionTime)
        {
            DOTween.Sequence().
                Append(_transform.DOMove(target.position, duration)).
                SetEase(ease).InsertCallback(positionTime, onPosition);
        }
    }
}
