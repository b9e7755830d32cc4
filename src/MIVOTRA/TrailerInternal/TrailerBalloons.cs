namespace MIVOTRA.TrailerInternal {
    using UnityEngine;

    /// <summary>
    /// Balloons that the trailer shows while it hovers: the state shows or hides their view.
    /// </summary>
    public class TrailerBalloons : MonoBehaviour {

        [SerializeField]
        GameObject _view;

        public bool state {
            get { return _view.activeSelf; }
            set { _view.SetActive( value ); }
        }

    }

}
