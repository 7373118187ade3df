/*
 * Builds the fixed roster of four starting heroes (Soldier, Priest, Doctor and Student) as in-code
 * object initializers, then gives each hero's starting gear a level-1 adjustment and applies it to
 * that hero's attributes. Initialize must run before StarterClasses is read, because the field
 * stays null until then. Every hero has the same parts: a list of named base attributes, a
 * four-entry stat dictionary, a gear dictionary keyed by equipment slot, two skill lists and an
 * avatar sprite name. Gear is applied only after the whole list is built, so each hero is complete
 * before its items touch it.
 */
using System.Collections.Generic;
using Melvania.RpgSimGame.Entity;

namespace Melvania.RpgSimGame.Database
{
    /// <summary>
    /// Holds the starter data as plain public state with no lookup helpers. The four Ids all start
    /// with H (HSoldier, HPriest, HDoctor, HStudent). Their Stats values each add up to 10: Soldier
    /// 4+4+1+1, Priest 1+3+1+5, Doctor 3+2+1+4 and Student 3+1+5+1. A new class with the same total
    /// keeps the stat budgets equal across the roster. Each gear dictionary key matches the Type of
    /// the item stored under it, so "Weapon" holds an item whose Type is "Weapon".
    /// </summary>
    public class HeroDatabase
    {
        /// <summary>
        /// This public list is handed out by reference, so a caller that edits a hero or its gear
        /// changes what every later reader of this list sees. The initializer fixes the order as
        /// Soldier, Priest, Doctor, Student, so index 0 is the Soldier right after Initialize. The
        /// field is null before Initialize, and each later call replaces it with a new list of new
        /// Hero and Item objects.
        /// </summary>
        public List<Hero> StarterClasses;

