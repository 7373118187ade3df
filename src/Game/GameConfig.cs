/*
 * Holds the game's tuning values in one static class: timeline sizes, UI color strings, the
 * equipped-skill limit, per-rarity drop rates and colors, the ranges for random attributes, and
 * the tutorial text for each building type. None of it is computed from other state. The three
 * switch methods each map a Rarity to a fixed value and fall back to a default for any value they
 * do not list. Every field is public static and not readonly, so code elsewhere can replace or
 * mutate these values at runtime, and every reader sees the change.
 */
using System;
using System.Collections.Generic;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Map;

namespace Melvania.RpgSimGame.Game
{
    /// <summary>
    /// Because the class is static, its field initializers, including the forty-entry list and the
    /// dictionary, run once when the type is first touched and are then shared by every caller.
    /// </summary>
    public static class GameConfig
    {
        /// <summary>
        /// Upper bound of the timeline scale, in the same units as TimelineTick; the two give a
        /// ratio of 10 / .01 = 1000 ticks across the full range.
        /// </summary>
        public static float TimelineMax = 10f;
        /// <summary>
        /// A float cannot hold .01 exactly, so adding this tick again and again builds up a small
        /// error. A sum of 1000 ticks may end just above or just below 10, which means an equality
        /// test against TimelineMax may never be met while a &gt;= or &lt;= test still will.
        /// </summary>
        public static float TimelineTick = .01f;

        /// <summary>
        /// Written as #RRGGBBAA hex with alpha ff, the same layout ColorForRarity returns.
        /// </summary>
        public static string SkillHeadingColor = "#88fcf6ff";
        /// <summary>
        /// Upper limit on equipped skills; nothing in this class enforces it.
        /// </summary>
        public static int MaxEquippedSkillCount = 5;

        /// <summary>
        /// Unlike SkillHeadingColor and the rarity colors, the two map marker colors are eight hex
        /// digits without a leading #, so any code that needs the # form has to add it.
        /// </summary>
        public static string MapCurrentMarkerColor = "FBFF00FF";
        public static string MapTargetMarkerColor = "00D5FFFF";

        /// <summary>
        /// Fixed drop chance for each rarity, as a value between 0 and 1: Common and Rare both
        /// return .2, Epic returns .15 and Legendary returns .1.
        /// </summary>
        public static float DropRateForRarity(Rarity rarity)
        {
            switch (rarity)
            {
                case Rarity.Common:
                    return .2f;
                case Rarity.Rare:
                    return .2f;
                case Rarity.Epic:
                    return .15f;
                case Rarity.Legendary:
                    return .1f;
            }

            // Reached for any Rarity value without a case above, which gives that rarity a chance
            // of zero.
            return 0f;
        }

        /// <summary>
        /// A steeper drop table: Common .2, Rare .15, Epic .08 and Legendary .01. Here a Legendary
        /// drop is twenty times rarer than a Common one (.2 / .01), while in DropRateForRarity it
        /// is only twice as rare (.2 / .1).
        /// </summary>
        public static float RandomDropRateForRarity(Rarity rarity)
        {
            switch (rarity)
            {
                case Rarity.Common:
                    return .2f;
                case Rarity.Rare:
                    return .15f;
                case Rarity.Epic:
                    return .08f;
                case Rarity.Legendary:
                    return .01f;
            }

            // Uses the same fallback as DropRateForRarity: an unlisted rarity gets zero.
            return 0f;
        }

        /// <summary>
        /// Returns the #RRGGBBAA text color for a rarity; every case has alpha ff.
        /// </summary>
        public static string ColorForRarity(Rarity rarity)
        {
            switch (rarity)
            {
                case Rarity.Common:
                    return "#94f78fff";
                case Rarity.Rare:
                    return "#90d5f9ff";
                case Rarity.Epic:
                    return "#eb8ff7ff";
                case Rarity.Legendary:
                    return "#efb888ff";
            }

            // An unlisted rarity falls back to the Common color, so this method always returns one
            // of four non-empty color strings.
            return "#94f78fff";
        }

