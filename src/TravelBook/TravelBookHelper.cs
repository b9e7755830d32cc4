/*
 * Classifies travel book contents with fixed switch tables. Each of eight biomes owns a prehistory
 * entry, a postcard and three photos. The tables give a content's type, its biome, a biome's
 * postcard, the contents a biome must have and the photos it needs before its boss. CapturePhoto
 * snapshots the current game state into a photo record, using the private spot table only to
 * decide which pet, if any, appears in it. Names missing from a table fall to a fixed default, so
 * every switch must list a content for it to be classified.
 */
using System.Collections.Generic;

namespace TravelBook
{
    public class TravelBookHelper
    {
        /// <summary>
        /// Gives the pet that last ran in the race, or PetName.NONE when there is no race manager
        /// or it has no pet controller.
        /// </summary>
        private static PetName lastRaceRunningPetName
        {
            get
            {
                // Each link is null-checked, so when no race manager exists this returns NONE
                // instead of throwing.
                BaseRaceManager baseRaceManager = BaseRaceManager.I;
                if (null != baseRaceManager)
                {
                    Race.RacePetController racePetController = baseRaceManager.petController;
                    if (null != racePetController)
                    {
                        return racePetController.lastRunningPet;
                    }
                }
                return PetName.NONE;
            }
        }

        /// <summary>
        /// Skin, car and whether the bro state is Active are all read at call time, so the record
        /// reflects the moment of capture rather than any later change.
        /// </summary>
        public static TravelBookInternal.TravelBookPhotoData CapturePhoto(ContentName contentName, NPCName npcName = NPCName.NONE)
        {
            PetName petName = PetName.NONE;
            // The scene check comes first: inside a race the content's spot is ignored, and the
            // last running pet is used even for Other spots such as a prehistory entry.
            SceneType currentSceneType = SceneLoadManager.I.currentSceneType;
            if (SceneType.Race == currentSceneType)
            {
                petName = lastRaceRunningPetName;
            }
            else
            {
                // Outside a race only Race spots pull in the currently selected pet. For example,
                // NF_Photo_DeadTree takes the selected pet, while NF_Photo_Landing, an Other spot,
                // keeps PetName.NONE.
                ContentSpot contentSpot = GetContentSpot(contentName);
                if (ContentSpot.Race == contentSpot)
                {
                    petName = PetManager.I.selectedPetName;
                }
            }

            ChuSkinNameStableEnum chuSkinName = SaveManager.I.activeSlot.chuSkinName;
            CarName carName = CarManager.I.carName;
            // Only BroState.Active counts; any other bro state stores false.
            bool isBroActive = BroManager.I.state == BroState.Active;

            // npcName is passed through unchanged and defaults to NPCName.NONE when the caller
            // names no NPC.
            return new TravelBookInternal.TravelBookPhotoData(contentName, chuSkinName, carName, petName, npcName, isBroActive);
        }

