/*
 * Sets which world backlights the player can focus and how directional input moves between them.
 * Each backlight has a route with up, down, left and right neighbours. Adding one means unlocking
 * it and registering it with the zone manager under ZoneName.World; removing one means locking and
 * unregistering it. SetRepairBoxOnly narrows input to the repair box, and SetAll builds the full
 * layout with or without the pet bag. The XO methods only add or remove the board and cells and
 * re-point the shop, callboard and mailbox routes, so those three must already be set up.
 */
using DALRITRO.Utilities;
using UnityEngine;

namespace DALRITRO.Landings
{
    public class KCL_WorldRouteHelper : MonoBehaviour
    {
        [SerializeField]
        private InputZoneManager _zoneManager;
        [SerializeField]
        private BaseBacklight _callboardBacklight;
        [SerializeField]
        private BaseBacklight _shopBacklight;
        [SerializeField]
        private BaseBacklight _pointerBacklight;
        [SerializeField]
        private BaseBacklight _repairBoxBacklight;
        [SerializeField]
        private BaseBacklight _inventoryBagBacklight;
        [SerializeField]
        private BaseBacklight _petInventoryBagBacklight;
        [SerializeField]
        private BaseBacklight _mailboxBacklight;
        [SerializeField]
        private BaseBacklight _midRightCellBacklight;
        [SerializeField]
        private BaseBacklight _downRightCellBacklight;
        [SerializeField]
        private BaseBacklight _downLeftCellBacklight;
        [SerializeField]
        private BaseBacklight _boardBacklight;

        [SerializeField]
        private BaseBacklight[] _cellBacklights;


        /// <summary>
        /// Besides the board and cells, every listed backlight except the repair box is locked,
        /// unregistered and has its route cleared. The repair box route is cleared too, so no
        /// direction leads away from it.
        /// </summary>
        public void SetRepairBoxOnly()
        {
            RemoveBoardBacklight();
            RemoveCellBacklights();

            _repairBoxBacklight.Unlock();
            _repairBoxBacklight.route.Clear();

            _callboardBacklight.Lock();
            _callboardBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _callboardBacklight);

            _shopBacklight.Lock();
            _shopBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _shopBacklight);