        /// <summary>
        /// Ranges for randomly rolled attributes, one entry per pair of AttrName and Rarity. Ten
        /// attribute names each appear once for each of the four rarities, forty entries in all. In
        /// every entry MinBaseVal is no greater than MaxBaseVal, and MinLevelMod is no greater than
        /// MaxLevelMod. Integer literals such as 40, 200 and 1000 in the Cost rows convert
        /// implicitly to float.
        /// </summary>
        public static List<RandomContentController.RandomAttrConfig> RandomAttrConfigs = new List<RandomContentController.RandomAttrConfig>
        {
            new RandomContentController.RandomAttrConfig
            {
                // Health ranges widen with rarity: the base range is 5–10 for Common and Rare,
                // 10–15 for Epic and 20–50 for Legendary, while the level modifier range climbs
                // from .2–1 to 2–5. Rare keeps the Common base range and differs only in its level
                // modifier range of .5–1.5.
                AttrName = "Health", // Health
                Rarity = Rarity.Common,
                MinBaseVal = 5f, MaxBaseVal = 10f, MinLevelMod = .2f, MaxLevelMod = 1f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Health", // Health
                Rarity = Rarity.Rare,
                MinBaseVal = 5f, MaxBaseVal = 10f, MinLevelMod = .5f, MaxLevelMod = 1.5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Health", // Health
                Rarity = Rarity.Epic,
                MinBaseVal = 10f, MaxBaseVal = 15f, MinLevelMod = 1f, MaxLevelMod = 3f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Health", // Health
                Rarity = Rarity.Legendary,
                MinBaseVal = 20f, MaxBaseVal = 50f, MinLevelMod = 2f, MaxLevelMod = 5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Power", // Power
                Rarity = Rarity.Common,
                MinBaseVal = 3f, MaxBaseVal = 6f, MinLevelMod = .2f, MaxLevelMod = .3f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Power", // Power
                Rarity = Rarity.Rare,
                MinBaseVal = 5f, MaxBaseVal = 10f, MinLevelMod = .2f, MaxLevelMod = .4f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Power", // Power
                Rarity = Rarity.Epic,
                MinBaseVal = 10f, MaxBaseVal = 15f, MinLevelMod = .2f, MaxLevelMod = .5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Power", // Power
                Rarity = Rarity.Legendary,
                MinBaseVal = 15f, MaxBaseVal = 20f, MinLevelMod = .4f, MaxLevelMod = .8f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalMod", // Physical Modifier
                Rarity = Rarity.Common,
                MinBaseVal = 3f, MaxBaseVal = 8f, MinLevelMod = .5f, MaxLevelMod = .8f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalMod", // Physical Modifier
                Rarity = Rarity.Rare,
                MinBaseVal = 5f, MaxBaseVal = 10f, MinLevelMod = .7f, MaxLevelMod = .8f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalMod", // Physical Modifier
                Rarity = Rarity.Epic,
                MinBaseVal = 5f, MaxBaseVal = 18f, MinLevelMod = .6f, MaxLevelMod = 1f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalMod", // Physical Modifier
                Rarity = Rarity.Legendary,
                MinBaseVal = 20f, MaxBaseVal = 30f, MinLevelMod = 1f, MaxLevelMod = 1.5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalDef", // Physical Defense
                Rarity = Rarity.Common,
                MinBaseVal = 4f, MaxBaseVal = 8f, MinLevelMod = .4f, MaxLevelMod = .6f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalDef", // Physical Defense
                Rarity = Rarity.Rare,
                MinBaseVal = 8f, MaxBaseVal = 12f, MinLevelMod = .8f, MaxLevelMod = 1f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalDef", // Physical Defense
                Rarity = Rarity.Epic,
                MinBaseVal = 10f, MaxBaseVal = 15f, MinLevelMod = .9f, MaxLevelMod = 1.5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "PhysicalDef", // Physical Defense
                Rarity = Rarity.Legendary,
                MinBaseVal = 15f, MaxBaseVal = 20f, MinLevelMod = 1f, MaxLevelMod = 2f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkMod", // Dark Modifier
                Rarity = Rarity.Common,
                MinBaseVal = 2f, MaxBaseVal = 5f, MinLevelMod = .3f, MaxLevelMod = .4f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkMod", // Dark Modifier
                Rarity = Rarity.Rare,
                MinBaseVal = 4.5f, MaxBaseVal = 5f, MinLevelMod = .4f, MaxLevelMod = .5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkMod", // Dark Modifier
                Rarity = Rarity.Epic,
                MinBaseVal = 5f, MaxBaseVal = 10f, MinLevelMod = .4f, MaxLevelMod = .8f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkMod", // Dark Modifier
                Rarity = Rarity.Legendary,
                MinBaseVal = 12f, MaxBaseVal = 15f, MinLevelMod = .6f, MaxLevelMod = 1.4f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkDef", // Dark Defense
                Rarity = Rarity.Common,
                MinBaseVal = 3f, MaxBaseVal = 5f, MinLevelMod = .5f, MaxLevelMod = .8f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkDef", // Dark Defense
                Rarity = Rarity.Rare,
                MinBaseVal = 5f, MaxBaseVal = 10f, MinLevelMod = .8f, MaxLevelMod = 1f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkDef", // Dark Defense
                Rarity = Rarity.Epic,
                MinBaseVal = 10f, MaxBaseVal = 15f, MinLevelMod = .9f, MaxLevelMod = 1.5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "DarkDef", // Dark Defense
                Rarity = Rarity.Legendary,
                MinBaseVal = 15f, MaxBaseVal = 20f, MinLevelMod = 1f, MaxLevelMod = 2f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Speed", // Speed
                Rarity = Rarity.Common,
                MinBaseVal = .01f, MaxBaseVal = .4f, MinLevelMod = 0f, MaxLevelMod = .01f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Speed", // Speed
                Rarity = Rarity.Rare,
                MinBaseVal = .01f, MaxBaseVal = .4f, MinLevelMod = 0f, MaxLevelMod = .01f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Speed", // Speed
                Rarity = Rarity.Epic,
                MinBaseVal = .01f, MaxBaseVal = .8f, MinLevelMod = 0f, MaxLevelMod = .02f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Speed", // Speed
                Rarity = Rarity.Legendary,
                MinBaseVal = .5f, MaxBaseVal = 1f, MinLevelMod = 0f, MaxLevelMod = .05f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Cost", // Cost
                Rarity = Rarity.Common,
                MinBaseVal = 10f, MaxBaseVal = 40, MinLevelMod = 1f, MaxLevelMod = 1.5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Cost", // Cost
                Rarity = Rarity.Rare,
                MinBaseVal = 50f, MaxBaseVal = 100, MinLevelMod = 2f, MaxLevelMod = 5f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Cost", // Cost
                Rarity = Rarity.Epic,
                MinBaseVal = 200, MaxBaseVal = 400, MinLevelMod = 5f, MaxLevelMod = 20f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "Cost", // Cost
                Rarity = Rarity.Legendary,
                MinBaseVal = 500, MaxBaseVal = 1000, MinLevelMod = 40f, MaxLevelMod = 50f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "CritChance", // Critical Chance
                Rarity = Rarity.Common,
                MinBaseVal = .01f, MaxBaseVal = .05f, MinLevelMod = 0f, MaxLevelMod = .001f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "CritChance", // Critical Chance
                Rarity = Rarity.Rare,
                MinBaseVal = .01f, MaxBaseVal = .05f, MinLevelMod = .001f, MaxLevelMod = .003f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "CritChance", // Critical Chance
                Rarity = Rarity.Epic,
                MinBaseVal = .01f, MaxBaseVal = .1f, MinLevelMod = .002f, MaxLevelMod = .003f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "CritChance", // Critical Chance
                Rarity = Rarity.Legendary,
                MinBaseVal = .05f, MaxBaseVal = .12f, MinLevelMod = .003f, MaxLevelMod = .004f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "HealMod", // Heal Modifier
                Rarity = Rarity.Common,
                MinBaseVal = 1f, MaxBaseVal = 8f, MinLevelMod = .08f, MaxLevelMod = .2f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "HealMod", // Heal Modifier
                Rarity = Rarity.Rare,
                MinBaseVal = 1f, MaxBaseVal = 8f, MinLevelMod = .4f, MaxLevelMod = .7f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "HealMod", // Heal Modifier
                Rarity = Rarity.Epic,
                MinBaseVal = 5f, MaxBaseVal = 18f, MinLevelMod = .6f, MaxLevelMod = 1f,
            },
            new RandomContentController.RandomAttrConfig
            {
                AttrName = "HealMod", // Heal Modifier
                Rarity = Rarity.Legendary,
                MinBaseVal = 20f, MaxBaseVal = 30f, MinLevelMod = 1f, MaxLevelMod = 1.5f,
            },
        };

