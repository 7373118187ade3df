/*
 * A player-side combatant with primary stats, equipped gear per slot and learned skills. Stats
 * feed attribute mods through ApplyStats, and gear adds or removes its own mods when equipped or
 * unequipped. XP gains raise the level along a rising requirement curve. Gear slots are keyed by
 * the item's Type string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Game;
using UnityEngine;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public class Hero : EntityBase
    {
        public string NickName;
        public Dictionary<string, int> Stats;
        public Dictionary<string, Item> Gear;
        public List<string> KnownSkills;
        public int Xp;

        /// <summary>
        /// Truncated 100 × 1.1^Level: 100 at level 0, 110 at level 1, 161 at level 5.
        /// </summary>
        public int NextLevelReqXp => (int)(100 * Mathf.Pow(1.1f, Level));

        public override string StageName => NickName;

        public Item GetGear(string itemType)
        {
            if (Gear.ContainsKey(itemType)) return Gear[itemType];

            return null;
        }

        public override bool CanUse(Skill skill)
        {
            // Every tag in TagReqs must appear on at least one equipped item; an empty TagReqs
            // passes.
            var hasReq = skill.TagReqs.All(x => Gear.Any(y => y.Value.Tags.Contains(x)));
            return base.CanUse(skill) && hasReq;
        }

        public override EntityBase Clone()
        {
            var to = new Hero();
            SetBase(to);

            to.Stats = new Dictionary<string, int>();
            foreach (var x in Stats)
            {
                to.Stats.Add(x.Key, x.Value);
            }

            to.Gear = new Dictionary<string, Item>();
            foreach (var x in Gear)
            {
                to.Gear.Add(x.Key, x.Value.Clone());
            }

            to.KnownSkills = new List<string>();
            if (KnownSkills != null)
            {
                foreach (var x in KnownSkills)
                {
                    to.KnownSkills.Add(x);
                }
            }

            to.NickName = NickName;

            return to;
        }

        /// <summary>
        /// Get-or-create keeps one mod per source id and overwrites its Value, so repeated calls
        /// don't stack. Strength, Vitality, Dexterity and Intelligence must all be in Stats or the
        /// indexer throws. Dexterity 10 gives Speed +0.5 and CritChance +0.05.
        /// </summary>
        public void ApplyStats()
        {
            var strMod = Attrs.Edit("PhysicalMod").Mods.Edit("StrMod", AttrModType.Direct);
            strMod.Value = Stats["Strength"] * 2;

            var vitMod = Attrs.Edit("Health").Mods.Edit("VitMod", AttrModType.Direct);
            vitMod.Value = Stats["Vitality"] * 5;

            var dexSpeedMod = Attrs.Edit("Speed").Mods.Edit("DexMod", AttrModType.Direct);
            dexSpeedMod.Value = Stats["Dexterity"] * 0.05f;

            var dexCritMod = Attrs.Edit("CritChance").Mods.Edit("DexMod", AttrModType.Direct);
            dexCritMod.Value = Stats["Dexterity"] * 0.005f;

            var intModDark = Attrs.Edit("DarkMod").Mods.Edit("IntMod", AttrModType.Direct);
            intModDark.Value = Stats["Intelligence"] * 2;

            var intModHeal = Attrs.Edit("HealMod").Mods.Edit("HealMod", AttrModType.Direct);
            intModHeal.Value = Stats["Intelligence"] * 1;
        }

        public virtual int GainXp(int xp)
        {
            Xp += xp;
            int levelGain = 0;
            // The requirement is reread after each level because it depends on Level. From level 0
            // with no XP, gaining 250 XP passes 100, then 110, and stops at level 2 with 40 XP,
            // returning 2.
            while (Xp >= NextLevelReqXp)
            {
                Xp -= NextLevelReqXp;
                AdjustToLevel(Level + 1);
                levelGain++;
            }

            return levelGain;
        }

        public void EquipGear(Item item, List<Item> inventory)
        {
            foreach (var attrReq in item.AttrReqs)
            {
                // A single failed requirement leaves both gear and inventory untouched.
                if (!attrReq.Check(this)) return;
            }

            inventory.Remove(item);
            var currentItem = GetGear(item.Type);
            // The displaced item's mods come off before the new item's mods go on, and the
            // displaced item goes back to the inventory.
            if (currentItem != null)
            {
                currentItem.Unaffect(Attrs);
                inventory.Add(currentItem);
            }

            Gear[item.Type] = item;
            item.Affect(Attrs);

            // A two-handed weapon and an offhand can't be worn together: equipping either one
            // sends the other back to the inventory.
            if (item.TypeVal == ItemType.Weapon && item.Tags.Contains("Two-Handed"))
            {
                var offHand = GetGear(ItemType.Offhand.ToString());
                if (offHand != null)
                {
                    offHand.Unaffect(Attrs);
                    inventory.Add(offHand);
                    Gear.Remove(offHand.Type);
                }
            }

            if (item.TypeVal == ItemType.Offhand)
            {
                var weapon = GetGear(ItemType.Weapon.ToString());
                if (weapon != null && weapon.Tags.Contains("Two-Handed"))
                {
                    weapon.Unaffect(Attrs);
                    inventory.Add(weapon);
                    Gear.Remove(weapon.Type);
                }
            }
        }

        /// <summary>
        /// Strips the mods, adds the item to the inventory and empties its slot.
        /// </summary>
        public void UnequipGear(Item item, List<Item> inventory)
        {
            item.Unaffect(Attrs);
            inventory.Add(item);
            Gear.Remove(item.Type);
        }
    }
}
