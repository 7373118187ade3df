/*
 * Plain data classes filled from JSON for buildings, dungeon rooms, companion drops and dungeons.
 * A dungeon also computes how long a crawl lasts for a given player.
 */
using Melvania.RpgSimGame.Entity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Melvania.RpgSimGame.Map {

    [Serializable]
    public class BuildingDefinition {

        public string Id;
        public string Name;
        public string Type;
        public string Data;
        public int Seed;
        public int Level;

        /// <summary>
        /// Parses the Type string on every access. Enum.Parse is case-sensitive here and throws
        /// ArgumentException when no BuildingType name matches.
        /// </summary>
        public BuildingType TypeVal {
            get { 
                return (BuildingType)Enum.Parse(typeof(BuildingType), Type);
            }
        }
    }

    [Serializable]

    public class DungeonRoomDefinition {

        #region Variables
#pragma warning disable CS0649 // Felt field soha nem kap értéket, mert JSON-ból jön
        public List<String> Mobs;
#pragma warning restore CS0649
        #endregion
    }

    [Serializable]
    public class DungeonCompanionDrop {
        #region Variables
#pragma warning disable CS0649 // Felt field soha nem kap értéket, mert JSON-ból jön
        public string CompanionId;
        public float DropRate;
#pragma warning restore CS0649
        #endregion
    }

    [Serializable]
    public class DungeonDefinition {

        #region Variables
#pragma warning disable CS0649 // Felt field soha nem kap értéket, mert JSON-ból jön
        public string Id;
        public string Name;
        public float PosX;
        public float PosY;
        public List<DungeonRoomDefinition> DungeonRooms;
        public int Level;
        public int Duration;
        public List<DungeonCompanionDrop> CompanionDrops;
        public bool IsBoss;
#pragma warning restore CS0649
        #endregion

        /// <summary>
        /// Duration is 50·1.11^Level seconds, clamped to 10–1800, divided by 5 for completed
        /// dungeons and rounded up. Level 10 gives 141.97, so 142, or 29 when completed. The upper
        /// clamp is reached from level 35. The clamp runs before the division, so repeat runs can
        /// go below 10 s.
        /// </summary>
        public int GetCrawlDuration(Player player) {
            float duration = 50f * Mathf.Pow(1.11f, Level);
            duration = Mathf.Clamp(duration, 10, 1800);
            if (player.CompletedDungeons.Contains(Id)) {
                duration /= 5;
            }
            return Mathf.CeilToInt(duration);

        }
    }
}