        /// <summary>
        /// Builds all heroes first and applies their gear second. Calling it again creates a new
        /// list of new objects, so gear from the earlier call is not applied a second time to the
        /// same Attr instances. Heroes taken from the old list keep their old objects. The skill
        /// names in Skills and KnownSkills and sprite names such as item_body9 are plain strings,
        /// and nothing in this method checks them against SkillDatabase or any sprite set, so a
        /// misspelled name is not caught here.
        /// </summary>
        public void Initialize()
        {
            // The heroes list different Attrs. The Soldier has HealMod but no CritChance, and the
            // Priest has neither. The Doctor starts HealMod at 5, and the Student has CritChance
            // at 0.1. Health starts at 50 for every hero except the Student, who starts at 40.
            // Power is 20 for the Soldier and 30 for the rest, and Speed is 5, 4, 4 and 6 in list
            // order. The Soldier and Student fill four slots (BodyArmor, LegArmor, HeadArmor,
            // Weapon). The Priest uses BodyArmor, LegArmor and Offhand, and the Doctor uses
            // BodyArmor, LegArmor and Ring.
            StarterClasses = new List<Hero>()
            {
                new Hero()
                {
                    // Soldier entry. Each of its three armor pieces carries Health 10 and
                    // PhysicalMod 2, with PhysicalDef 5, 4 and 1 for body, legs and head. Across
                    // the armor that makes Health 30, PhysicalDef 10 and PhysicalMod 6, and the
                    // pistol's 10 brings the PhysicalMod mods to 16 in total. Each of the four
                    // items holds a single Cost attr: 30 per armor piece and 50 for the pistol.
                    // Skills and KnownSkills hold the same two names, Punch and HipShot. Every
                    // starter class begins with Punch and has identical lists in both fields.
                    Id = "HSoldier",
                    EntityName = "Soldier",
                    Attrs = new List<Attr>()
                    {
                        new Attr() { Name = "Health", BaseValue = 50 },
                        new Attr() { Name = "Power", BaseValue = 20 },
                        new Attr() { Name = "PhysicalMod", BaseValue = 0},
                        new Attr() { Name = "PhysicalDef", BaseValue = 0},
                        new Attr() { Name = "DarkMod", BaseValue = 0},
                        new Attr() { Name = "DarkDef", BaseValue = 0},
                        new Attr() { Name = "HealMod", BaseValue = 0},
                        new Attr() { Name = "Speed", BaseValue = 5 },
                    },
                    Stats = new Dictionary<string, int>() { {"Strength", 4}, {"Vitality", 4}, {"Dexterity", 1}, {"Intelligence", 1} },
                    Gear = new Dictionary<string, Item>()
                    {
                        {
                            "BodyArmor", new Item()
                            {
                                Id = "CamoTop",
                                Name = "Camouflage Top",
                                Type = "BodyArmor",
                                Sprite = "item_body9",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() {TargetAttr = "Health", Id = "CamoTop", Value = 10},
                                    new AttrMod() {TargetAttr = "PhysicalMod", Id = "CamoTop", Value = 2},
                                    new AttrMod() {TargetAttr = "PhysicalDef", Id = "CamoTop", Value = 5}
                                },
                                FlavorText = "These served you well since your days in the military."
                            }
                        },
                        {
                            "LegArmor", new Item()
                            {
                                Id = "CamoBottom",
                                Name = "Camouflage Trousers",
                                Type = "LegArmor",
                                Sprite = "item_leg8",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() {TargetAttr = "Health", Id = "CamoBottom", Value = 10},
                                    new AttrMod() {TargetAttr = "PhysicalMod", Id = "CamoBottom", Value = 2},
                                    new AttrMod() {TargetAttr = "PhysicalDef", Id = "CamoBottom", Value = 4}
                                },
                                FlavorText = "These served you well since your days in the military."
                            }
                        },
                        {
                            "HeadArmor", new Item()
                            {
                                Id = "CamoHat",
                                Name = "Camouflage Hat",
                                Type = "HeadArmor",
                                Sprite = "item_head10",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "Health", Id = "CamoHat", Value = 10},
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "CamoHat", Value = 2},
                                    new AttrMod() { TargetAttr = "PhysicalDef", Id = "CamoHat", Value = 1}
                                },
                                FlavorText = "Military hat reminding you the good old days."
                            }
                        },
                        {
                            "Weapon", new Item()
                            {
                                Id = "BarettaM9",
                                Name = "Baretta M9",
                                Type = "Weapon",
                                Sprite = "item_weapon1",
                                Tags = new List<string>()
                                {
                                    "Firearm",
                                    "Pistol"
                                },
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 50 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "Baretta", Value = 10},
                                },
                                FlavorText = "This is a standard pistol for military but you are very good with it."
                            }
                        },
                    },
                    Skills = new List<string>() { "Punch", "HipShot" },
                    KnownSkills = new List<string>(){ "Punch", "HipShot" },
                    Avatar = "entity_body1"
                },
                new Hero()
                {
                    Id = "HPriest",
                    EntityName = "Priest",
                    Attrs = new List<Attr>()
                    {
                        new Attr() { Name = "Health", BaseValue = 50 },
                        new Attr() { Name = "Power", BaseValue = 30 },
                        new Attr() { Name = "PhysicalMod", BaseValue = 0},
                        new Attr() { Name = "PhysicalDef", BaseValue = 0},
                        new Attr() { Name = "DarkMod", BaseValue = 0},
                        new Attr() { Name = "DarkDef", BaseValue = 0},
                        new Attr() { Name = "Speed", BaseValue = 4 },
                    },
                    Stats = new Dictionary<string, int>() { {"Strength", 1}, {"Vitality", 3}, {"Dexterity", 1}, {"Intelligence", 5} },
                    Gear = new Dictionary<string, Item>()
                    {
                        {
                            "BodyArmor", new Item()
                            {
                                Id = "PriestsVest",
                                Name = "Priest's Vest",
                                Type = "BodyArmor",
                                Sprite = "item_body2",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "Power", Id = "PriestsVest", Value = 10},
                                    new AttrMod() { TargetAttr = "DarkDef", Id = "PriestsVest", Value = 10},
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "PriestsVest", Value = 5},
                                    new AttrMod() { TargetAttr = "DarkMod", Id = "PriestsVest", Value = 4}
                                },
                                FlavorText = "Standard uniform of a priest."
                            }
                        },
                        {
                            "LegArmor", new Item()
                            {
                                Id = "PriestsLeggings",
                                Name = "Priest's Leggings",
                                Type = "LegArmor",
                                Sprite = "item_leg2",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "DarkDef", Id = "PriestsLeggings", Value = 2},
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "PriestsLeggings", Value = 5},
                                    new AttrMod() { TargetAttr = "DarkMod", Id = "PriestsLeggings", Value = 3},
                                },
                                FlavorText = "Not very comfortable, but has religious energy."
                            }
                        },
                        {
                            "Offhand", new Item()
                            {
                                Id = "PriestsCross",
                                Name = "Priest's Cross",
                                Type = "Offhand",
                                Sprite = "item_offhand1",
                                Tags = new List<string>() { "Relic" },
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 60 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "DarkMod", Id = "PriestsCross", Value = 5},
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "PriestsCross", Value = 5},
                                    new AttrMod() { TargetAttr = "CritChance", Id = "PriestsCross", Value = 0.1f},
                                },
                                FlavorText = "Useful for casting dark spells and demonic curses."
                            }
                        },
                    },
                    Skills = new List<string> { "Punch", "DarkBall" },
                    KnownSkills = new List<string>(){ "Punch", "DarkBall" },
                    Avatar = "entity_body1"
                },
                new Hero()
                {
                    Id = "HDoctor",
                    EntityName = "Doctor",
                    Attrs = new List<Attr>()
                    {
                        new Attr() { Name = "Health", BaseValue = 50 },
                        new Attr() { Name = "Power", BaseValue = 30 },
                        new Attr() { Name = "PhysicalMod", BaseValue = 0},
                        new Attr() { Name = "PhysicalDef", BaseValue = 0},
                        new Attr() { Name = "DarkMod", BaseValue = 0},
                        new Attr() { Name = "DarkDef", BaseValue = 0},
                        new Attr() { Name = "Speed", BaseValue = 4 },
                        new Attr() { Name = "HealMod", BaseValue = 5 },
                    },
                    Stats = new Dictionary<string, int>() { {"Strength", 3}, {"Vitality", 2}, {"Dexterity", 1}, {"Intelligence", 4} },
                    Gear = new Dictionary<string, Item>()
                    {
                        {
                            "BodyArmor", new Item()
                            {
                                Id = "DoctorUniform",
                                Name = "Doctor Uniform",
                                Type = "BodyArmor",
                                Sprite = "item_body4",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "Power", Id = "DoctorUniform", Value = 10},
                                    new AttrMod() { TargetAttr = "PhysicalDef", Id = "DoctorUniform", Value = 3},
                                    new AttrMod() { TargetAttr = "Health", Id = "DoctorUniform", Value = 20},
                                    new AttrMod() { TargetAttr = "HealMod", Id = "DoctorUniform", Value = 5}
                                },
                                FlavorText = "Standard uniform of a doctor."}
                        },
                        {
                            "LegArmor", new Item()
                            {
                                Id = "DoctorsLeggings",
                                Name = "Doctor's Leggings",
                                Type = "LegArmor",
                                Sprite = "item_leg4",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "PhysicalDef", Id = "DoctorsLeggings", Value = 2},
                                    new AttrMod() { TargetAttr = "Health", Id = "DoctorsLeggings", Value = 10},
                                },
                                FlavorText = "Pale white leggings with blood marks."
                            }
                        },
                        {
                            "Ring", new Item()
                            {
                                Id = "DoctorsRing",
                                Name = "Doctor's Ring",
                                Type = "Ring",
                                Sprite = "item_ring4",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 80 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "DoctorsRing", Value = 7},
                                    new AttrMod() { TargetAttr = "DarkDef", Id = "DoctorsRing", Value = 10},
                                    new AttrMod() { TargetAttr = "Speed", Id = "DoctorsRing", Value = 1},
                                    new AttrMod() { TargetAttr = "HealMod", Id = "DoctorsRing", Value = 5},
                                },
                                FlavorText = "Your favourite ring, brings back memories."
                            }
                        },
                    },
                    Skills = new List<string> { "Punch", "Uppercut", "Mend" },
                    KnownSkills = new List<string>(){ "Punch", "Uppercut", "Mend" },
                    Avatar = "entity_body1"
                },
                new Hero()
                {
                    Id = "HStudent",
                    EntityName = "Student",
                    Attrs = new List<Attr>()
                    {
                        new Attr() { Name = "Health", BaseValue = 40 },
                        new Attr() { Name = "Power", BaseValue = 30 },
                        new Attr() { Name = "PhysicalMod", BaseValue = 0},
                        new Attr() { Name = "PhysicalDef", BaseValue = 0},
                        new Attr() { Name = "DarkMod", BaseValue = 0},
                        new Attr() { Name = "DarkDef", BaseValue = 0},
                        new Attr() { Name = "Speed", BaseValue = 6 },
                        new Attr() { Name = "CritChance", BaseValue = 0.1f },
                    },
                    Stats = new Dictionary<string, int>() { {"Strength", 3}, {"Vitality", 1}, {"Dexterity", 5}, {"Intelligence", 1} },
                    Gear = new Dictionary<string, Item>()
                    {
                        {
                            "BodyArmor", new Item()
                            {
                                Id = "TshirtShirtCombo",
                                Name = "T-Shirt Shirt Combo",
                                Type = "BodyArmor",
                                Sprite = "item_body7",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "TshirtShirtCombo", Value = 2},
                                    new AttrMod() { TargetAttr = "PhysicalDef", Id = "TshirtShirtCombo", Value = 3},
                                    new AttrMod() { TargetAttr = "CritChance", Id = "TshirtShirtCombo", Value = 0.03f},
                                },
                                FlavorText = "Very classic combo worn by university folk. You weren't able to avoid the trends."
                            }
                        },
                        {
                            "LegArmor", new Item()
                            {
                                Id = "ComfyJeans",
                                Name = "Comfy Jeans",
                                Type = "LegArmor",
                                Sprite = "item_leg1",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "CritChance", Id = "ComfyJeans", Value = 0.02f },
                                    new AttrMod() { TargetAttr = "PhysicalDef", Id = "ComfyJeans", Value = 3},
                                    new AttrMod() { TargetAttr = "Speed", Id = "ComfyJeans", Value = 0.5f},
                                },
                                FlavorText = "These jeans are so comfortable that you feel faster and deadlier inside them."
                            }
                        },
                        {
                            "HeadArmor", new Item()
                            {
                                Id = "FastFoodHat",
                                Name = "Fast Food Hat",
                                Type = "HeadArmor",
                                Sprite = "item_head8",
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 10 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "PhysicalDef", Id = "FastFoodHat", Value = 1},
                                    new AttrMod() { TargetAttr = "DarkDef", Id = "FastFoodHat", Value = 5},
                                    new AttrMod() { TargetAttr = "Health", Id = "FastFoodHat", Value = 10},
                                },
                                FlavorText = "Hat from a fast food chain you used to work at. Not very fond of the memories but, you feel somehow connected."
                            }
                        },
                        {
                            "Weapon", new Item()
                            {
                                Id = "KitchenKnife",
                                Name = "Kitchen Knife",
                                Type = "Weapon",
                                Sprite = "item_weapon8",
                                Tags = new List<string>()
                                {
                                    "Melee",
                                    "Knife"
                                },
                                Attrs = new List<Attr>
                                {
                                    new Attr() { Name = "Cost", BaseValue = 30 }
                                },
                                AttrMods = new List<AttrMod>()
                                {
                                    new AttrMod() { TargetAttr = "PhysicalMod", Id = "KitchenKnife", Value = 6},
                                    new AttrMod() { TargetAttr = "CritChance", Id = "KitchenKnife", Value = 0.05f },
                                    new AttrMod() { TargetAttr = "Speed", Id = "KitchenKnife", Value = 0.5f},
                                },
                                FlavorText = "Your mom chopped a lot of onions with this thing. Weird thought."
                            }
                        },
                    },
                    Skills = new List<string> { "Punch", "MeleeSlash", "PoisonCut" },
                    KnownSkills = new List<string>(){ "Punch", "MeleeSlash", "PoisonCut" },
                    Avatar = "entity_body1"
                }
            };
            
            //Parse gear and apply default
            foreach (Hero h in StarterClasses)
            {
                // Visits every hero and, within it, every gear slot. Each slot holds its own Item
                // built in the initializer, and no item is shared between heroes, so each item is
                // visited once. Only items in Gear are applied, and only the hero's own Attrs list
                // is passed, so one hero's gear is never applied to another hero's attributes.
                // Some mods target an attribute the hero does not list, such as the Priest's Cross
                // adding CritChance 0.1 to a hero with no CritChance attr.
                foreach (KeyValuePair<string, Item> p in h.Gear)
                {
                    // Runs before Affect, so Affect receives the item after its level-1
                    // adjustment; swapping the two calls would apply the item as built. The
                    // starter items set no Level in their initializers, unlike the DarkOrb in
                    // ItemDatabase at 100, so the 1 passed here is the only level this file gives
                    // them.
                    p.Value.AdjustToLevel(1);
                    // The list passed is the Attrs object stored on the Hero itself, not a
                    // separate list, so anything Affect writes lands on the hero. Mod totals per
                    // hero, for scale: Priest has Power 10, DarkDef 12, PhysicalMod 15, DarkMod 12
                    // and CritChance 0.1. Doctor has Power 10, PhysicalDef 5, Health 30, HealMod
                    // 10, PhysicalMod 7, DarkDef 10 and Speed 1. Student has PhysicalMod 8,
                    // PhysicalDef 7, CritChance 0.03+0.02+0.05, Speed 0.5+0.5, DarkDef 5 and
                    // Health 10.
                    p.Value.Affect(h.Attrs);
                }
            }
        }
    }
}
