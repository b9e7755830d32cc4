/*
 * Sets up the giant mirage together with its subordinates. Each subordinate is initialized when
 * the mirage is instantiated. The whole list is then begun at the start point and ended when the
 * mirage ends, each time after the base handling. The mirage's feedback callback is forwarded to
 * the onFeedback event.
 */
using DALRITRO.Utilities;
using System;
using UnityEngine;

namespace Mirage
{
    public class GiantMirageController : BaseMirageController<GiantMirage, GiantMiragePreset, GiantMirageTrigger>
    {
        #region EVENTS

        public event Action onFeedback;

        #endregion




        #region FIELDS

        [SerializeField] private BaseMirageSubordinate[] _subordinates;

        #endregion




        #region GENERIC METHODS

        protected override void InstantiateMirage()
        {
            base.InstantiateMirage();
            InitSubordinates();
            _mirage.Init(_preset, onFeedbackCallback: RaiseOnFeedback);
        }

        protected override void StartMirage(Vector3 point)
        {
            base.StartMirage(point);
            BeginSubordinates(_subordinates, point);
        }

        protected override void EndMirage()
        {
            base.EndMirage();
            EndSubordinates(_subordinates);
        }

        #endregion




        #region UTILITIES

        /// <summary>
        /// Reads onFeedback at call time, so subscribers added after Init are still reached.
        /// </summary>
        private void RaiseOnFeedback() => onFeedback.InvokeSafe();

        private void InitSubordinates()
        {
            for (int i = 0, n = _subordinates.Length; i < n; i++)
            {
                _subordinates[i].Init();
            }
        }

        #endregion
    }
}
