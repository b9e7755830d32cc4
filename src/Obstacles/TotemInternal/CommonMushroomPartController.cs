/*
 * Turns a mushroom part's collapse into money and a static event, but only for vehicle or bumper
 * hits.
 */
using System;
using DALRITRO.Utilities;
using UnityEngine;

namespace Obstacles.TotemInternal
{
    public class CommonMushroomPartController : MonoBehaviour
    {
        /// <summary>
        /// Static, so listeners hear hits from every controller.
        /// </summary>
        public static event Action<int> onHit;

        public void OnHit(int mushroomCount, BaseTotemObstacle.PartCollapseType collapseType)
        {
            switch (collapseType)
            {
                case BaseTotemObstacle.PartCollapseType.Vehicle:
                case BaseTotemObstacle.PartCollapseType.Bumper:
                    UnityAutoSingleton<ItemManager, UnityAutoSingleton.ImmortalAspect>.I.AddMoney(mushroomCount);
                    onHit.InvokeSafe(mushroomCount);
                    break;
            }
        }
    }
}