        /// <summary>
        /// Sorts each listed content into Prehistory, Postcard or Photo; 24 photo names, three per
        /// biome, are listed. Any value not listed returns Undefined, which makes
        /// TravelBookServer.TryGetPhoto and TravelBookManager.UnlockPhoto(ContentName) reject it.
        /// </summary>
        public static ContentType GetContentType(ContentName contentName)
        {
            switch (contentName)
            {
                case ContentName.NF_Prehistory:
                case ContentName.WF_Prehistory:
                case ContentName.GF_Prehistory:
                case ContentName.ST_Prehistory:
                case ContentName.RM_Prehistory:
                case ContentName.KC_Prehistory:
                case ContentName.DD_Prehistory:
                case ContentName.SW_Prehistory:
                    return ContentType.Prehistory;

                case ContentName.NF_Postcard:
                case ContentName.WF_Postcard:
                case ContentName.GF_Postcard:
                case ContentName.ST_Postcard:
                case ContentName.RM_Postcard:
                case ContentName.KC_Postcard:
                case ContentName.DD_Postcard:
                case ContentName.SW_Postcard:
                    return ContentType.Postcard;

                case ContentName.NF_Photo_Landing:
                case ContentName.NF_Photo_DeadTree:
                case ContentName.NF_Photo_Event:
                case ContentName.WF_Photo_Sleeper:
                case ContentName.WF_Photo_Lake:
                case ContentName.WF_Photo_Boss:
                case ContentName.GF_Photo_Rock:
                case ContentName.GF_Photo_Event:
                case ContentName.GF_Photo_Boss:
                case ContentName.ST_Photo_TornadoWeather:
                case ContentName.ST_Photo_Witchdoctor:
                case ContentName.ST_Photo_Event:
                case ContentName.RM_Photo_Event:
                case ContentName.RM_Photo_Parrots:
                case ContentName.RM_Photo_Boss:
                case ContentName.KC_Photo_Beetle:
                case ContentName.KC_Photo_LavaLake:
                case ContentName.KC_Photo_Event:
                case ContentName.DD_Photo_Battery:
                case ContentName.DD_Photo_Event:
                case ContentName.DD_Photo_Boss:
                case ContentName.SW_Photo_Flowers:
                case ContentName.SW_Photo_Yeties:
                case ContentName.SW_Photo_Event:
                    return ContentType.Photo;
            }

            return ContentType.Undefined;
        }

        /// <summary>
        /// Maps each content to its biome by its prefix group, five names per biome. A value not
        /// listed falls through to NightForest, so this result cannot tell an unknown name from a
        /// real NightForest content.
        /// </summary>
        public static BiomeName GetBiomeName(ContentName contentName)
        {
            switch (contentName)
            {
                case ContentName.NF_Prehistory:
                case ContentName.NF_Postcard:
                case ContentName.NF_Photo_Landing:
                case ContentName.NF_Photo_DeadTree:
                case ContentName.NF_Photo_Event:
                    return BiomeName.NightForest;

                case ContentName.WF_Prehistory:
                case ContentName.WF_Postcard:
                case ContentName.WF_Photo_Sleeper:
                case ContentName.WF_Photo_Lake:
                case ContentName.WF_Photo_Boss:
                    return BiomeName.WinterForest;

                case ContentName.GF_Prehistory:
                case ContentName.GF_Postcard:
                case ContentName.GF_Photo_Rock:
                case ContentName.GF_Photo_Event:
                case ContentName.GF_Photo_Boss:
                    return BiomeName.GreenForest;

                case ContentName.ST_Prehistory:
                case ContentName.ST_Postcard:
                case ContentName.ST_Photo_TornadoWeather:
                case ContentName.ST_Photo_Witchdoctor:
                case ContentName.ST_Photo_Event:
                    return BiomeName.Steppe;

                case ContentName.RM_Prehistory:
                case ContentName.RM_Postcard:
                case ContentName.RM_Photo_Event:
                case ContentName.RM_Photo_Parrots:
                case ContentName.RM_Photo_Boss:
                    return BiomeName.RockyMountains;

                case ContentName.KC_Prehistory:
                case ContentName.KC_Postcard:
                case ContentName.KC_Photo_Beetle:
                case ContentName.KC_Photo_LavaLake:
                case ContentName.KC_Photo_Event:
                    return BiomeName.KeleCity;

                case ContentName.DD_Prehistory:
                case ContentName.DD_Postcard:
                case ContentName.DD_Photo_Battery:
                case ContentName.DD_Photo_Event:
                case ContentName.DD_Photo_Boss:
                    return BiomeName.DustyDesert;

                case ContentName.SW_Prehistory:
                case ContentName.SW_Postcard:
                case ContentName.SW_Photo_Flowers:
                case ContentName.SW_Photo_Yeties:
                case ContentName.SW_Photo_Event:
                    return BiomeName.Swamp;
            }

            return BiomeName.NightForest;
        }

