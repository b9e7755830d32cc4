/*
 * Serializable progress record for nine biomes. Each biome is a nested class with a Landing
 * section and, depending on the biome, Race, Shop or Challenge sections holding flags, enum states
 * and numbers. Every nested instance is created in its field initializer, so a new
 * PersistentBiomeData is a complete tree with no null branches and can be read or written at any
 * depth right away. Fields without initializers start at type defaults (false, 0 or the enum's
 * zero value), while landing scene states and pet dialogue states start at named values. Warning
 * 0649, about fields that are never assigned, is disabled for the file.
 */
using System;

using UnityEngine;

using Race;

using DALRITRO.Shops;
using DALRITRO.Landings;

#pragma warning disable 0649

namespace SlotBiomeData
{
    [Serializable]
    public class PersistentBiomeData
	{
		            /// <summary>
		            /// Field names are the class names in lowercase, for example nf holds the NF
		            /// section.
		            /// </summary>
		            public NF      nf = new NF     ();
                   public WF      wf = new WF     ();
                   public GF      gf = new GF     ();
                   public ST      st = new ST     ();
                   public RM      rm = new RM     ();
                   public KC      kc = new KC     ();
                   public DD      dd = new DD     ();
                   public SW      sw = new SW     ();
                   public FB      fb = new FB     ();

		/// <summary>
		/// NF landing is the only one that starts its scene state at ShopPresentation; every other
		/// biome's landing starts at Arrival. The initializer stores an NFL_SceneState value in a
		/// field of the wrapper type, so that type must accept it through an implicit conversion.
		/// </summary>
		[Serializable]
		public class NF
        {
			[Serializable]
			public class Landing
            {
                public NFL_SceneStateStableEnum                 sceneState = NFL_SceneState.ShopPresentation;
                
                
                /// <summary>
                /// No initializer, so gumState starts at the enum's zero value, as do the other
                /// unassigned Gum.State fields in this tree.
                /// </summary>
                public NFL_Gum.State                            gumState                  ;
                public bool                                     mushroomStashFound        ;
                
                public bool                                     bossDialogueComplete      ;
            }

            /// <summary>
            /// Inside NF, the name Race means this nested class, not the Race namespace imported at
            /// the top; the same holds inside WF and RM.
            /// </summary>
            [Serializable]
            public class Race
            {
                /// <summary>
                /// Three separate flags, each false until set; none depends on the others.
                /// </summary>
                public bool                     rareTreePerformed      ;

                public bool                     deadTreePerformed      ;

                public bool                     youngTreePerformed      ;
            }

            /// <summary>
            /// NF and WF challenges keep a helper state instead of the isComplete flag used by GF,
            /// ST, RM, KC and SW.
            /// </summary>
            [Serializable]
            public class Challenge
            {
                public NFE_Helper.State       state   ;
            }
            
		    public Landing       landing     = new Landing      ();
            public Race          race        = new Race       ();
            public Challenge     challenge   = new Challenge  ();
		}
		
        [Serializable]
        public class WF
        {
            [Serializable]
            public class Landing
            {
                public WFL_SceneStateStableEnum                 sceneState = WFL_SceneState.Arrival;
                
                
                public WFL_Gum.State                            gumState                  ;
                
                public bool                                     bossDialogueComplete      ;
                /// <summary>
                /// WF landing adds a blueberry counter flag; RM landing has the matching
                /// hasFlowerCounter.
                /// </summary>
                public bool                                     hasBlueberryCounter       ;
            }

            [Serializable]
            public class Race
            {
                public bool                     sleeperTutorialComplete      ;
            }

            [Serializable]
            public class Challenge
            {
                public WFE_Helper.State       state   ;
            }
            
            public Landing       landing     = new Landing      ();
            public Race          race        = new Race       ();
            public Challenge     challenge   = new Challenge  ();
		}

        [Serializable]
        public class GF
        {
            [Serializable]
            public class Landing
            {
                public GFL_SceneStateStableEnum                sceneState           = GFL_SceneState.Arrival;
                
                
                public GFL_Gum.State                           gumState                  ;
                
                public bool                                     bossDialogueComplete      ;
                
                /// <summary>
                /// Each of the four pet dialogue states starts at New and is stored independently,
                /// all in the same stable wrapper type.
                /// </summary>
                public LND_PetDialogueStateStableEnum           fawnsDialogueState   = LND_PetDialogueState.New;
                public LND_PetDialogueStateStableEnum           frogsDialogueState   = LND_PetDialogueState.New;
                public LND_PetDialogueStateStableEnum           bearHousesDialogueState      = LND_PetDialogueState.New;
                public LND_PetDialogueStateStableEnum           haresDialogueState   = LND_PetDialogueState.New;
            }

            [Serializable]
            public class Challenge
            {
                /// <summary>
                /// GF, ST, RM, KC and SW challenges share this single completion flag, false for a
                /// new record.
                /// </summary>
                public bool                    isComplete    ;
            }
            
