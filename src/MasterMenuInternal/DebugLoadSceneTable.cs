/*
 * Builds a grid of debug buttons, each of which prepares the captured save slot for a point in the
 * game and then loads a scene. Init creates one item per `kItemDatas` entry in a fixed
 * three-column grid. It then links every item's backlight into a left/right/up/down navigation
 * graph together with the pets toggle, the arts toggle and the title. After that it subscribes to
 * save-slot changes and captures the active slot. Each action method edits the slot through
 * ClearHelper: clears and quests always, arts and pets when the matching toggle is on. It then
 * calls LoadScene, which opens the biome decoration, starts the load, locks the menu and hides it
 * at frame end.
 */
using System.Collections.Generic;
using DALRITRO.Utilities;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace MasterMenuInternal
{
    public class DebugLoadSceneTable : BaseDebugTable
    {
        /// <summary>
        /// Used both as the GridLayoutGroup column constraint and in the index math of
        /// InitBacklights. The visual grid and the navigation graph agree only because both read
        /// this one value.
        /// </summary>
        private const int kColumnsCount = 3;

        /// <summary>
        /// Order here is grid order: entry i sits at row i / 3, column i % 3. With 27 entries that
        /// gives 9 full rows; for example, "STB" at index 11 lands at row 3, column 2.
        /// </summary>
        private readonly DebugSceneItem.Data[] kItemDatas;

        public override MasterMenuTable.Name name => MasterMenuTable.Name.DebugLoadScene;

        [SerializeField] private UIBacklightToggle _petsToggleBacklight;
        [SerializeField] private UIBacklightToggle _artsToggleBacklight;

        [SerializeField] private DebugSceneItem _itemPrefab;
        [SerializeField] private GridLayoutGroup _layout;

        /// <summary>
        /// The slot whose ID every action method passes to ClearHelper. It is refreshed whenever
        /// SaveManager raises onSaveSlotChanged.
        /// </summary>
        private SaveSlot _currentSlot; 

        /// <summary>
        /// The array is filled in the instance constructor because its entries use instance methods
        /// as callbacks. Method groups such as NightForestLanding bind to this object, which a
        /// static initializer could not do.
        /// </summary>
        private DebugLoadSceneTable()
        {
            kItemDatas = new[]
            {
                new DebugSceneItem.Data("NFL", NightForestLanding),
                new DebugSceneItem.Data("NFE", NightForestEvent),
                new DebugSceneItem.Data("NFB", NightForestBoss),
                new DebugSceneItem.Data("WFL", WinterForestLanding),
                new DebugSceneItem.Data("WFE", WinterForestEvent),
                new DebugSceneItem.Data("WFB", WinterForestBoss),
                new DebugSceneItem.Data("GFL", GreenForestLanding),
                new DebugSceneItem.Data("GFE", GreenForestEvent),
                new DebugSceneItem.Data("GFB", GreenForestBoss),
                new DebugSceneItem.Data("STL", SteppeLanding),
                new DebugSceneItem.Data("STE", SteppeEvent),
                new DebugSceneItem.Data("STB", SteppeBoss),
                new DebugSceneItem.Data("RML", RockyMountainsLanding),
                new DebugSceneItem.Data("RME", RockyMountainsEvent),
                new DebugSceneItem.Data("RMB", RockyMountainsBoss),
                new DebugSceneItem.Data("KCL", KeleCityLanding),
                new DebugSceneItem.Data("KCE", KeleCityEvent),
                new DebugSceneItem.Data("KCB", KeleCityBoss),
                new DebugSceneItem.Data("DDL", DustyDesertLanding),
                new DebugSceneItem.Data("DDE", DustyDesertEvent),
                new DebugSceneItem.Data("DDB", DustyDesertBoss),
                new DebugSceneItem.Data("SWL", SwampLanding),
                new DebugSceneItem.Data("SWE", SwampEvent),
                new DebugSceneItem.Data("MIVOTRA", SwampBoss),
                new DebugSceneItem.Data("FBL", FinalBossLanding),
                new DebugSceneItem.Data("FBO", FinalBossOutro),
                new DebugSceneItem.Data("ALDAREX", FinalBossFight)
            };
        }
        
        /// <summary>
        /// The layout must be built before InitBacklights, which wires the returned items.
        /// Subscribing before the first capture means a later slot change still updates
        /// `_currentSlot`.
        /// </summary>
        public override void Init(MasterMenuController owner)
        {
            base.Init(owner);

            var debugSceneItems = InitLayout();
            InitBacklights(debugSceneItems);
            Subscribe();
            CaptureCurrentSlot();
        }

        /// <summary>
        /// Removes the handler from the static onSaveSlotChanged event when the table is destroyed,
        /// so the event stops calling into it.
        /// </summary>
        private void OnDestroy()
        {
            Unsubscribe();
        }

        private void Subscribe()
        {
            SaveManager.onSaveSlotChanged += CaptureCurrentSlot;
        }

        private void Unsubscribe()
        {
            SaveManager.onSaveSlotChanged -= CaptureCurrentSlot;
        }
        
        private void CaptureCurrentSlot()
        {
            _currentSlot = SaveManager.I.activeSlot;
        }

        /// <summary>
        /// Shared final step of every action. It reselects the active slot by ID and opens the
        /// decoration for the scene's biome. It then starts the scene load and locks menu
        /// interaction. Hiding the menu (duration 0) and jumping the table slider to the in-game
        /// position are deferred to the end of the current frame through a coroutine.
        /// </summary>
        private void LoadScene(SceneName scene)
        {
            var sm = SaveManager.I;
            // The slot ID comes from SaveManager's active slot here, not from `_currentSlot`.
            int slotID = sm.activeSlot.slotID;
            sm.SelectSlot(slotID, true);
            
            _owner.decorationController.Open(BiomeHelper.GetBiomeName(scene), true);

            SceneLoadManager.I.LoadScene(scene);
            _owner.LockInteraction();

            StartCoroutine(CoroutineUtility.FrameEndAction(() =>
            {
                _owner.Hide(true, 0f);
                _owner.tableSlider.JumpToIngame();
            }));
        }

        /// <summary>
        /// Creates the scene items and returns them in `kItemDatas` order, which InitBacklights
        /// relies on for its row and column indexing.
        /// </summary>
        private IList<DebugSceneItem> InitLayout()
        {
            _layout.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
            _layout.constraintCount = kColumnsCount;

            var layoutTransform = _layout.transform;
            var createdInstances = new List<DebugSceneItem>(kItemDatas.Length);

            foreach (var data in kItemDatas)
            {
                // Parenting under the layout transform lets the GridLayoutGroup position the item.
                var newSceneItem = Instantiate(_itemPrefab, layoutTransform);
                newSceneItem.Init(data);
                
                createdInstances.Add(newSceneItem);
            }

            return createdInstances;
        }

        /// <summary>
        /// Builds navigation links by grid position: index = c + r * 3. Rows = CeilToInt(count /
        /// 3); for 27 items that is 9. Each item gets right/left links within its row, up/down
        /// links between rows, and top-row items route up to the pets toggle. Every item is also
        /// registered with the input zone.
        /// </summary>
        private void InitBacklights(IList<DebugSceneItem> items)
        {
            var itemsCount = items.Count;
            var rowsCount = Mathf.CeilToInt(1f * itemsCount / kColumnsCount);

            for (int r = 0; r < rowsCount; r++)
            {
                for (int c = 0; c < kColumnsCount; c++)
                {
                    var itemIndex = c + r * kColumnsCount;
                    
                    if (itemIndex < itemsCount)
                    {
                        var item = items[itemIndex].backlight;
                        
                        // The right neighbour wraps within the row. For r = 1, c = 2 (index 5):
                        // ((2 + 1) % 3) + 3 = 3, so right from index 5 goes to index 3, and left
                        // from index 3 goes back to index 5.
                        int rightNeighborIdx = ((c + 1) % kColumnsCount) + r * kColumnsCount;
                        // This guard matters only for a partially filled last row, where the
                        // wrapped or next cell may not exist.
                        if (rightNeighborIdx < itemsCount)
                        {
                            var rightNeighbor = items[rightNeighborIdx].backlight;
                            
                            item.route.right = rightNeighbor;
                            rightNeighbor.route.left = item;
                        }
                        
                        // Every top-row item goes up to the pets toggle. Only the first-column
                        // item (index 0) becomes the down target of both toggles.
                        if (r == 0)
                        {
                            item.route.up = _petsToggleBacklight;

                            if (c == 0)
                            {
                                _petsToggleBacklight.route.down = item;
                                _artsToggleBacklight.route.down = item;
                            }
                        }
                        
                        // The last row gets no down links. For a partial row above it, the index
                        // check skips columns that have no item below. For example, c = 2, r = 7
                        // gives 2 + 8 * 3 = 26, which exists for 27 items.
                        if (r < rowsCount - 1)
                        {
                            int bottomNeighborIdx = c + (r + 1) * kColumnsCount;

                            if (bottomNeighborIdx < itemsCount)
                            {
                                var bottomNeighbor = items[bottomNeighborIdx].backlight;
                                
                                item.route.down = bottomNeighbor;
                                bottomNeighbor.route.up = item;
                            }
                        }
                        
                        _inputZone.AddBacklight(item);
                    }
                }
            }

            // Both toggles route up to the title, and the title routes down to the pets toggle.
            // This closes the navigation loop above the grid.
            _artsToggleBacklight.route.up = _titleBacklight;
            _petsToggleBacklight.route.up = _titleBacklight;
            _titleBacklight.route.down = _petsToggleBacklight;
        }

        #region Action Methods

        // Night Forest

        public void NightForestLanding()
        {
            // Passes the slot ID with two true flags. No toggle is consulted for this entry.
            ClearHelper.NF_Usual(_currentSlot.slotID, true, true);
            LoadScene(SceneName.NFL);
        }

        /// <summary>
        /// Same preparation as the landing entry plus two completed Night Forest quests. It loads
        /// the same NFL scene.
        /// </summary>
        public void NightForestEvent()
        {
            ClearHelper.NF_Usual(_currentSlot.slotID, true, true);
            ClearHelper.CompleteQuest(_currentSlot.slotID, QuestName.NF_Mushrooms, BiomeName.NightForest);
            ClearHelper.CompleteQuest(_currentSlot.slotID, QuestName.NF_RareTrees, BiomeName.NightForest);
            LoadScene(SceneName.NFL);
        }

        /// <summary>
        /// Boss entries use the biome's Complete_All and pass the biome after this one to the
        /// unlock helpers, while Landing and Event entries pass the biome itself. Here only the
        /// arts toggle is read.
        /// </summary>
        public void NightForestBoss()
        {
            ClearHelper.NF_Complete_All(_currentSlot.slotID);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.NightForest));
            }
            LoadScene(SceneName.NFL);
        }

        /// <summary>
        /// From Winter Forest onward, the arts toggle adds an unlock up to this biome. The pets
        /// toggle is not read for this entry or for WinterForestEvent.
        /// </summary>
        public void WinterForestLanding()
        {
            ClearHelper.WF_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.WinterForest);
            }

            LoadScene(SceneName.WFL);
        }
        
        /// <summary>
        /// Completes two Winter Forest quests on top of the usual preparation, then loads WFL like
        /// the landing entry.
        /// </summary>
        public void WinterForestEvent()
        {
            ClearHelper.WF_Usual(_currentSlot.slotID, true, true);
            ClearHelper.CompleteQuest(_currentSlot.slotID, QuestName.WF_Snowmen, BiomeName.WinterForest);
            ClearHelper.CompleteQuest(_currentSlot.slotID, QuestName.WF_Sleepers, BiomeName.WinterForest);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.WinterForest);
            }

            LoadScene(SceneName.WFL);
        }
        /// <summary>
        /// Both toggles are read from here on, each unlocking against the biome that follows Winter
        /// Forest.
        /// </summary>
        public void WinterForestBoss()
        {
            ClearHelper.WF_Complete_All(_currentSlot.slotID);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.WinterForest));
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.WinterForest));
            }
            LoadScene(SceneName.WFL);
        }
        
        /// <summary>
        /// Uses WF_Arrival instead of WF_Usual and loads the WFR scene. Only the arts toggle is
        /// read.
        /// </summary>
        public void WinterForestRace_DEMO()
        {
            ClearHelper.WF_Arrival(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.WinterForest);
            }
            LoadScene(SceneName.WFR);
        }

        #region Green Forest

        /// <summary>
        /// From here the Landing and Event entries of a biome share the same preparation. They
        /// differ only in the scene they load (…L or …E).
        /// </summary>
        public void GreenForestLanding()
        {
            ClearHelper.GF_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.GreenForest);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.GreenForest);
            }
            LoadScene(SceneName.GFL);
        }
        
        public void GreenForestEvent()
        {
            ClearHelper.GF_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.GreenForest);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.GreenForest);
            }
            LoadScene(SceneName.GFE);
        }
        
        public void GreenForestBoss()
        {
            ClearHelper.GF_Complete_All(_currentSlot.slotID);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.GreenForest));
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.GreenForest));
            }
            LoadScene(SceneName.GFL);
        }
        #endregion

        #region Steppe

        public void SteppeLanding()
        {
            ClearHelper.ST_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Steppe);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Steppe);
            }
            LoadScene(SceneName.STL);
        }
        
        /// <summary>
        /// Completes three Steppe quests after ST_Usual. Unlike the other Event entries from Green
        /// Forest on, it loads the landing scene STL.
        /// </summary>
        public void SteppeEvent()
        {
            ClearHelper.ST_Usual(_currentSlot.slotID, true, true);
            ClearHelper.CompleteQuest(_currentSlot.slotID, QuestName.ST_Billboards, BiomeName.Steppe);
            ClearHelper.CompleteQuest(_currentSlot.slotID, QuestName.ST_Dew, BiomeName.Steppe);
            ClearHelper.CompleteQuest(_currentSlot.slotID, QuestName.ST_Pants, BiomeName.Steppe);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Steppe);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Steppe);
            }
            LoadScene(SceneName.STL);
        }
        
        public void SteppeBoss()
        {
            ClearHelper.ST_Complete_All(_currentSlot.slotID);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.Steppe));
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.Steppe));
            }
            LoadScene(SceneName.STL);
        }

        #endregion

        #region Rocky Mountains

        public void RockyMountainsLanding()
        {
            ClearHelper.RM_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.RockyMountains);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.RockyMountains);
            }
            LoadScene(SceneName.RML);
        }
        
        /// <summary>
        /// Same preparation as RockyMountainsLanding. Only the target scene (RME) differs.
        /// </summary>
        public void RockyMountainsEvent()
        {
            ClearHelper.RM_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.RockyMountains);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.RockyMountains);
            }
            LoadScene(SceneName.RME);
        }
        
        public void RockyMountainsBoss()
        {
            ClearHelper.RM_Complete_All(_currentSlot.slotID);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.RockyMountains));
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.RockyMountains));
            }
            LoadScene(SceneName.RML);
        }

        #endregion

        #region Kele City

        public void KeleCityLanding()
        {
            ClearHelper.KC_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.KeleCity);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.KeleCity);
            }
            LoadScene(SceneName.KCL);
        }
        
        public void KeleCityEvent()
        {
            ClearHelper.KC_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.KeleCity);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.KeleCity);
            }
            LoadScene(SceneName.KCE);
        }
        
        /// <summary>
        /// Unlocks run after KC_Complete_All, so they apply on top of the completed biome state
        /// before the scene load reads the slot.
        /// </summary>
        public void KeleCityBoss()
        {
            ClearHelper.KC_Complete_All(_currentSlot.slotID);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.KeleCity));
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.KeleCity));
            }
            LoadScene(SceneName.KCL);
        }

        #endregion

        #region Dusty Desert

        public void DustyDesertLanding()
        {
            ClearHelper.DD_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.DustyDesert);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.DustyDesert);
            }
            LoadScene(SceneName.DDL);
        }
        
        public void DustyDesertEvent()
        {
            ClearHelper.DD_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.DustyDesert);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.DustyDesert);
            }
            LoadScene(SceneName.DDE);
        }

        /// <summary>
        /// Besides DD_Complete_All, the Dusty Desert challenge flag is set directly on the captured
        /// slot's persistent biome data.
        /// </summary>
        public void DustyDesertBoss()
        {
            ClearHelper.DD_Complete_All(_currentSlot.slotID);
            // This writes through the `_currentSlot` reference captured at Init or at the last
            // slot change. ClearHelper calls elsewhere work by slot ID instead.
            _currentSlot.persistentBiomeData.dd.challenge.isComplete = true;
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.DustyDesert));
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.DustyDesert));
            }
            LoadScene(SceneName.DDL);
        }
        
        #endregion

        #region Swamp

        public void SwampLanding()
        {
            ClearHelper.SW_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Swamp);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Swamp);
            }
            LoadScene(SceneName.SWL);
        }

        public void SwampEvent()
        {
            ClearHelper.SW_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Swamp);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Swamp);
            }
            LoadScene(SceneName.SWE);
        }

        /// <summary>
        /// Bound to the grid entry labelled "MIVOTRA". It loads SWL after the boss preparation.
        /// </summary>
        public void SwampBoss()
        {
            ClearHelper.SW_Complete_All(_currentSlot.slotID);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.Swamp));
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeHelper.GetNextBiomeName(BiomeName.Swamp));
            }
            LoadScene(SceneName.SWL);
        }

        #endregion

        #region Final Boss

        /// <summary>
        /// The three final entries share the same FB_Usual preparation and toggle unlocks against
        /// BiomeName.Final. They differ only in the scene: FBL here, ALDAREX for the fight and
        /// Outro for the outro.
        /// </summary>
        public void FinalBossLanding()
        {
            ClearHelper.FB_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Final);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Final);
            }
            LoadScene(SceneName.FBL);
        }
        
        /// <summary>
        /// Bound to the grid entry labelled "ALDAREX", and loads the scene of the same name.
        /// </summary>
        public void FinalBossFight()
        {
            ClearHelper.FB_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Final);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Final);
            }
            LoadScene(SceneName.ALDAREX);
        }

        public void FinalBossOutro()
        {
            ClearHelper.FB_Usual(_currentSlot.slotID, true, true);
            if (_artsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllArtsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Final);
            }
            if (_petsToggleBacklight.isOn)
            {
                ClearHelper.UnlockAllPetsBeforeGivenBiome(_currentSlot.slotID, BiomeName.Final);
            }
            LoadScene(SceneName.Outro);
        }
        #endregion
        
        #endregion
    }
}