        /// <summary>
        /// Inverse of the postcard rows of GetBiomeName. An unlisted biome yields NF_Postcard,
        /// matching GetBiomeName's NightForest fallback; TravelBookManager uses this to turn
        /// postcard events and posted checks into content names.
        /// </summary>
        public static ContentName GetPostcardName(BiomeName biomeName)
        {
            switch (biomeName)
            {
                case BiomeName.NightForest:
                    return ContentName.NF_Postcard;
                case BiomeName.WinterForest:
                    return ContentName.WF_Postcard;
                case BiomeName.GreenForest:
                    return ContentName.GF_Postcard;
                case BiomeName.Steppe:
                    return ContentName.ST_Postcard;
                case BiomeName.RockyMountains:
                    return ContentName.RM_Postcard;
                case BiomeName.KeleCity:
                    return ContentName.KC_Postcard;
                case BiomeName.DustyDesert:
                    return ContentName.DD_Postcard;
                case BiomeName.Swamp:
                    return ContentName.SW_Postcard;
            }

            return ContentName.NF_Postcard;
        }

        /// <summary>
        /// Lazy iterator: each biome yields its prehistory entry and all three of its photos, four
        /// names in all, but never its postcard. An unlisted biome yields nothing, because the
        /// switch falls straight to yield break. The sequence is rebuilt on each enumeration, so
        /// callers can enumerate it more than once.
        /// </summary>
        public static IEnumerable<ContentName> GetMustHaveContentsNames(BiomeName biomeName)
        {
            switch (biomeName)
            {
                case BiomeName.NightForest:
                    yield return ContentName.NF_Prehistory;
                    yield return ContentName.NF_Photo_Landing;
                    yield return ContentName.NF_Photo_DeadTree;
                    yield return ContentName.NF_Photo_Event;
                    break;

                case BiomeName.WinterForest:
                    yield return ContentName.WF_Prehistory;
                    yield return ContentName.WF_Photo_Lake;
                    yield return ContentName.WF_Photo_Sleeper;
                    yield return ContentName.WF_Photo_Boss;
                    break;

                case BiomeName.GreenForest:
                    yield return ContentName.GF_Prehistory;
                    yield return ContentName.GF_Photo_Rock;
                    yield return ContentName.GF_Photo_Event;
                    yield return ContentName.GF_Photo_Boss;
                    break;

                case BiomeName.Steppe:
                    yield return ContentName.ST_Prehistory;
                    yield return ContentName.ST_Photo_TornadoWeather;
                    yield return ContentName.ST_Photo_Witchdoctor;
                    yield return ContentName.ST_Photo_Event;
                    break;

                case BiomeName.RockyMountains:
                    yield return ContentName.RM_Prehistory;
                    yield return ContentName.RM_Photo_Event;
                    yield return ContentName.RM_Photo_Parrots;
                    yield return ContentName.RM_Photo_Boss;
                    break;

                case BiomeName.KeleCity:
                    yield return ContentName.KC_Prehistory;
                    yield return ContentName.KC_Photo_Beetle;
                    yield return ContentName.KC_Photo_LavaLake;
                    yield return ContentName.KC_Photo_Event;
                    break;

                case BiomeName.DustyDesert:
                    yield return ContentName.DD_Prehistory;
                    yield return ContentName.DD_Photo_Battery;
                    yield return ContentName.DD_Photo_Event;
                    yield return ContentName.DD_Photo_Boss;
                    break;

                case BiomeName.Swamp:
                    yield return ContentName.SW_Prehistory;
                    yield return ContentName.SW_Photo_Flowers;
                    yield return ContentName.SW_Photo_Yeties;
                    yield return ContentName.SW_Photo_Event;
                    break;
            }

            // Reached after any case's break, and directly for unlisted biomes, ending the
            // sequence.
            yield break;
        }

