/*
 * Builds a random equipment Item from integer seeds, so within a run the same seeds and arguments
 * give the same item. A stream seeded from seed picks the item type, any subtype tag and the name,
 * which is built from adjective and noun tables keyed by type or tag. A second stream, seeded from
 * the finished name and masterSeed, sets the rarity, the attribute modifiers and their scale, the
 * cost, the sprite and the flavor text. When a rarity is requested, names are rolled again until
 * one lands on it. Attribute and cost ranges come from GameConfig.RandomAttrConfigs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using UnityEngine;

namespace Melvania.RpgSimGame.Game
{
    public class RandomContentController : SingletonMonoBehaviour
    {
        /// <summary>
        /// Cached by Init and read only on the Scroll path of GenerateItem.
        /// </summary>
        private DatabaseController _databaseController;
        /// <summary>
        /// Generic prefix; a name gets one with chance 1 in 5 (nameRandom.Next(5) == 0), placed
        /// before any tag or type words.
        /// </summary>
        public string[] ItemAdjs = { "Fine", "Great", "Rough", "Ruthless", "HQ", "Cursed", "Demonic" };
        /// <summary>
        /// Type-keyed adjectives, used only when no tag supplied the noun; such a name takes one
        /// with chance 9 in 10. Every type that can reach that fallback (BodyArmor, HeadArmor
        /// without Mask, LegArmor, Ring) needs an entry here and in ItemNames, or the dictionary
        /// indexer throws KeyNotFoundException.
        /// </summary>
        public Dictionary<ItemType, string[]> ItemSpecialAdjs = new Dictionary<ItemType, string[]>
        {
            { ItemType.BodyArmor, new [] { "Rugged", "Leather", "Armored", "Sports", "Iron", "Half-Naked", "Cotton", "Torn", "Woolen", "Thin", "Dirty", "Assertive", "Big" } },
            { ItemType.HeadArmor, new [] { "Leather", "Baseball", "Sports", "Paper", "Torn", "Suggestive", "Dirty", "Spongy", "Squishy" } },
            { ItemType.LegArmor, new [] { "Long", "Short", "Armored", "Torn", "Scaled", "Shred", "Brand New", "Dirty", "Thin", "Woolen" } },
            { ItemType.Ring, new [] { "Lucky", "Gold", "Silver", "Bronze", "Pristine", "Shiny", "Rusty", "Plastic", "Perforated", "Big", "Small" } }
        };
        /// <summary>
        /// Tag-keyed adjectives; each tag on the item that has an entry gets its own 9 in 10 roll.
        /// Tags with no entry here, such as Firearm, Two-Handed or Axe, add no adjective.
        /// </summary>
        public Dictionary<string, string[]> TagSpecialAdjs = new Dictionary<string, string[]>
        {
            { "Melee", new [] { "Long", "Silver", "Sharp", "Piercing", "Slashing", "Rusted", "Plastic", "Shiny", "Short", "Pocket", "Keen", "Heavy" } },
            { "Pistol", new [] { ".35", ".37", "Long Nozzle", "ALFA", "AMT", "Automag", "Colt", "Nearly Jammed", "Rusted", "9mm", "10mm", ".45", "Hitman's" } },
            { "Machinegun", new [] { "Automatic", "Assault", "Rapid", "Semi-Auto", "Jammed", "Rusted", "M46", "AK40", "H1" } },
            { "Shotgun", new [] { "Pump-action", "Double-barrel", "Automatic", "Rusted", "Sawn-Off", "Pristine", "Combat", "M460", "HIT5" } },
            { "Relic", new [] { "Glass", "Wooden", "Purifying", "Shining", "Nostalgic", "Lucky", "Child's", "Folk", "Auspicial" } },
            { "Flashlight", new [] { "Bright", "Dim", "Flickering", "Low Battery", "Cracked" } }
        };
        /// <summary>
        /// Fallback nouns by type, paired with ItemSpecialAdjs.
        /// </summary>
        public Dictionary<ItemType, string[]> ItemNames = new Dictionary<ItemType, string[]>
        {
            { ItemType.BodyArmor, new [] { "Shirt", "Vest", "Tee Shirt", "Hoodie", "Jean Top", "Blouse", "Jacket", "Coat" } },
            { ItemType.HeadArmor, new [] { "Cap", "Hat", "Headgear", "Coif", "Chapeau", "Topee" } },
            { ItemType.LegArmor, new [] { "Leggings", "Pants", "Trousers", "Jeans", "Daks", "Slacks", "Pantaloons", "Britches" } },
            { ItemType.Ring, new [] { "Ring", "Collet" } },
        };
        /// <summary>
        /// Nouns by tag; any match marks the name as done and skips the type-based words. Every tag
        /// GenerateItem sets for Weapon and Offhand has an entry here, so those types never fall
        /// back to the type tables.
        /// </summary>
        public Dictionary<string, string[]> TagItemNames = new Dictionary<string, string[]>
        {
            { "Mask", new [] { "Mask", "Guise" } },
            { "Knife", new [] { "Knife", "Dagger", "Rod", "Blade", "Machete" } },
            { "Axe", new [] { "Axe", "Hatchet", "Chopper", "Cleaver" } },
            { "Pistol", new [] { "Pistol", "Magnum", "Handgun", "Revolver", "Gun", "Glock" } },
            { "Machinegun", new [] { "Machinegun", "Rifle" } },
            { "Shotgun", new [] { "Shotgun", "Scattergun" } },
            { "Relic", new [] { "Relic", "Charm", "Object", "Trophy", "Heirloom", "Memento" } },
            { "Flashlight", new [] { "Flashlight", "Lantern", "Torch", "Lamp" } },
        };
        /// <summary>
        /// Fallback sprite lists by type, drawn from rarityRandom when no tag in TagItemSprites
        /// matched.
        /// </summary>
        public Dictionary<ItemType, string[]> ItemSprites = new Dictionary<ItemType, string[]>
        {
            { ItemType.BodyArmor, new [] { "item_body1", "item_body2", "item_body3", "item_body4", "item_body5", "item_body6", "item_body7", "item_body8", "item_body9" } },
            { ItemType.HeadArmor, new [] { "item_head1", "item_head5", "item_head6", "item_head8", "item_head9", "item_head10" } },
            { ItemType.LegArmor, new [] { "item_leg1", "item_leg2", "item_leg3", "item_leg4", "item_leg5", "item_leg6", "item_leg7", "item_leg8" } },
            { ItemType.Ring, new [] { "item_ring1", "item_ring2", "item_ring3", "item_ring4", "item_ring5" } },
            { ItemType.Offhand, new [] { "item_offhand1" } },
            { ItemType.Weapon, new [] { "item_weapon1" } },
            { ItemType.Scroll, new [] { "item_scroll1" } }
        };
        /// <summary>
        /// Sprites by tag; a match here wins over ItemSprites.
        /// </summary>
        public Dictionary<string, string[]> TagItemSprites = new Dictionary<string, string[]>
        {
            { "Mask", new [] { "item_head2", "item_head3", "item_head4" } },
            { "Knife", new [] { "item_weapon8" } },
            { "Axe", new [] { "item_weapon7" } },
            { "Pistol", new [] { "item_weapon1", "item_weapon5", "item_weapon6" } },
            { "Machinegun", new [] { "item_weapon3", "item_weapon4", "item_weapon6", "item_weapon10", "item_weapon11" } },
            { "Shotgun", new [] { "item_weapon2", "item_weapon9" } },
            { "Relic", new [] { "item_offhand1", "item_offhand4", "item_offhand5" } },
            { "Flashlight", new [] { "item_offhand2", "item_offhand3" } },
        };
        /// <summary>
        /// Per-tag whitelist: each matching tag intersects the attribute pool, so a Knife can only
        /// roll PhysicalMod, Speed, CritChance or HealMod.
        /// </summary>
        public Dictionary<string, string[]> TagAttrs = new Dictionary<string, string[]>
        {
            { "Mask", new [] { "PhysicalDef", "DarkDef", "Power", "Health" } },
            { "Knife", new [] { "CritChance", "PhysicalMod", "HealMod", "Speed" } },
            { "Axe", new [] { "CritChance", "PhysicalMod", "DarkMod", "Health" } },
            { "Pistol", new [] { "PhysicalMod", "DarkMod", "Health", "Power", "Speed", "CritChance" } },
            { "Machinegun", new [] { "PhysicalMod", "DarkMod", "Power", "Speed" } },
            { "Shotgun", new [] { "PhysicalMod", "Health", "Power" } },
            { "Relic", new [] { "HealMod", "DarkMod", "DarkDef", "CritChance" } },
            { "Flashlight", new [] { "DarkDef", "PhysicalMod", "Speed", "CritChance", "HealMod" } }
        };
        /// <summary>
        /// Per-type whitelist applied before the tag filters; only Ring has one, which leaves out
        /// PhysicalDef and DarkDef. Types absent here start from all nine attributes.
        /// </summary>
        public Dictionary<ItemType, string[]> TypeAttrs = new Dictionary<ItemType, string[]>
        {
            { ItemType.Ring, new [] { "Health", "Power", "PhysicalMod", "DarkMod", "Speed", "CritChance", "HealMod" } },
        };

        /// <summary>
        /// One row of ranges for an attribute at one rarity; GenerateItem finds the row whose
        /// AttrName and Rarity both match and draws uniformly between the Min and Max of each pair.
        /// </summary>
        public class RandomAttrConfig
        {
            public string AttrName;
            public Rarity Rarity;
            public float MinBaseVal;
            public float MaxBaseVal;
            /// <summary>
            /// Range for the per-level growth stored in AttrMod.LevelMod, drawn apart from the base
            /// value.
            /// </summary>
            public float MinLevelMod;
            public float MaxLevelMod;
        }

        [HideInInspector]
        readonly string[] _flavorTexts = {
            "Might have been someone's dad's favourite.",
            "In a more capable condition than its looks.",
            "Makes you feel nostalgic.",
            "Looks like it has seen better days.",
            "You hope it works.",
            "Has a very smudgy look.",
            "You remember that you had used something like this before.",
            "Could have been more useful before the apocalypse than after it.",
            "Smells shitty.",
            "Has the scent of something wonderful.",
            "You feel like this will be only useful in a very specific situation.",
            "Smells fishy.",
            "As you look at it, you remember an old friend.",
            "Looks like it could have been sold at a high price at Ebay.",
            "Something only crazy people would touch.",
            "Brings you an uncomfortable sense of safety.",
            "Very uncomfortable to use.",
            "You feel like a mass murderer near this."
        };

        /// <summary>
        /// Must run before GenerateItem produces a Scroll, the only path that reads the database.
        /// </summary>
        public override void Init()
        {
            _databaseController = Get<DatabaseController>();
        }

        /// <summary>
        /// seed drives type, tags and name; the final name plus masterSeed drives everything after.
        /// itemTypes narrows the candidate types, rarity forces the result's rarity, and nameSeed
        /// is honored only when rarity is also given.
        /// </summary>
        public Item GenerateItem(int seed, int masterSeed, List<ItemType> itemTypes = null, Rarity? rarity = null, string nameSeed = null)
        {
            var newItem = new Item { Tags = new List<string>(), DropTags = new List<string>(), AttrReqs = new List<AttrReq>() };
            var random = new System.Random(seed);
            var possibleItemTypes = new[] {
                ItemType.BodyArmor,
                ItemType.HeadArmor,
                ItemType.LegArmor,
                ItemType.Offhand,
                ItemType.Ring,
                ItemType.Weapon
            };
            if (itemTypes != null)
            {
                // Intersect keeps the order of the fixed list above, so the index drawn below maps
                // through that order, not through the order of itemTypes.
                possibleItemTypes = possibleItemTypes.Intersect(itemTypes).ToArray();
            }

            var nameRandom = random;
            // With nameSeed and rarity both set, type, tags and name come from one of a few
            // streams seeded by a digit joined to nameSeed. random.Next(quantileBound) yields 0 to
            // quantileBound-1, so Epic gives three possible seeds, "0", "1" or "2" followed by
            // nameSeed; Legendary has just one, Common ten.
            if (nameSeed != null && rarity != null)
            {
                var quantileBound = 10;
                if (rarity == Rarity.Legendary)
                {
                    quantileBound = 1;
                }
                if (rarity == Rarity.Epic)
                {
                    quantileBound = 3;
                }
                if (rarity == Rarity.Rare)
                {
                    quantileBound = 5;
                }
                if (rarity == Rarity.Common)
                {
                    quantileBound = 10;
                }
                nameRandom = new System.Random((random.Next(quantileBound) + nameSeed).GetHashCode());
            }
            var n = nameRandom.Next(possibleItemTypes.Length);
            var itemType = possibleItemTypes[n];
            newItem.Type = itemType.ToString();
            // Scrolls skip naming and rarity rolls: the skill is drawn with random, not
            // nameRandom, and the rarity is set to Common.
            if (itemType == ItemType.Scroll)
            {
                n = random.Next(_databaseController.SkillDatabase.Skills.Count);
                var skill = _databaseController.SkillDatabase.Skills[n];
                newItem.Name = "Scroll of " + skill.Name;
                newItem.ScrollSkillLearn = skill.Id;
                newItem.Sprite = "item_scroll1";
                newItem.Rarity = "Common";
                newItem.FlavorText = "The more you read, the more you learn.";
                return newItem;
            }
            if (itemType == ItemType.HeadArmor)
            {
                // One head armor in ten is tagged Mask, which switches it to mask names, sprites
                // and attributes.
                n = nameRandom.Next(10);
                if (n == 0)
                {
                    newItem.Tags.Add("Mask");
                }
            }
            if (itemType == ItemType.Weapon)
            {
                // Next(20) gives 0 to 19: Knife 1/20, Axe 2/20, Pistol 7/20, Machinegun 5/20
                // (always Two-Handed), Shotgun 5/20, three quarters of which are Two-Handed
                // (Next(4) != 0).
                n = nameRandom.Next(20);
                if (n < 1)
                {
                    newItem.Tags.Add("Melee");
                    newItem.Tags.Add("Knife");
                }
                else if (n < 3)
                {
                    newItem.Tags.Add("Melee");
                    newItem.Tags.Add("Axe");
                }
                else if (n < 10)
                {
                    newItem.Tags.Add("Firearm");
                    newItem.Tags.Add("Pistol");
                }
                else if (n < 15)
                {
                    newItem.Tags.Add("Firearm");
                    newItem.Tags.Add("Machinegun");
                    newItem.Tags.Add("Two-Handed");
                }
                else if (n < 20)
                {
                    newItem.Tags.Add("Firearm");
                    newItem.Tags.Add("Shotgun");
                    if (nameRandom.Next(4) != 0)
                    {
                        newItem.Tags.Add("Two-Handed");
                    }
                }
            }
            else if (itemType == ItemType.Offhand)
            {
                // Relic or Flashlight, one chance in two each.
                n = nameRandom.Next(2);
                if (n == 0)
                {
                    newItem.Tags.Add("Relic");
                }
                else if (n == 1)
                {
                    newItem.Tags.Add("Flashlight");
                }
            }
            string baseName;
            bool isNameDone;
            System.Random rarityRandom;
            // The name is rolled again until the rarity matches. Rarity is seeded only by the name
            // and masterSeed, so a given name always has the same rarity. A small set of names
            // may hold none of the asked rarity, so after 1000 names it is set outright.
            var tries = 0;
            do
            {
                // Reset on each attempt; retries keep drawing from the same nameRandom, so each
                // retry yields a new name instead of repeating the last one.
                baseName = string.Empty;
                isNameDone = false;
                if (nameRandom.Next(5) == 0)
                {
                    baseName += ItemAdjs[nameRandom.Next(ItemAdjs.Length)];
                }
                foreach (var tagSpecialAdj in TagSpecialAdjs)
                {
                    if (newItem.Tags.Contains(tagSpecialAdj.Key) && nameRandom.Next(10) < 9)
                    {
                        baseName += " " + tagSpecialAdj.Value[nameRandom.Next(tagSpecialAdj.Value.Length)];
                    }
                }
                foreach (var tagItemName in TagItemNames)
                {
                    if (newItem.Tags.Contains(tagItemName.Key))
                    {
                        isNameDone = true;
                        baseName += " " + tagItemName.Value[nameRandom.Next(tagItemName.Value.Length)];
                    }
                }
                if (!isNameDone)
                {
                    if (nameRandom.Next(10) < 9)
                    {
                        baseName += " " + ItemSpecialAdjs[newItem.TypeVal][nameRandom.Next(ItemSpecialAdjs[newItem.TypeVal].Length)];
                    }
                    baseName += " " + ItemNames[newItem.TypeVal][nameRandom.Next(ItemNames[newItem.TypeVal].Length)];
                }
                // Trim drops the leading space left when no generic adjective was chosen. The Id
                // strips all spaces, so "Fine Rusted Pistol" becomes "FineRustedPistol", and it is
                // also the Id of every AttrMod the item grants.
                newItem.Name = baseName.Trim();
                newItem.Id = newItem.Name.Replace(" ", string.Empty);
                // Seeded only by the name and masterSeed, so equal names under one masterSeed get
                // the same rarity and the same sequence of later draws.
                rarityRandom = new System.Random((newItem.Name + masterSeed).GetHashCode());
                if (newItem.TypeVal != ItemType.Scroll)
                {
                    // Next(1000) thresholds: 0 to 499 Common (50%), 500 to 849 Rare (35%), 850 to
                    // 979 Epic (13%), 980 to 999 Legendary (2%).
                    n = rarityRandom.Next(1000);
                    if (n < 500)
                    {
                        newItem.Rarity = "Common";
                    }
                    else if (n < 850)
                    {
                        newItem.Rarity = "Rare";
                    }
                    else if (n < 980)
                    {
                        newItem.Rarity = "Epic";
                    }
                    else
                    {
                        newItem.Rarity = "Legendary";
                    }
                }
                // tries counts only when a rarity is requested; on the 1000th attempt the
                // requested rarity is written directly so the loop can end, keeping that attempt's
                // name and rarityRandom.
                if (rarity != null && ++tries == 1000) newItem.Rarity = rarity.ToString();
            } while (rarity != null && newItem.RarityVal != rarity);

            newItem.AttrMods = new List<AttrMod>();
            newItem.Attrs = new List<Attr>();
            // Pool order follows this list after filtering, since Intersect keeps the first
            // sequence's order and drops duplicates.
            var attrNames = new List<string> { "Health", "Power", "PhysicalMod", "PhysicalDef", "DarkMod", "DarkDef", "Speed", "CritChance", "HealMod" };
            var attrPoolEnumerable = attrNames.AsEnumerable();
            if (TypeAttrs.ContainsKey(newItem.TypeVal))
            {
                attrPoolEnumerable = attrNames.Intersect(TypeAttrs[newItem.TypeVal]);
            }
            // Tags without a TagAttrs entry (Melee, Firearm, Two-Handed) leave the pool as it is;
            // the filters can only narrow it.
            foreach (var tag in newItem.Tags)
            {
                if (TagAttrs.ContainsKey(tag))
                {
                    attrPoolEnumerable = attrPoolEnumerable.Intersect(TagAttrs[tag]);
                }
            }
            var attrPool = attrPoolEnumerable.ToList();
            var attrBox = new List<string>();
            // chance is the probability of taking one more attribute; it starts at 1.0 and
            // NextDouble stays below 1.0, so at least one attribute is picked whenever the pool is
            // not empty.
            var chance = 1.0f;
            var coeff = 1.0f;
            while (attrPool.Count > 0)
            {
                if (rarityRandom.NextDouble() > chance)
                {
                    break;
                }
                var selectedAttr = attrPool[rarityRandom.Next(attrPool.Count)];
                attrPool.Remove(selectedAttr);
                attrBox.Add(selectedAttr);
                // Each pick divides chance by a rarity factor and sets coeff to that rarity's
                // total budget. Common runs 1, 0.25, 0.0625; Legendary 1, 0.83, 0.69, so rarer
                // items tend to hold more attributes. The loop also stops when the pool runs out.
                if (newItem.RarityVal == Rarity.Common)
                {
                    chance /= 4.0f;
                    coeff = 1.0f;
                }
                else if (newItem.RarityVal == Rarity.Rare)
                {
                    chance /= 2.0f;
                    coeff = 2.0f;
                }
                else if (newItem.RarityVal == Rarity.Epic)
                {
                    chance /= 1.5f;
                    coeff = 3.0f;
                }
                else if (newItem.RarityVal == Rarity.Legendary)
                {
                    chance /= 1.2f;
                    coeff = 4.0f;
                }
            }
            // The budget is split across the picked attributes and floored at 1: Epic with 2 gets
            // 3/2 = 1.5 each, Legendary with 5 gets 4/5 = 0.8, raised to 1.0, and Common always
            // ends at 1.0.
            coeff /= attrBox.Count;
            coeff = coeff < 1.0f ? 1.0f : coeff;
            foreach (var selectedAttr in attrBox)
            {
                // First throws InvalidOperationException if no row matches, so each attribute in
                // the pools above needs a row for each rarity.
                var randomAttrConfig = GameConfig.RandomAttrConfigs.First(x => x.AttrName == selectedAttr && x.Rarity == newItem.RarityVal);
                var attrMod = new AttrMod
                {
                    TargetAttr = selectedAttr,
                    Id = newItem.Id,
                    Value = ((float)rarityRandom.NextDouble() * (randomAttrConfig.MaxBaseVal - randomAttrConfig.MinBaseVal) + randomAttrConfig.MinBaseVal) * coeff,
                    LevelMod = ((float)rarityRandom.NextDouble() * (randomAttrConfig.MaxLevelMod - randomAttrConfig.MinLevelMod) + randomAttrConfig.MinLevelMod) * coeff
                };
                newItem.AttrMods.Add(attrMod);
            }
            // Cost has its own config row and is not scaled by coeff; its per-level growth is kept
            // as a single mod with Id "LevelMod".
            var costRandomAttrConfig = GameConfig.RandomAttrConfigs.First(x => x.AttrName == "Cost" && x.Rarity == newItem.RarityVal);
            newItem.Attrs.Add(
                new Attr
                {
                    Name = "Cost",
                    BaseValue = (float)rarityRandom.NextDouble() * (costRandomAttrConfig.MaxBaseVal - costRandomAttrConfig.MinBaseVal) + costRandomAttrConfig.MinBaseVal,
                    Mods = new List<AttrMod> { new AttrMod { Id = "LevelMod", LevelMod = (float)rarityRandom.NextDouble() * (costRandomAttrConfig.MaxLevelMod - costRandomAttrConfig.MinLevelMod) + costRandomAttrConfig.MinLevelMod } }
                });
            // isNameDone is reused as a found-a-tag-sprite flag. The tags set above give an item
            // at most one tag with sprites, so at most one list matches.
            isNameDone = false;
            foreach (var tagItemSprite in TagItemSprites)
            {
                if (newItem.Tags.Contains(tagItemSprite.Key))
                {
                    newItem.Sprite = tagItemSprite.Value[rarityRandom.Next(tagItemSprite.Value.Length)];
                    isNameDone = true;
                }
            }
            if (!isNameDone)
            {
                newItem.Sprite = ItemSprites[newItem.TypeVal][rarityRandom.Next(ItemSprites[newItem.TypeVal].Length)];
            }
            // Flavor text is the last draw from rarityRandom; reordering any draw above changes
            // every result after it for the same seeds.
            newItem.FlavorText = _flavorTexts[rarityRandom.Next(_flavorTexts.Length)];
            return newItem;
        }
    }
}
