/*
 * Holds the save state for one player: the hero, inventory, currency, companions, progress lists
 * and flags. Gear changes go through the hero against this inventory, and XP gains turn levels
 * into train points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Map;
using UnityEngine;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public class Player
    {
        public Hero Hero;
        public string CurrentMapName;
        public string CurrentTown;
        public int Credits;
        public List<string> BoughtItems;
        public List<Item> Inventory;
        public int TrainPoints;
        public Game.WaitInfo WaitInfo;
        public List<string> DiscoveredDungeons;
        public List<Companion> Companions;
        public List<string> DungeonCompanions;
        public Dictionary<BuildingType, bool> BuildingTutCheck;
        public List<string> CompletedDungeons;
        public List<string> TraveledTowns;
        public List<DateTime> AdWatchTimes;
        public bool ShownRatePrompt;
        public int CameFromVersion;

        /// <summary>
        /// Lazily filters the companions whose Id appears in DungeonCompanions, re-evaluating on
        /// each enumeration.
        /// </summary>
        public IEnumerable<Companion> DungeonParty => Companions.Where(x => DungeonCompanions.Contains(x.Id));

        public void EquipGear(Item item)
        {
            Hero.EquipGear(item, Inventory);
        }

        public void UnequipGear(Item item)
        {
            Hero.UnequipGear(item, Inventory);
        }

        public bool UseItem(Item item)
        {
            foreach (var attrReq in item.AttrReqs)
            {
                if (!attrReq.Check(Hero))
                {
                    // A failed requirement returns false and keeps the item in the inventory.
                    return false;
                }
            }

            // A scroll teaches its skill only once. Any item that passes the requirements is
            // consumed, whether or not it taught anything.
            if (item.TypeVal == ItemType.Scroll && !Hero.KnownSkills.Any(x => x == item.ScrollSkillLearn))
            {
                Hero.KnownSkills.Add(item.ScrollSkillLearn);
            }

            Inventory.Remove(item);
            return true;
        }

        public int GainXp(int xp)
        {
            var trainGain = Hero.GainXp(xp);
            // Each level gained gives one train point.
            TrainPoints += trainGain;

            return trainGain;
        }
    }
}
