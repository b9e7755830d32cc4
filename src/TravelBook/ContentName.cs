/*
 * Forty content names in eight groups of five, each group keyed by a two-letter prefix:
 * Prehistory, Postcard, then three Photo entries. Group k starts at 5k, so WF_Prehistory is 5 and
 * SW_Prehistory is 35; inserting an entry shifts every later value.
 */
namespace TravelBook
{
    public enum ContentName
    {
        NF_Prehistory,
        NF_Postcard,
        NF_Photo_Landing,
        NF_Photo_DeadTree,
        NF_Photo_Event,
        WF_Prehistory,
        WF_Postcard,
        WF_Photo_Sleeper,
        WF_Photo_Lake,
        WF_Photo_Boss,
        GF_Prehistory,
        GF_Postcard,
        GF_Photo_Rock,
        GF_Photo_Event,
        GF_Photo_Boss,
        ST_Prehistory,
        ST_Postcard,
        ST_Photo_TornadoWeather,
        ST_Photo_Witchdoctor,
        ST_Photo_Event,
        RM_Prehistory,
        RM_Postcard,
        RM_Photo_Event,
        RM_Photo_Parrots,
        RM_Photo_Boss,
        KC_Prehistory,
        KC_Postcard,
        KC_Photo_Beetle,
        KC_Photo_LavaLake,
        KC_Photo_Event,
        DD_Prehistory,
        DD_Postcard,
        DD_Photo_Battery,
        DD_Photo_Event,
        DD_Photo_Boss,
        SW_Prehistory,
        SW_Postcard,
        SW_Photo_Flowers,
        SW_Photo_Yeties,
        SW_Photo_Event,
    }
}
