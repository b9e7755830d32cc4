/*
 * A semi-singleton that holds a parent Transform and two path generators for other code to read.
 * It initializes the generators during its own initialization.
 */
using UnityEngine;
using DG.Tweening;

using DALRITRO.Utilities;

namespace Weather
{
    public class TornadoManager : UnitySemiSingleton<TornadoManager>
    {
        #region FIELDS

        [SerializeField] private Transform _parent;

        [Space]
        [SerializeField] private BasePathGenerator _pathGenerator;

        [SerializeField, Optional] 
        private BasePathGenerator _topLimitPathGenerator;
        #endregion

        #region PROPERTIES

        public Transform parent => _parent;

        public BasePathGenerator pathGenerator => _pathGenerator;
        
        public BasePathGenerator topLimitPathGenerator => _topLimitPathGenerator;

        #endregion

        #region METHODS

        protected override void InitInternal()
        {
            base.InitInternal();

            // Each generator is initialized only if it is assigned. The top-limit generator is
            // optional, so topLimitPathGenerator may be null.
            if(_pathGenerator)
            {
                _pathGenerator.Init();
            }

            if (_topLimitPathGenerator)
            {
                _topLimitPathGenerator.Init();
            }
        }

        #endregion
    }
}
