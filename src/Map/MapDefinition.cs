/*
 * Data classes filled from JSON for a map and its towns. A town also computes how long travel to
 * it takes.
 */
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Melvania.RpgSimGame.Map {

    [Serializable]
    public class MapDefinition {

        #region Variables
#pragma warning disable CS0649 // Felt field soha nem kap értéket, mert JSON-ból jön
        public string MapName;
        public string StartingTown;
        public string EndDungeon;
        public int MasterSeed;
        public List<DungeonDefinition> Dungeons;
        public List<TownDefinition> Towns;
        public List<Item> Items;
#pragma warning restore CS0649
        #endregion
    }

    [Serializable]
    public class TownDefinition {

        #region Variables
#pragma warning disable CS0649 // Felt field soha nem kap értéket, mert JSON-ból jön
        public string Id;
        public string Name;
        public float PosX;
        public float PosY;
        public List<String> Dungeons;
        public List<String> NeighbourTowns;
        public string Template;
        public List<BuildingDefinition> Buildings;
        public int Seed;
        public int LevelRestriction;
        public string DungeonRestriction;
#pragma warning restore CS0649
        #endregion

        /// <summary>
        /// Averages the levels of the town's dungeons with integer division, then computes
        /// 80·1.13^avg clamped to 30–5400, divided by 5 if the player has traveled there, rounded
        /// up. Levels 3 and 6 average 4, which gives 130.44, so 131, or 27 if traveled. Dungeons
        /// must be non-empty, since a zero count throws DivideByZeroException, and every id must
        /// exist in currentMap.Dungeons.
        /// </summary>
        public int TravelDurationTo(Player player, MapDefinition currentMap) {

            int level = 0;
            Dungeons.ForEach(x => level += currentMap.Dungeons.First(y => y.Id == x).Level);
            level /= Dungeons.Count;

            float duration = 80f * Mathf.Pow(1.13f, level);
            duration = Mathf.Clamp(duration, 30, 5400);
            if (player.TraveledTowns.Contains(Id)) {
                duration /= 5;
            }
            return Mathf.CeilToInt(duration);
        }
    }
}
