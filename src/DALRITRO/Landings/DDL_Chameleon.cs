/*
 * Places the chameleon under one of several anchor transforms and then starts its blink and pupil
 * components. Each public entry point picks a point kind. Init reads the session landing save
 * record and dispatches to a setter for that kind. The random and last-picked cases store the
 * chosen index in that record, so a later "Last" init can put the chameleon back on the same
 * anchor.
 */
using DALRITRO.Utilities;
using SC.Workaround;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class DDL_Chameleon : MonoBehaviour
    {
        public enum Point
        {
            Random,
            Last,
            Default,
            ChuBack
        }

        [SerializeField]
        DDL_ChameleonBlink _blink;
        [SerializeField]
        DDL_ChameleonPupil _pupil;

        [SerializeField]
        Transform _defaultPoint;
        [SerializeField]
        Transform _chuBackPoint;
        [SerializeField]
        Transform[] _points;

        SlotBiomeData.SessionBiomeData.DD.Landing _save;


        public void Disable()
        {
            gameObject.SetActive(false);
        }

        public void InitDefault()
        {
            Init(Point.Default);
        }

        public void InitOnChuBack()
        {
            Init(Point.ChuBack);
        }

        public void InitLastOrRandom()
        {
            SceneType previousScene = SceneLoadManager.I.previousSceneType;

            // Coming back from the shop scene restores the stored anchor; any other previous scene
            // draws a new random one.
            Point point = previousScene == SceneType.Shop ? Point.Last : Point.Random;

            Init(point);
        }


        void Init(Point point)
        {
            // The record is fetched again on every Init, so the setters below always read and
            // write the active slot's current data.
            _save = SaveManager.I.activeSlot.sessionBiomeData.dd.landing;

            switch (point)
            {
                case Point.Last:
                    SetLastState();
                    break;

                case Point.Default:
                    SetDefaultState();
                    break;

                case Point.ChuBack:
                    SetChuHeadState();
                    break;

                case Point.Random:
                // Any unlisted enum value also falls through to a random anchor.
                default:
                    SetRandomState();
                    break;
            }


            _blink.Init();
            _pupil.Init();
        }


        void SetRandomState()
        {
            _save.chameleonPointId = _points.RandomIndex();
            Transform point = _points[_save.chameleonPointId];

            Parent(point);
        }

        void SetLastState()
        {
            // -1 means no anchor has been stored yet, so one is drawn and stored. Otherwise the
            // stored index is reused as it is.
            if ((-1) == _save.chameleonPointId)
            {
                _save.chameleonPointId = _points.RandomIndex();
            }

            Transform point = _points[_save.chameleonPointId];

            Parent(point);
        }

        void SetDefaultState()
        {
            Parent(_defaultPoint);
        }

        void SetChuHeadState()
        {
            Parent(_chuBackPoint);
        }


        void Parent(Transform point)
        {
            transform.ResetLocal();
            // With worldPositionStays false the local values just reset are kept relative to the
            // new anchor, not recomputed from the old world pose.
            transform.SetParent(point, false);

            // Runs after the parent change so it gets the new anchor.
            SortingGroupUtility.Rebind(point);
        }
    }
}
