/*
 * Implements the master-menu zone manager and the base for table zones. The manager gathers zones
 * from a table pool and a popup pool. A raw table zone must belong to a MasterMenuTable. Its title
 * backlight becomes the default when no default route is set, and back and two repeating buttons
 * call OnBack or slide the table left and right.
 */
using MasterMenuInternal;
using Rewired;
using DALRITRO.Utilities;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace MasterMenuInternal
{
    public class MasterMenuInputZoneManager : InputZoneManager
    {
        [SerializeField]
        private RectTransform _tableZonePool;

        [SerializeField]
        private RectTransform _popupZonePool;

        public InputZone currentZone { get { return _currentZone; } }

        public MasterMenuInputZoneManager() { }

        protected override InputZone[] CaptureZones()
        {
            // Passing true includes inactive zones; the array lists table zones first and popup
            // zones after them.
            MasterMenuBaseInputZone[] tableZones = _tableZonePool.GetComponentsInChildren<MasterMenuBaseInputZone>(true);
            MasterMenuBaseInputZone[] popupZones = _popupZonePool.GetComponentsInChildren<MasterMenuBaseInputZone>(true);

            InputZone[] masterMenuZones = tableZones.Concat(popupZones).ToArray();

            return masterMenuZones;
        }
    }

    public abstract class MasterMenuRawTableInputZone : MasterMenuBaseInputZone
    {
        protected MasterMenuTable _table;
        protected MasterMenuTableRawSlider tableSlider { get { return _table.tableSlider; } }

        [SerializeField]
        protected BaseBacklight _titleBacklight;

        /// <summary>
        /// False when the title is missing, so a null currentBacklight is not mistaken for the
        /// title.
        /// </summary>
        public bool isCurrentBacklightTitle { get { return _titleBacklight != null && _titleBacklight == currentBacklight; } }

        public override void Init(MasterMenuBaseScreen screen)
        {
            base.Init(screen);

            AddBacklight(_titleBacklight);

            _table = _screen as MasterMenuTable;
            // Throws when the owning screen is not a MasterMenuTable, so tableSlider can assume
            // _table is set.
            ThrowIf.Object.IsNull(_table, "It seems you are trying to use non-MasterMenuRawTableInputZone with MasterMenuTable or vise versa");
        }

        protected override void CaptureDefaultBacklight()
        {
            if (_defaultRouteBacklight == null && _titleBacklight != null)
            {
                // Stores the title as the default route too, so later captures keep it without
                // taking this branch again.
                currentBacklight = _defaultRouteBacklight = _titleBacklight;
                return;
            }

            base.CaptureDefaultBacklight();
        }

        protected override void UpdateHotInput()
        {
            if (inputPlayer.back)
            {
                OnBack();
            }

            // Repeating checks let a held button keep sliding through tables.
            if (inputPlayer.GetButtonRepeating(30))
            {
                tableSlider.SlideRight();
            }

            if (inputPlayer.GetButtonRepeating(31))
            {
                tableSlider.SlideLeft();
            }
        }
    }

    /// <summary>
    /// Its empty InitAllTableBacklights keeps the base table-wide backlight setup from running for
    /// the confirmation zone.
    /// </summary>
    public class CharacterConfirmationInputZone : MasterMenuBaseInputZone
    {
        protected override void InitAllTableBacklights()
        {
            return;
        }
    }
    public class DebugLoadSceneInputZone : MasterMenuRawTableInputZone { }
}
