/*
 * Initialize builds the fixed set of three companions a dungeon can hand out, each a complete
 * template with base attributes, starting stats, a per-level stat plan, one piece of starting
 * gear, skills, tags and an avatar sprite name. Companions stays null until Initialize has run, so
 * any lookup must come after it. Every call assigns a new list of new objects, so anything changed
 * on the companions of an earlier call is not seen in the new list. The templates are plain data:
 * no method here checks or links them, and the names in them (attributes, slots, skills, sprites)
 * must match what the rest of the game looks up.
 */
using System.Collections.Generic;
using Melvania.RpgSimGame.Entity;

namespace Melvania.RpgSimGame.Database
{
    /// <summary>
    /// Companions that dungeons can drop (DungeonDefinition.CompanionDrops name them by Id).
    /// </summary>
    public class CompanionDatabase
    {
        /// <summary>
        /// Filled in the order Milo, Vera, Benedek; the three Ids (CMilo, CVera, CBenedek) are
        /// distinct, so a first-match search by Id finds exactly one entry. Adding a companion with
        /// a repeated Id would make such a search return only the earlier one.
        /// </summary>
        public List<Companion> Companions;

        /// <summary>
        /// Gear is only listed here; Companion.SetLevel applies it to the clone that joins.
        /// </summary>
        public void Initialize()
        {
            // Each entry lists the same eight Attr names in the same order (Health, Power,
            // PhysicalMod, PhysicalDef, DarkMod, DarkDef, HealMod, Speed) and the same four Stats
            // keys; a new companion should carry the full set so that code reading any of them by
            // name finds a value. The Gear key is the slot name and equals the item's Type string
            // ("Weapon", "BodyArmor", "Offhand"), which in turn matches a name in ItemType. Each
            // AttrMod's Id equals its item's Id.
            Companions = new List<Companion>()
            {
                new Companion()
                {
                    // StatProgress keys are consecutive integers from 0, and the plans differ in
                    // length: four steps for Milo and Benedek, three (0 to 2) for Vera, with a
                    // stat allowed to repeat (Milo gains Strength at 0 and 3). Skills and
                    // KnownSkills start as the same names for each companion. Gear mods pair a
                    // base Value with a LevelMod, e.g. Milo's crowbar gives PhysicalMod 4 with
                    // LevelMod 0.5, and Vera's coat gives Health 10 with LevelMod 1.
                    Id = "CMilo",
                    EntityName = "Milo",
                    NickName = "Milo",
                    JoinText = "A scrawny scavenger crawled out of the sewers after me. \"You clear rats like a pro. I am Milo, mind if I tag along?\"",
                    Attrs = new List<Attr>()
                    {
                        new Attr() { Name = "Health", BaseValue = 45 },
                        new Attr() { Name = "Power", BaseValue = 20 },
                        new Attr() { Name = "PhysicalMod", BaseValue = 0},
                        new Attr() { Name = "PhysicalDef", BaseValue = 0},
                        new Attr() { Name = "DarkMod", BaseValue = 0},
                        new Attr() { Name = "DarkDef", BaseValue = 0},
                        new Attr() { Name = "HealMod", BaseValue = 0},
                        new Attr() { Name = "Speed", BaseValue = 5 },
                    },
                    Stats = new Dictionary<string, int>() { {"Strength", 3}, {"Vitality", 3}, {"Dexterity", 2}, {"Intelligence", 1} },
                    StatProgress = new Dictionary<int, string>() { {0, "Strength"}, {1, "Vitality"}, {2, "Dexterity"}, {3, "Strength"} },
                    Gear = new Dictionary<string, Item>()
                    {
                        {
                            "Weapon", new Item()
                            {
                                Id = "MilosCrowbar",
                                Name = "Milo's Crowbar",
                                Type = "Weapon",
                                Sprite = "item_weapon7",
                                Tags = new List<string>() { "Melee" },
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 20 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "MilosCrowbar", Value = 4, LevelMod = 0.5f},
                                },
                                FlavorText = "Opens doors, crates and rat skulls alike."
                            }
                        },
                    },
                    Skills = new List<string>() { "Punch", "MeleeSlash" },
                    KnownSkills = new List<string>() { "Punch", "MeleeSlash" },
                    Tags = new List<string>() { "Human" },
                    Avatar = "entity_body1"
                },
                new Companion()
                {
                    Id = "CVera",
                    EntityName = "Vera",
                    NickName = "Vera",
                    JoinText = "A woman in a torn medic coat was hiding from the cam heads. \"I am Vera. Someone has to patch you up out there.\"",
                    Attrs = new List<Attr>()
                    {
                        new Attr() { Name = "Health", BaseValue = 45 },
                        new Attr() { Name = "Power", BaseValue = 30 },
                        new Attr() { Name = "PhysicalMod", BaseValue = 0},
                        new Attr() { Name = "PhysicalDef", BaseValue = 0},
                        new Attr() { Name = "DarkMod", BaseValue = 0},
                        new Attr() { Name = "DarkDef", BaseValue = 0},
                        new Attr() { Name = "HealMod", BaseValue = 5},
                        new Attr() { Name = "Speed", BaseValue = 4 },
                    },
                    Stats = new Dictionary<string, int>() { {"Strength", 2}, {"Vitality", 3}, {"Dexterity", 1}, {"Intelligence", 4} },
                    StatProgress = new Dictionary<int, string>() { {0, "Intelligence"}, {1, "Vitality"}, {2, "Strength"} },
                    Gear = new Dictionary<string, Item>()
                    {
                        {
                            "BodyArmor", new Item()
                            {
                                Id = "FieldMedicCoat",
                                Name = "Field Medic Coat",
                                Type = "BodyArmor",
                                Sprite = "item_body4",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "Health", Id = "FieldMedicCoat", Value = 10, LevelMod = 1},
                                    new AttrMod() { TargetAttr = "HealMod", Id = "FieldMedicCoat", Value = 3, LevelMod = 0.3f},
                                },
                                FlavorText = "More patches than coat by now."
                            }
                        },
                    },
                    Skills = new List<string>() { "Punch", "Mend", "Uppercut" },
                    KnownSkills = new List<string>() { "Punch", "Mend", "Uppercut" },
                    Tags = new List<string>() { "Human" },
                    Avatar = "entity_body1"
                },
                new Companion()
                {
                    Id = "CBenedek",
                    EntityName = "Benedek",
                    NickName = "Benedek",
                    JoinText = "An old hermit watched me fight the dead. \"I am Benedek. The darkness you seek has called me too; let us walk together.\"",
                    Attrs = new List<Attr>()
                    {
                        new Attr() { Name = "Health", BaseValue = 40 },
                        new Attr() { Name = "Power", BaseValue = 35 },
                        new Attr() { Name = "PhysicalMod", BaseValue = 0},
                        new Attr() { Name = "PhysicalDef", BaseValue = 0},
                        new Attr() { Name = "DarkMod", BaseValue = 0},
                        new Attr() { Name = "DarkDef", BaseValue = 0},
                        new Attr() { Name = "HealMod", BaseValue = 0},
                        new Attr() { Name = "Speed", BaseValue = 4 },
                    },
                    Stats = new Dictionary<string, int>() { {"Strength", 1}, {"Vitality", 3}, {"Dexterity", 1}, {"Intelligence", 5} },
                    StatProgress = new Dictionary<int, string>() { {0, "Intelligence"}, {1, "Vitality"}, {2, "Intelligence"}, {3, "Dexterity"} },
                    Gear = new Dictionary<string, Item>()
                    {
                        {
                            "Offhand", new Item()
                            {
                                Id = "RosaryBeads",
                                Name = "Rosary Beads",
                                Type = "Offhand",
                                Sprite = "item_offhand4",
                                Tags = new List<string>() { "Relic" },
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 40 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "DarkMod", Id = "RosaryBeads", Value = 5, LevelMod = 0.5f},
                                    new AttrMod() { TargetAttr = "DarkDef", Id = "RosaryBeads", Value = 5, LevelMod = 0.5f},
                                },
                                FlavorText = "Worn smooth by a lifetime of prayers."
                            }
                        },
                    },
                    Skills = new List<string>() { "Punch", "DarkBall" },
                    KnownSkills = new List<string>() { "Punch", "DarkBall" },
                    Tags = new List<string>() { "Human" },
                    Avatar = "entity_body1"
                },
            };
        }
    }
}