            _inventoryBagBacklight.Lock();
            _inventoryBagBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _inventoryBagBacklight);

            _petInventoryBagBacklight.Lock();
            _petInventoryBagBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _petInventoryBagBacklight);

            _mailboxBacklight.Lock();
            _mailboxBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _mailboxBacklight);

            _pointerBacklight.Lock();
            _pointerBacklight.route.Clear();
            _zoneManager.RemoveBacklight(ZoneName.World, _pointerBacklight);
        }

        public void SetAll()
        {
            // The bag routes depend on whether any pet is unlocked; the routes set below are the
            // same in both cases.
            if (PetManager.I.hasUnlockedPets)
                SetAllWithPetBag();
            else
                SetAllWithoutPetBag();

            _callboardBacklight.Unlock();
            {
                // Only left, right and down are set, and up is kept as is, so an up link set by an
                // XO method survives SetAll.
                var route = _callboardBacklight.route;

                route.left = _mailboxBacklight;
                route.right = _shopBacklight;
                route.down = null;

                _zoneManager.AddBacklight(ZoneName.World, _callboardBacklight);
            }

            _shopBacklight.Unlock();
            {
                // Left and up are kept, so the shop's left link from an XO method survives; down
                // and right both lead to the repair box.
                var route = _shopBacklight.route;

                route.down = _repairBoxBacklight;
                route.right = _repairBoxBacklight;

                _zoneManager.AddBacklight(ZoneName.World, _shopBacklight);
            }

            _repairBoxBacklight.Unlock();
            {
                var route = _repairBoxBacklight.route;

                // The repair box and pointer routes are cleared first because they are fully
                // rebuilt here.
                route.Clear();
                route.up = _shopBacklight;
                route.left = _callboardBacklight;

                _zoneManager.AddBacklight(ZoneName.World, _repairBoxBacklight);
            }

            _mailboxBacklight.Unlock();
            {
                var route = _mailboxBacklight.route;

                // As with the callboard, up is kept here so a board or cell link is not lost.
                route.right = _callboardBacklight;
                route.down = null;

                _zoneManager.AddBacklight(ZoneName.World, _mailboxBacklight);
            }

            _pointerBacklight.Unlock();
            {
                var route = _pointerBacklight.route;

                route.Clear();
                // Pressing right from the pointer walks pointer, mailbox, callboard, shop, then
                // repair box.
                route.right = _mailboxBacklight;

                _zoneManager.AddBacklight(ZoneName.World, _pointerBacklight);
            }
        }

        /// <summary>
        /// With pets the bags sit side by side: left from the inventory bag reaches the pet bag,
        /// and left again reaches the callboard. Right from the pet bag returns, and down from
        /// either bag goes to the shop.
        /// </summary>
        private void SetAllWithPetBag()
        {
            _inventoryBagBacklight.Unlock();
            {
                var route = _inventoryBagBacklight.route;

                route.Clear();
                route.down = _shopBacklight;
                route.left = _petInventoryBagBacklight;

                _zoneManager.AddBacklight(ZoneName.World, _inventoryBagBacklight);
            }

            _petInventoryBagBacklight.Unlock();
            {
                var route = _petInventoryBagBacklight.route;

                route.Clear();
                route.down = _shopBacklight;
                route.left = _callboardBacklight;
                route.right = _inventoryBagBacklight;

                _zoneManager.AddBacklight(ZoneName.World, _petInventoryBagBacklight);
            }
        }

        /// <summary>
        /// Without pets, left and down from the inventory bag both lead to the shop. The pet bag is
        /// unlocked but has its route cleared and is unregistered, so input cannot reach it.
        /// </summary>
        private void SetAllWithoutPetBag()
        {
            _inventoryBagBacklight.Unlock();
            {
                var route = _inventoryBagBacklight.route;

                route.Clear();
                route.down = _shopBacklight;
                route.left = _shopBacklight;

                _zoneManager.AddBacklight(ZoneName.World, _inventoryBagBacklight);
            }

            _petInventoryBagBacklight.Unlock();
            {
                _petInventoryBagBacklight.route.Clear();

                _zoneManager.RemoveBacklight(ZoneName.World, _petInventoryBagBacklight);
            }
        }

        /// <summary>
        /// Board mode registers the single board backlight and drops the cells, so up from the
        /// callboard and mailbox and left from the shop all reach the board.
        /// </summary>
        public void SetWithXOBoard()
        {
            AddBoardBacklight();
            RemoveCellBacklights();

            _shopBacklight.route.left = _boardBacklight;
            _callboardBacklight.route.up = _boardBacklight;
            _mailboxBacklight.route.up = _boardBacklight;
        }

        /// <summary>
        /// Cell mode swaps the board for the individual cells, and the three entry routes each lead
        /// to a separate cell rather than one board.
        /// </summary>
        public void SetWithXOCells()
        {
            RemoveBoardBacklight();
            AddCellBacklights();

            _shopBacklight.route.left = _midRightCellBacklight;
            _callboardBacklight.route.up = _downRightCellBacklight;
            _mailboxBacklight.route.up = _downLeftCellBacklight;
        }

        public void SetWithoutXO()
        {
            RemoveBoardBacklight();
            RemoveCellBacklights();

            // Restores the shop's left link to the callboard and removes the callboard's up link,
            // because the board and cells it led to are now unregistered.
            _shopBacklight.route.left = _callboardBacklight;
            _callboardBacklight.route.up = null;
        }

        public void ShowBoardBacklight()
        {
            _zoneManager.ShowBacklight(ZoneName.World, _boardBacklight);
        }

        public void ShowCentreCellBacklight()
        {
            // Index 4 is taken as the centre cell, so _cellBacklights must hold at least five
            // entries with the centre one fifth.
            var backlight = _cellBacklights[4];
            _zoneManager.ShowBacklight(ZoneName.World, backlight);
        }

        private void AddBoardBacklight()
        {
            _boardBacklight.Unlock();
            _zoneManager.AddBacklight(ZoneName.World, _boardBacklight);
        }

        private void RemoveBoardBacklight()
        {
            _boardBacklight.Lock();
            _zoneManager.RemoveBacklight(ZoneName.World, _boardBacklight);
        }

        private void AddCellBacklights()
        {
            // Here i holds the array length as the limit and k is the index, so every cell is
            // handled in array order.
            for (int i = _cellBacklights.Length, k = 0; k < i; k++)
            {
                var backlight = _cellBacklights[k];

                backlight.Unlock();
                _zoneManager.AddBacklight(ZoneName.World, backlight);
            }
        }

        private void RemoveCellBacklights()
        {
            for (int i = _cellBacklights.Length, k = 0; k < i; k++)
            {
                var backlight = _cellBacklights[k];

                backlight.Lock();
                _zoneManager.RemoveBacklight(ZoneName.World, backlight);
            }
        }
    }
}
