/*
 * An enemy that, beyond the shared entity state, decides its own loot. DetermineDrops walks the
 * rarity tiers up to DropRarity, rolling one database drop and one generated drop per tier. It
 * then rolls each listed special drop independently. Database and generated drops are leveled to
 * the mob.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using UnityEngine;

namespace Melvania.RpgSimGame.Entity
{
    public class Mob : EntityBase
    {
        public Rarity DropRarity;
        public List<ItemDrop> SpecialDrops;
        public List<ItemType> RandDropTypes;

        public override EntityBase Clone()
        {
            var to = new Mob();
            SetBase(to);

            to.DropRarity = DropRarity;
            // SpecialDrops and RandDropTypes are shared with the source, not copied.
            to.SpecialDrops = SpecialDrops;
            to.RandDropTypes = RandDropTypes;

            return to;
        }

        public List<Item> DetermineDrops()
        {
            var ret = new List<Item>();

            // Tiers are cumulative: a Legendary mob rolls all four tiers, for up to eight items
            // before special drops. A DropRarity outside these four yields only special drops.
            if (DropRarity == Rarity.Common || DropRarity == Rarity.Rare || DropRarity == Rarity.Epic ||
                DropRarity == Rarity.Legendary)
            {
                var drop = DetermineDropForRarity(Rarity.Common);
                if (drop != null) ret.Add(drop);

                drop = DetermineRandDropForRarity(Rarity.Common);
                if (drop != null) ret.Add(drop);
            }

            if (DropRarity == Rarity.Rare || DropRarity == Rarity.Epic || DropRarity == Rarity.Legendary)
            {
                var drop = DetermineDropForRarity(Rarity.Rare);
                if (drop != null) ret.Add(drop);

                drop = DetermineRandDropForRarity(Rarity.Rare);
                if (drop != null) ret.Add(drop);
            }

            if (DropRarity == Rarity.Epic || DropRarity == Rarity.Legendary)
            {
                var drop = DetermineDropForRarity(Rarity.Epic);
                if (drop != null) ret.Add(drop);

                drop = DetermineRandDropForRarity(Rarity.Epic);
                if (drop != null) ret.Add(drop);
            }

            if (DropRarity == Rarity.Legendary)
            {
                var drop = DetermineDropForRarity(Rarity.Legendary);
                if (drop != null) ret.Add(drop);

                drop = DetermineRandDropForRarity(Rarity.Legendary);
                if (drop != null) ret.Add(drop);
            }

            if (SpecialDrops != null)
            {
                foreach (var specialDrop in SpecialDrops)
                {
                    // The roll never exceeds 0.99999, so a rate of 1 always passes and a rate of 0
                    // never does.
                    if (UnityEngine.Random.Range(0f, 0.99999f) < specialDrop.DropRate)
                    {
                        // First throws if the id isn't in the item database.
                        var got = BaseMonoBehaviour.Get<DatabaseController>().ItemDatabase.Items
                            .First(x => x.Id == specialDrop.ItemId).Clone();

                        ret.Add(got);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Rolls against the rarity's drop rate, then picks uniformly among database items of that
        /// rarity that share at least one drop tag with the mob's Tags. If there are no candidates,
        /// nothing drops.
        /// </summary>
        public Item DetermineDropForRarity(Rarity rarity)
        {
            var db = BaseMonoBehaviour.Get<DatabaseController>();

            var dropRate = GameConfig.DropRateForRarity(rarity);
            var dropPass = UnityEngine.Random.Range(0f, 0.99999f) < dropRate;

            if (!dropPass) return null;

            var got = db.ItemDatabase.Items
                .Where(x => x.RarityVal == rarity && x.DropTags.Any(y => Tags.Contains(y))).ToList();
            if (got.Count == 0) return null;

            // The int overload excludes its maximum, so the index stays within 0 to Count-1.
            var ret = got[UnityEngine.Random.Range(0, got.Count)].Clone();
            ret.AdjustToLevel(Level);
            return ret;
        }

        /// <summary>
        /// Builds a new item from a random seed, the current map's master seed, the allowed
        /// RandDropTypes, the rarity and the mob's Id, then levels it to the mob.
        /// </summary>
        public Item DetermineRandDropForRarity(Rarity rarity)
        {
            var rand = BaseMonoBehaviour.Get<RandomContentController>();
            var mapController = BaseMonoBehaviour.Get<MapController>();

            var dropRate = GameConfig.DropRateForRarity(DropRarity);
            var dropPass = UnityEngine.Random.Range(0f, 0.99999f) < dropRate;

            if (!dropPass) return null;

            var ret = rand.GenerateItem(UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue),
                mapController.CurrentMap.MasterSeed, RandDropTypes, rarity, Id);
            ret.AdjustToLevel(Level);

            return ret;
        }
    }
}