            public Landing       landing     = new Landing      ();
            public Challenge     challenge   = new Challenge  ();
        }
        
		[Serializable]
		public class ST
        {
			[Serializable]
			public class Landing
            {
                public STL_SceneStateStableEnum                 sceneState = STL_SceneState.Arrival;
                
                
                public STL_Gum.State                            gumState                  ;
                
                public bool                                     bossDialogueComplete      ;
                
                
                
                
                
                /// <summary>
                /// ST landing tracks a walkman dialogue flag besides the boss flag that every
                /// landing but FB has.
                /// </summary>
                public bool                                     walkmanDialogueComplete  ;
                
            }


            
            [Serializable]
            public class Challenge
            {
                public bool                    isComplete    ;
            }
            
		    public Landing       landing     = new Landing      ();
            public Challenge     challenge   = new Challenge  ();
		}
		
        [Serializable]
        public class RM
        {
            [Serializable]
            public class Landing
            {
                public RML_SceneStateStableEnum                 sceneState = RML_SceneState.Arrival;
                
                public bool                                     bossDialogueComplete      ;
                public bool                                     hasFlowerCounter          ;
            }

            /// <summary>
            /// RM is the only biome whose gum state sits in a Shop section instead of Landing, so
            /// RM landing has no gumState field.
            /// </summary>
            [Serializable]
            public class Shop
            {
                public RMS_Gum.State                            gumState                  ;
            }

            [Serializable]
            public class Race
            {
                /// <summary>
                /// A plain int starting at 0; read as a bit mask it can hold at most 32 separate
                /// flags.
                /// </summary>
                public int                                      flowersDoneMask           ;
            }
            
            [Serializable]
            public class Challenge
            {
                public bool                    isComplete    ;
            }
            
            public Landing       landing     = new Landing   ();
            public Shop          shop        = new Shop   ();
            public Race          race        = new Race      ();
            public Challenge     challenge   = new Challenge  ();
        }
        
        [Serializable]
        public class KC
        {
            [Serializable]
            public class Landing
            {
                public KCL_SceneStateStableEnum                 sceneState = KCL_SceneState.Arrival;
               
               
                public KCL_Gum.State                            gumState                  ;
               
                public bool                                     bossDialogueComplete      ;
                /// <summary>
                /// Starts false, so a new record begins with it off.
                /// </summary>
                public bool                                     canKettleBoil             ;
            }
            
            [Serializable]
            public class Challenge
            {
                public bool                    isComplete    ;
            }
            
            public Landing       landing     = new Landing   ();
            public Challenge     challenge   = new Challenge  ();
        }

        [Serializable]
        public class DD
        {
            [Serializable]
            public class Landing
            {
                public DDL_SceneStateStableEnum               sceneState = DDL_SceneState.Arrival;
                
                
                /// <summary>
                /// Unlike the scene state, carDialogueState is a plain enum without the stable
                /// wrapper, starting at its zero value.
                /// </summary>
                public DDL_CarDialogueState                   carDialogueState                ;
                public DDL_Gum.State                          gumState                ;
                
                public bool                         carRestored          ;
                public bool                         bossDialogueComplete ;
            }
            
            /// <summary>
            /// DD's challenge is the only one holding both a scene state and an isComplete flag,
            /// and the two are stored independently.
            /// </summary>
            [Serializable]
            public class Challenge
            {
                public DDE_SceneState      state  ;
                
                public bool                isComplete    ;
            }

            public Landing          landing     = new Landing   ();
            public Challenge        challenge   = new Challenge  ();
        }
        
        [Serializable]
        public class SW
        {
            [Serializable]
            public class Landing
            {
                public SWL_SceneStateStableEnum                 sceneState = SWL_SceneState.Arrival;
                
                
                public SWL_Gum.State                            gumState                  ;
                
                public bool                                     bossDialogueComplete      ;
                
                /// <summary>
                /// SW landing adds a girlfriend dialogue flag beside the shared boss flag.
                /// </summary>
                public bool                                     girlfriendDialogueComplete      ;
            }
            
            [Serializable]
            public class Challenge
            {
                public bool                    isComplete    ;
            }
            
            public Landing       landing     = new Landing   ();
            public Challenge     challenge   = new Challenge  ();
        }
        
        /// <summary>
        /// FB has a Landing section only, so no challenge or race data is kept for it.
        /// </summary>
        [Serializable]
        public class FB
        {
            [Serializable]
            public class Landing
            {
                public FBL_SceneStateStableEnum              sceneState = FBL_SceneState.Arrival;
                
                
                public FBL_Gum.State                         gumState                 ;
                
                /// <summary>
                /// A single x coordinate defaulting to 0; no y is stored.
                /// </summary>
                public float                                 gumPositionX          ;
            }
            
            public Landing          landing     = new Landing   ();
        }
	}
}