        /// <summary>
        /// Yields the part of a biome's photo set that comes before its boss; no Boss photo is ever
        /// returned. The count differs per biome, from three for NightForest, Steppe and KeleCity
        /// down to one for Swamp, SW_Photo_Flowers. An unlisted biome yields an empty sequence.
        /// </summary>
        public static IEnumerable<ContentName> GetMustHaveBeforeBossPhotosNames(BiomeName biomeName)
        {
            switch (biomeName)
            {
                case BiomeName.NightForest:
                    yield return ContentName.NF_Photo_Landing;
                    yield return ContentName.NF_Photo_DeadTree;
                    yield return ContentName.NF_Photo_Event;
                    break;

                case BiomeName.WinterForest:
                    yield return ContentName.WF_Photo_Lake;
                    yield return ContentName.WF_Photo_Sleeper;
                    break;

                case BiomeName.GreenForest:
                    yield return ContentName.GF_Photo_Rock;
                    yield return ContentName.GF_Photo_Event;
                    break;

                case BiomeName.Steppe:
                    yield return ContentName.ST_Photo_TornadoWeather;
                    yield return ContentName.ST_Photo_Witchdoctor;
                    yield return ContentName.ST_Photo_Event;
                    break;

                case BiomeName.RockyMountains:
                    yield return ContentName.RM_Photo_Event;
                    yield return ContentName.RM_Photo_Parrots;
                    break;

                case BiomeName.KeleCity:
                    yield return ContentName.KC_Photo_Beetle;
                    yield return ContentName.KC_Photo_LavaLake;
                    yield return ContentName.KC_Photo_Event;
                    break;

                case BiomeName.DustyDesert:
                    yield return ContentName.DD_Photo_Battery;
                    yield return ContentName.DD_Photo_Event;
                    break;

                case BiomeName.Swamp:
                    yield return ContentName.SW_Photo_Flowers;
                    break;
            }
            yield break;
        }

        /// <summary>
        /// Splits contents into Race and Other for CapturePhoto's pet choice. Every prehistory and
        /// postcard entry, NF_Photo_Landing, and each biome's Event photo except NF_Photo_Event are
        /// Other. The remaining photos, including every Boss photo, are Race. Unlisted values
        /// default to Other, which means no pet outside the Race scene.
        /// </summary>
        private static ContentSpot GetContentSpot(ContentName contentName)
        {
            switch (contentName)
            {
                case ContentName.NF_Prehistory:
                case ContentName.NF_Postcard:
                case ContentName.NF_Photo_Landing:
                case ContentName.WF_Prehistory:
                case ContentName.WF_Postcard:
                case ContentName.GF_Prehistory:
                case ContentName.GF_Postcard:
                case ContentName.GF_Photo_Event:
                case ContentName.ST_Prehistory:
                case ContentName.ST_Postcard:
                case ContentName.ST_Photo_Event:
                case ContentName.RM_Prehistory:
                case ContentName.RM_Postcard:
                case ContentName.RM_Photo_Event:
                case ContentName.KC_Prehistory:
                case ContentName.KC_Postcard:
                case ContentName.KC_Photo_Event:
                case ContentName.DD_Prehistory:
                case ContentName.DD_Postcard:
                case ContentName.DD_Photo_Event:
                case ContentName.SW_Prehistory:
                case ContentName.SW_Postcard:
                case ContentName.SW_Photo_Event:
                    return ContentSpot.Other;

                case ContentName.NF_Photo_DeadTree:
                case ContentName.NF_Photo_Event:
                case ContentName.WF_Photo_Sleeper:
                case ContentName.WF_Photo_Lake:
                case ContentName.WF_Photo_Boss:
                case ContentName.GF_Photo_Rock:
                case ContentName.GF_Photo_Boss:
                case ContentName.ST_Photo_TornadoWeather:
                case ContentName.ST_Photo_Witchdoctor:
                case ContentName.RM_Photo_Parrots:
                case ContentName.RM_Photo_Boss:
                case ContentName.KC_Photo_Beetle:
                case ContentName.KC_Photo_LavaLake:
                case ContentName.DD_Photo_Battery:
                case ContentName.DD_Photo_Boss:
                case ContentName.SW_Photo_Flowers:
                case ContentName.SW_Photo_Yeties:
                    return ContentSpot.Race;
            }

            return ContentSpot.Other;
        }
    }
}
