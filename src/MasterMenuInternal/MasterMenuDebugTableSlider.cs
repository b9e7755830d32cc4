/*
 * Debug table slider that watches for a shortcut while the master menu is open and no popup is
 * showing. The shortcut is a long press of C and V on keyboard or gamepad, or a double click near
 * the top-left screen corner. When it fires, and the active table is neither the enum's default
 * name, CharacterConfirmation nor already a debug table, the slider moves to the DebugLoadScene
 * table. Init, though, captures the debug tables and then destroys them together with this object.
 */
using MasterMenuInternal;
using Rewired;
using System;
using UnityEngine;

namespace MasterMenuInternal
{
    public class MasterMenuDebugTableSlider : MasterMenuTableRawSlider<BaseDebugTable>
    {
        private const MasterMenuTable.Name kPrimaryTable = MasterMenuTable.Name.DebugLoadScene;
        protected override MasterMenuTable.Name primaryTable => MasterMenuTable.Name.DebugLoadScene;

        private void Update()
        {
            CheckInput();
        }

        public override void Init(MasterMenuController owner)
        {
            base.Init(owner);
            SelfDestroy();
        }

        private void SelfDestroy()
        {
            DestroyDebugTables();
            Destroy(gameObject);
        }

        private void DestroyDebugTables()
        {
            foreach (BaseDebugTable table in _tables)
            {
                Destroy(table.gameObject);
            }
        }

        /// <summary>
        /// State is checked first, so input is read only while the menu is open and unblocked.
        /// </summary>
        private void CheckInput()
        {
            if (!CheckState()) { return; }

            InputPlayer p = InputManager.I.primaryPlayer;
            if (CheckKeyboard(p) || CheckGamepad(p) || CheckTouch(p))
            {
                if (CheckTable())
                {
                    SlideToPrimaryTable();
                }
            }
        }

        private bool CheckState()
        {
            if (null == _owner) { return false; }
            if (_owner.state != MasterMenuState.OPENED) { return false; }
            if (_owner.popupController.state) { return false; }

            return true;
        }

        private bool CheckTable()
        {
            MasterMenuTable activeTable = _owner.tableSlider.activeTable;

            switch (activeTable.name)
            {
                case default(MasterMenuTable.Name):
                case MasterMenuTable.Name.CharacterConfirmation:
                    return false;
            }

            MasterMenuTable[] debugTables = _tables;
            // Finding the active table among the debug tables means the player is already inside
            // this group.
            var index = Array.IndexOf<MasterMenuTable>(debugTables, activeTable);
            if (index >= 0)
            {
                return false;
            }

            return true;
        }

        private bool CheckKeyboard(InputPlayer player)
        {
            return player.GetButtonLongPress(InputAction.KEY_EVENT_C) && player.GetButtonLongPress(InputAction.KEY_EVENT_V);
        }

        private bool CheckGamepad(InputPlayer player)
        {
            return player.GetButtonLongPress(InputAction.JOYSTICK_EVENT_C) && player.GetButtonLongPress(InputAction.JOYSTICK_EVENT_V);
        }

        /// <summary>
        /// The hit area is about one centimetre in pixels (dpi divided by 2.54), e.g. 160 dpi gives
        /// about 63 px; with unknown dpi it is 5% of the width, e.g. 96 px on a 1920 px screen. The
        /// y test measures distance from the top edge, since Unity screen coordinates start at the
        /// bottom.
        /// </summary>
        private bool CheckTouch(InputPlayer player)
        {
            if (player.hasMouse)
            {
                Mouse mouse = player.mouse;
                Vector2 pos = mouse.screenPosition;

                float width = Screen.width;
                float height = Screen.height;
                float dpi = Screen.dpi;

                float range = 0f;
                if (dpi > 0f)
                {
                    range = 0.3937008f * dpi;
                }
                else
                {
                    range = 0.05f * width;
                }


                return pos.x <= range && (height - pos.y) <= range && mouse.GetButtonDoublePressDown(0);
            }

            return false;
        }
    }
}