        /// <summary>
        /// Tutorial text for six building types. A repeated key in this collection initializer
        /// makes Dictionary.Add throw during type initialization, which surfaces as a
        /// TypeInitializationException on first use of GameConfig. A BuildingType with no entry
        /// here makes an indexer lookup throw KeyNotFoundException.
        /// </summary>
        public static Dictionary<BuildingType, string> BuildingTuts = new Dictionary<BuildingType, string>
        {
            {BuildingType.Inn, "The hotel seems like a good place to blow off steam. I can check out myself, look through my equipment and get ready for my next scavenge. (Double tap on items to see properties.)"},
            {BuildingType.Shop, "Some scavengers try to sell their spoils in these shops. I guess I can take a glance to see if there is something worthwile. Also I can try to sell my junk items to get some credits. (Double tap on items to see properties.)"},
            {BuildingType.Training, "If I find a suitable place like this, I can try to do some exercise to sharpen my abilities. Not every place has the same equipment though."},
            {BuildingType.College, "This place is fairly calm. I can think carefully and hone my skills for the next scavenge here. (Double tap on skills to see description.)"},
            {BuildingType.Library, "There are some books left here after the inevitable pillage of the place. I can see if there is information I can use. Maybe clues about the scavenge locations..."},
            {BuildingType.CommunityHall, "Might be a good place to decide our strategies with some fellows. There are rooms that are in a good state and can be used to spend the night. I will direct them to this place if I come across some people willing to team up with me."},
        };
    }
}
