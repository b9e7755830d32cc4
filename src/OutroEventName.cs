/*
 * Names fifteen outro events; values follow declaration order from zero, so inserting a member
 * renumbers every member after it.
 */
using UnityEngine;

public enum OutroEventName
{
    ChuNoticedCrowman,
    ChuBeganWalkToCrowman,
    CrowmanWokeUp,
    CrowmanRaisedHead,
    CrowmanLoweredHead,
    ChuHeardEnvironmentOceanSounds,
    ChuTurnedAroundToOcean,
    ChuTriedToGetUpCrowman,
    CrowmanStoodUp,
    ChuBeganWalkToTheBeach,
    EnvironmentChangedToWarm,
    EnvironmentChangedToCold,
    CrowmanBubbleDistortionIncreased,
    ChuTurnedAroundToCrowman,
    ChuLookedAtCamera,
}
