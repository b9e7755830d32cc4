/*
 * Animates one spike that rises from below a point and sinks back. Init fixes a random scale and
 * hides the object. Spawn picks a random tilt and depth, places the spike at the lower position
 * and tweens it up to the point. Disappear tweens it back down and hides it when the move
 * completes. A single tween field holds the current move, so calling either method mid-animation
 * replaces the running move.
 */
namespace DDB {
    using DG.Tweening;
    using DALRITRO.Utilities;
    using UnityEngine;
    using Random = UnityEngine.Random;

    public class DDB_DistantSpike : MonoBehaviour {

        private static readonly Vector3 kVector3Forward = Vector3.forward;

        //-----------------------------------------------------------------------------
        // Inspector
        //-----------------------------------------------------------------------------
        [SerializeField]
        SpriteRenderer _spike;

        GameObject _gameObject;
        Transform _transform;
        Transform _spikeTransform;

        DDB_DistantSpikesLayer.Data _data;

        Vector2 _topPosition;
        Vector2 _bottomPosition;

        Tween _tween;

        //-----------------------------------------------------------------------------
        // Public
        //-----------------------------------------------------------------------------
        public void Init( DDB_DistantSpikesLayer.Data data ) {
            _gameObject = gameObject;
            _transform = transform;

            _data = data;

            _spikeTransform = _spike.transform;

            var scale = data.scaleRange.Random();
            _spikeTransform.localScale = new Vector3( scale, scale, 1f );

            // Hidden until the appear tween actually starts, so a spike still waiting on its delay
            // is not seen at the lower position.
            _gameObject.SetActive( false );
        }

        public void Spawn( Vector2 point, Color color ) {
            _topPosition = point;

            var topAngle = _data.angleRange.Random();
            var depth = _data.depthRange.Random();

            // Depth offsets only y: with point (3, 0) and depth -2, the spike starts at (3, -2)
            // and travels 2 units.
            _bottomPosition = point + new Vector2( 0f, depth );
            _transform.localPosition = _bottomPosition;

            _spike.color = color;
            _spikeTransform.localRotation = Quaternion.AngleAxis( topAngle, kVector3Forward );

            Appear();
        }

        private void Appear() {
            var ease = _data.appearEase;
            var delay = _data.appearDelayRange.Random();
            var duration = _data.appearDurationRange.Random();

            // Stops any running move first, so two tweens never fight over the position.
            TweenUtility.KillSafe( _tween, false );

            _tween = _transform.DOLocalMove( _topPosition, duration )
                .SetDelay( delay )
                .SetEase( ease )
                .OnStart( () => {
                    _gameObject.SetActive( true );
                } );
        }

        public void Disappear() {
            var ease = _data.disappearEase;
            var delay = _data.disappearDelayRange.Random();
            var duration = _data.disappearDurationRange.Random();

            TweenUtility.KillSafe( _tween, false );

            _tween = _transform.DOLocalMove( _bottomPosition, duration )
                .SetDelay( delay )
                .SetEase( ease )
                .OnComplete( () => {
                    // Deactivated only after it has fully sunk; the next Spawn activates it again
                    // when its appear tween starts.
                    _gameObject.SetActive( false );
                } );
        }
    }
}
