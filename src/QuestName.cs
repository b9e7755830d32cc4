using UnityEngine;
using BitStrap;

/// <summary>
/// Identifier of the quest inside the game.
/// 
/// </summary>
public enum QuestName
{
    #region NightForest
    /// <summary>
    /// The first member of each area group carries the group's Header attribute, so adding a quest
    /// at the head of a group means moving the attribute onto it.
    /// </summary>
    [Header("NightFotest")]
    NF_Mushrooms,
    NF_RareTrees,
    NF_DeadTrees,
    NF_Saplings,
    NF_Chuchunia,
    #endregion


    #region WinterForest
    /// <summary>
    /// Space adds a gap before this group's header; only the first group lacks it.
    /// </summary>
    [Space, Header("WinterFotest")]
    WF_Ashberries,
    WF_Sleepers,
    WF_Snowmen,
    WF_Hares,
    WF_Crow,
    WF_Blueberries,
    #endregion


    #region GrassField
    [Space, Header("GrassField")]
    GF_Frogs,
    GF_BearHouses,
    GF_Fawns,
    GF_Hares,
    GF_Bear,
    #endregion


    #region SnowyTown
    [Space, Header("SnowyTown")]
    ST_Billboards,
    ST_Dew,
    ST_Hat,
    ST_Pants,
    ST_Tornado,
    #endregion

    
    #region RockyMountain
    [Space, Header("RockyMountain")]
    RM_Sticks,
    RM_BlackSlime,
    RM_Salt,
    RM_Feathers,
    RM_Eye,
    RM_Flowers,
    #endregion


    #region KineticCrater
    [Space, Header("KineticCrater")]
    KC_MushroomJuice,
    KC_Spices,
    KC_BeetleSlime,
    KC_Guano,
    KC_Giant,
    #endregion


    #region DazzlingDesert
    [Space, Header("DazzlingDesert")]
    DD_CactusJuice,
    DD_Rain,
    DD_Battery,
    DD_Promise,
    DD_TitansClash,
    #endregion


    #region SwampyWasteland
    [Space, Header("SwampyWasteland")]
    SW_Gifts,
    SW_Flowers,
    SW_Mint,
    SW_Girlfriend,
    SW_Lovers,
    #endregion


    #region FluffyBorealis
    /// <summary>
    /// FluffyBorealis holds a single quest, FB_Crow, at value 42.
    /// </summary>
    [Space, Header("FluffyBorealis")]
    FB_Crow,
    #endregion

    /// <summary>
    /// COUNT follows FB_Crow at 42, so it equals 43, the number of quests declared before it.
    /// </summary>
    COUNT,
    /// <summary>
    /// NONE sits past COUNT at 44, so loops bounded by COUNT exclude it.
    /// </summary>
    NONE,
}
