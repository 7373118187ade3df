/*
 * Builds an in-memory catalogue of enemy definitions: MobDatabase.Initialize fills the public Mobs
 * list with 21 Mob objects, grouped by region into rats, camheads, zombies and darklings. Each
 * entry is pure data set through object initializers: an Id, a display name, a drop rarity, tag
 * strings, named attributes that each hold a base value and one modifier with the Id "LevelMod",
 * skill ids as strings, optional item drops and an avatar key. Nothing is computed or validated
 * here and the class holds no other state. Mobs stays null until Initialize runs, so that call has
 * to come before any read of the list.
 */
using System.Collections.Generic;
using Melvania.RpgSimGame.Entity;
using UnityEngine;

namespace Melvania.RpgSimGame.Database
{
    /// <summary>
    /// Has no constructor logic and no lookup methods, so an instance is empty until Initialize is
    /// called, and any search by Id, tag or rarity has to be written by the code that reads Mobs.
    /// </summary>
    public class MobDatabase
    {
        /// <summary>
        /// Public mutable field holding every definition in the order it is added below; callers
        /// can add, remove or replace entries because nothing here guards it. Entries are not
        /// keyed, so nothing stops two mobs from sharing an Id. The 21 Ids written here are all
        /// distinct, and a new entry should keep them that way if anything finds mobs by Id.
        /// </summary>
        public List<Mob> Mobs;

        /// <summary>
        /// Rebuilds the whole catalogue on each call. The field is pointed at a fresh list rather
        /// than cleared, so a reference taken from an earlier call still points at the old list and
        /// its old Mob objects, and edits made to those objects do not carry over. The additions
        /// run in a fixed order, so each mob sits at the same index after every call.
        /// </summary>
        public void Initialize()
        {
            // Assigning a new list here, instead of adding to whatever list is already present, is
            // what keeps a repeated call from doubling every entry.
            Mobs = new List<Mob>();

            #region Rat
            
            // Weakest rat, and the pattern every later entry follows: each attribute is an Attr
            // with a string Name, a BaseValue and a one-item Mods list. Attribute names, skill ids
            // and avatar keys are plain strings, so a misspelling still compiles and is only
            // noticed by whatever matches on them. RandDropTypes lists ItemType enum values, and
            // only the first four rat entries set it.
            Mobs.Add(new Mob()
            {
                Id = "Rat",
                EntityName = "Rat",
                DropRarity = Rarity.Common,
                RandDropTypes = new List<ItemType>()
                {
                    ItemType.HeadArmor,
                    ItemType.LegArmor,
                    ItemType.BodyArmor,
                },
                Tags = new List<string>()
                {
                    "Pest",
                },
                Attrs = new List<Attr>()
                {
                    new Attr()
                    {
                        // Health 15 with a LevelMod of 0.5 is the lowest Health in the catalogue;
                        // at the other end, The Dark Lord has 2000 with 10.
                        Name="Health",
                        BaseValue=15,
                        Mods=new List<AttrMod>()
                        {
                            new AttrMod(){
                                // Every AttrMod in the catalogue uses this same Id string and sets
                                // only the LevelMod field, so the difference between attributes
                                // lies entirely in that float. Each Mods list is built inline, so
                                // every Attr gets its own AttrMod object and none is shared
                                // between attributes or mobs.
                                Id="LevelMod", LevelMod=0.5f
                            }
                        }
                    },
                    new Attr()
                    {
                        Name="Power",
                        BaseValue=20,
                        Mods=new List<AttrMod>()
                        {
                            new AttrMod(){
                                // Power's LevelMod is 0.5 on every entry except The Queen Rat and
                                // The Dark Lord, which use 1.
                                Id="LevelMod", LevelMod=0.5f
                            }
                        }
                    },
                    new Attr()
                    {
                        Name="PhysicalMod",
                        BaseValue=2,
                        Mods=new List<AttrMod>()
                        {
                            new AttrMod(){
                                // PhysicalMod appears on every rat, camhead and zombie and on the
                                // tentacle, but not on the other darkling entries, which carry
                                // DarkMod instead.
                                Id="LevelMod", LevelMod=0.3f
                            }
                        }
                    },
                    new Attr()
                    {
                        Name="Speed",
                        BaseValue=10,
                        Mods=new List<AttrMod>()
                        {
                            new AttrMod(){
                                // Speed keeps a LevelMod entry even at 0f, so every attribute in
                                // the catalogue has exactly one modifier. Rats use 0 for Speed,
                                // and so do camheads apart from the soldier at .05. Zombies and
                                // darklings use small non-zero values from .005 to .02.
                                Id="LevelMod", LevelMod=0f
                            }
                        }
                    },
                },
                Skills = new List<string>()
                {
                    "Bite"
                },
                Avatar = "mob_rat",
            });
            
            // Rare rat with the same Health, Power and modifiers as the Rat. It differs in four
            // ways: PhysicalMod base 4 instead of 2, Speed 5 instead of 10, Weapon in place of
            // BodyArmor among its random drop types, and an extra InfectingBite skill. Its
            // attributes use a compact one-line form, which builds the same Attr and AttrMod
            // objects as the expanded form above.
            Mobs.Add(new Mob()
            {
                Id = "InfectedRat",
                EntityName = "Infected Rat",
                DropRarity = Rarity.Rare,
                RandDropTypes = new List<ItemType>()
                {
                    ItemType.HeadArmor,
                    ItemType.LegArmor,
                    ItemType.Weapon,
                },
                Tags = new List<string>()
                {
                    "Pest",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=15, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="Power", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=4, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.3f}}},
                    new Attr()
                    {Name="Speed", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "Bite",
                    "InfectingBite"
                },
                Avatar = "mob_ratpoison",
            });
            
            // Epic rat whose random drop types cover all four types used by the first two rats,
            // with the same two skills as the infected rat. It reuses the "mob_ratpoison" avatar
            // key, so two entries share one avatar and the avatar alone does not tell them apart.
            Mobs.Add(new Mob()
            {
                Id = "DiseasedAggressiveRat",
                EntityName = "Diseased Aggressive Rat",
                DropRarity = Rarity.Epic,
                RandDropTypes = new List<ItemType>()
                {
                    ItemType.HeadArmor,
                    ItemType.LegArmor,
                    ItemType.BodyArmor,
                    ItemType.Weapon,
                },
                Tags = new List<string>()
                {
                    "Pest",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=40, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Power", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=4, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "Bite",
                    "InfectingBite"
                },
                Avatar = "mob_ratpoison",
            });
            
            // Legendary rat and the only rat whose random drops include Offhand. It is the first
            // entry with SpecialDrops: one ItemDrop that names its item by the string id "DarkOrb"
            // and has a DropRate of 0.1f. Entries without SpecialDrops leave that property at the
            // value Mob itself starts with.
            Mobs.Add(new Mob()
            {
                Id = "KingRat",
                EntityName = "The King Rat",
                DropRarity = Rarity.Legendary,
                RandDropTypes = new List<ItemType>()
                {
                    ItemType.HeadArmor,
                    ItemType.LegArmor,
                    ItemType.BodyArmor,
                    ItemType.Weapon,
                    ItemType.Offhand,
                },
                Tags = new List<string>()
                {
                    "Pest",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=200, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="Power", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Speed", BaseValue=6, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "Bite",
                    "Maul",
                },
                SpecialDrops = new List<ItemDrop>()
                {
                    new ItemDrop(){ItemId = "DarkOrb", DropRate = 0.1f},
                },
                Avatar = "mob_ratbig",
            });
            
            // Legendary rat that, unlike the four rats before it, sets no RandDropTypes; its only
            // drop set here is the 0.1f DarkOrb. Its Health base of 50 is a quarter of The King
            // Rat's 200, but its Power of 40 with a modifier of 1 is the highest Power among the
            // rats.
            Mobs.Add(new Mob()
            {
                Id = "QueenRat",
                EntityName = "The Queen Rat",
                DropRarity = Rarity.Legendary,
                Tags = new List<string>()
                {
                    "Pest",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=50, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="Power", BaseValue=40, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Speed", BaseValue=8, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "Bite",
                    "InfectingMaul",
                },
                SpecialDrops = new List<ItemDrop>()
                {
                    new ItemDrop(){ItemId = "DarkOrb", DropRate = 0.1f},
                },
                Avatar = "mob_ratbigpoison",
            });

            #endregion

            #region Camhead

            // First camhead. Each camhead carries two tags, "Camhead" and "Robot", and adds a
            // PhysicalDef attribute that the rats lack. No camhead sets RandDropTypes.
            Mobs.Add(new Mob()
            {
                Id = "Camhead",
                EntityName = "Cam Head",
                DropRarity = Rarity.Common,
                Tags = new List<string>()
                {
                    "Camhead",
                    "Robot",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=80, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="Power", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "BatonBash",
                    "CameraFlash",
                },
                Avatar = "mob_camhead",
            });

            // Its attribute list matches the Camhead's value for value. It differs only in Id,
            // name, Rare rarity, the extra PistolShot skill and the avatar, so a change to the
            // base camhead's numbers has to be copied here by hand if the two should stay equal.
            Mobs.Add(new Mob()
            {
                Id = "CamheadGunner",
                EntityName = "Cam Head Gunner",
                DropRarity = Rarity.Rare,
                Tags = new List<string>()
                {
                    "Camhead",
                    "Robot",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=80, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="Power", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "BatonBash",
                    "CameraFlash",
                    "PistolShot",
                },
                Avatar = "mob_camheadpistol",
            });

            // Epic camhead with higher numbers than the first two: Health 100, Power 40,
            // PhysicalMod 15 with 1.2 and PhysicalDef 20 with .75. It is the only camhead whose
            // Speed modifier is not zero (.05). It shares MagazineUnload with the sentry in place
            // of the gunner's PistolShot.
            Mobs.Add(new Mob()
            {
                Id = "CamheadSoldier",
                EntityName = "Cam Head Soldier",
                DropRarity = Rarity.Epic,
                Tags = new List<string>()
                {
                    "Camhead",
                    "Robot",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=100, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="Power", BaseValue=40, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=15, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.2f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.75f}}},
                    new Attr()
                    {Name="Speed", BaseValue=4, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.05f}}},
                },
                Skills=new List<string>()
                {
                    "BatonBash",
                    "CameraFlash",
                    "MagazineUnload",
                },
                Avatar = "mob_camheadmgun",
            });

            
            // Epic like the soldier, but its skill set shares only MagazineUnload with the other
            // camheads and has neither BatonBash nor CameraFlash. Its PhysicalDef modifier of 2 is
            // the highest among camheads, and its Health modifier of 4 is second only to the
            // Baron's 6.
            Mobs.Add(new Mob()
            {
                Id = "CamheadSentry",
                EntityName = "Cam Head Sentry",
                DropRarity = Rarity.Epic,
                Tags = new List<string>()
                {
                    "Camhead",
                    "Robot",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=120, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=4f}}},
                    new Attr()
                    {Name="Power", BaseValue=40, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=15, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.3f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="Speed", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "IdleBullet",
                    "BulletSpray",
                    "MagazineUnload"
                },
                Avatar = "mob_camheadsentry",
            });
            
            // Legendary camhead with Health 800. It has the first CritChance attribute in the
            // catalogue, and its base of 0.3f shows that BaseValue takes fractional values as well
            // as the whole numbers used elsewhere; the CritChance modifier is 0f. It is the only
            // entry with Brace and HeadshotReflex, and it carries the 0.1f DarkOrb drop.
            Mobs.Add(new Mob()
            {
                Id = "CamheadBaron",
                EntityName = "Cam Head Baron",
                DropRarity = Rarity.Legendary,
                Tags = new List<string>()
                {
                    "Camhead",
                    "Robot",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=800, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=6f}}},
                    new Attr()
                    {Name="Power", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Speed", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.3f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "Brace",
                    "CameraFlash",
                    "PistolShot",
                    "HeadshotReflex",
                },
                SpecialDrops = new List<ItemDrop>()
                {
                    new ItemDrop(){ItemId = "DarkOrb", DropRate = 0.1f},
                },
                Avatar = "mob_camheadboss",
            });
            
            #endregion

            #region Zombies
            
            // Zombie entries use HealMod and DarkDef in place of the camheads' PhysicalDef, with
            // The Claw the one zombie that has all three. Every zombie except the toxic one lists
            // Regrowth. This one has Health 120 with modifier 2 and PhysicalMod 10 with 1.5.
            Mobs.Add(new Mob()
            {
                Id = "Zombie",
                EntityName = "Zombie",
                DropRarity = Rarity.Common,
                Tags = new List<string>()
                {
                    "Zombie",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=120, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="Power", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="HealMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=6, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.02f}}},
                },
                Skills=new List<string>()
                {
                    "ZombieBite",
                    "Regrowth",
                },
                Avatar = "mob_zombie",
            });
            
            // Same PhysicalMod, HealMod, DarkDef and Speed numbers as the Zombie, with lower
            // Health (100, modifier 1.8) and higher Power (30). It reuses InfectingBite, a skill
            // id also held by two rats, so a skill id is not tied to one family and renaming it
            // touches several entries.
            Mobs.Add(new Mob()
            {
                Id = "ToxicZombie",
                EntityName = "Toxic Zombie",
                DropRarity = Rarity.Rare,
                Tags = new List<string>()
                {
                    "Zombie",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=100, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=1.8f}}},
                    new Attr()
                    {Name="Power", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="HealMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=6, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.02f}}},
                },
                Skills=new List<string>()
                {
                    "ZombieBite",
                    "ToxicDisease",
                    "InfectingBite"
                },
                Avatar = "mob_zombiepoison",
            });

            
            // Epic zombie whose Health modifier of 1 is the lowest among zombies, while its
            // HealMod modifier of 2 and its DarkDef of 20 with .8 are above the Zombie's. It is
            // the only entry with BegForBlood and uses the "mob_zombiehand" avatar.
            Mobs.Add(new Mob()
            {
                Id = "Schnorrer",
                EntityName = "Schnorrer",
                DropRarity = Rarity.Epic,
                Tags = new List<string>()
                {
                    "Zombie",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=100, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Power", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="HealMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.8f}}},
                    new Attr()
                    {Name="Speed", BaseValue=8, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.02f}}},
                },
                Skills=new List<string>()
                {
                    "BegForBlood",
                    "Regrowth",
                },
                Avatar = "mob_zombiehand",
            });
            
            // Epic zombie with the same HealMod, DarkDef and Speed values as the Schnorrer, but
            // higher Health (150, modifier 3), Power 40 and PhysicalMod 30 with modifier 2.
            // TerrorizingScream appears on no other entry.
            Mobs.Add(new Mob()
            {
                Id = "DemikhovsDog",
                EntityName = "Demikhov's Dog",
                DropRarity = Rarity.Epic,
                Tags = new List<string>()
                {
                    "Zombie",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=150, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=3f}}},
                    new Attr()
                    {Name="Power", BaseValue=40, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="HealMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.8f}}},
                    new Attr()
                    {Name="Speed", BaseValue=6, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.02f}}},
                },
                Skills=new List<string>()
                {
                    "ZombieBite",
                    "Regrowth",
                    "TerrorizingScream",
                },
                Avatar = "mob_zombiedog",
            });
            
            // Legendary zombie with eight attributes, the most of any entry apart from the
            // tentacle's nine. It adds PhysicalDef and a CritChance of 0.4f, the highest crit base
            // in the catalogue, with modifier 0f. Its DarkOrb DropRate of 0.3f is three times the
            // 0.1f used by four other entries.
            Mobs.Add(new Mob()
            {
                Id = "TheClaw",
                EntityName = "The Claw",
                DropRarity = Rarity.Legendary,
                Tags = new List<string>()
                {
                    "Zombie",
                },
                Attrs=new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=1000, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=6f}}},
                    new Attr()
                    {Name="Power", BaseValue=40, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="HealMod", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.8f}}},
                    new Attr()
                    {Name="Speed", BaseValue=12, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.02f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.4f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0f}}},
                },
                Skills=new List<string>()
                {
                    "ZombieBite",
                    "Regrowth",
                    "SwampDisease",
                    "BeheadingSlash",
                },
                SpecialDrops = new List<ItemDrop>()
                {
                    new ItemDrop(){ItemId = "DarkOrb", DropRate = 0.3f},
                },
                Avatar = "mob_zombieclaw",
            });
            
            #endregion
            
            #region Darkling
            
            // First darkling. The dark family uses DarkMod in place of PhysicalMod, and every
            // darkling carries CritChance at a 0.2f base with a 0.002f modifier, which are the
            // only non-zero CritChance modifiers in the catalogue. This entry's Speed base of 13
            // is the highest of any mob.
            Mobs.Add(new Mob()
            {
                Id = "Darkling",
                EntityName = "Darkling",
                DropRarity = Rarity.Common,
                Tags = new List<string>()
                {
                    "Dark",
                },
                Attrs = new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=60, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="Power", BaseValue=50, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.5f}}},
                    new Attr()
                    {Name="DarkMod", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Speed", BaseValue=13, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.02f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.2f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.002f}}},
                },
                Skills=new List<string>()
                {
                    "DarkWhip",
                    "Discharge",
                },
                Avatar = "mob_darkling",
            });
            
            // Rare darkling that shares DarkWhip with the Darkling but has SiphonPower and
            // DarkBall in place of Discharge. It is the only entry below Legendary with a special
            // drop (DarkOrb at 0.1f).
            Mobs.Add(new Mob()
            {
                Id = "Darklurker",
                EntityName = "Darklurker",
                DropRarity = Rarity.Rare,
                Tags = new List<string>()
                {
                    "Dark",
                },
                Attrs = new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=100, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=3f}}},
                    new Attr()
                    {Name="Power", BaseValue=50, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="DarkMod", BaseValue=15, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.8f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Speed", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.015f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.2f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.002f}}},
                },
                Skills=new List<string>()
                {
                    "DarkWhip",
                    "SiphonPower",
                    "DarkBall",
                },
                SpecialDrops = new List<ItemDrop>()
                {
                    new ItemDrop(){ItemId = "DarkOrb", DropRate = 0.1f},
                },
                Avatar = "mob_darklurker",
            });
            
            // Legendary darkling with five skills and a Speed modifier of .005, the smallest
            // non-zero modifier in the catalogue. DarkOrb drops here at 0.3f, the same rate as The
            // Claw.
            Mobs.Add(new Mob()
            {
                Id = "Darklog",
                EntityName = "Darklog",
                DropRarity = Rarity.Legendary,
                Tags = new List<string>()
                {
                    "Dark",
                },
                Attrs = new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=200, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=3f}}},
                    new Attr()
                    {Name="Power", BaseValue=60, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="DarkMod", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=8, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.005f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.2f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.002f}}},
                },
                Skills=new List<string>()
                {
                    "SiphonPower",
                    "DarkBall",
                    "DarkBallRain",
                    "CurseOfDarkness",
                    "AuraOfDarkness",
                },
                SpecialDrops = new List<ItemDrop>()
                {
                    new ItemDrop(){ItemId = "DarkOrb", DropRate = 0.3f},
                },
                Avatar = "mob_darklog",
            });
            
            // Epic darkling added after the Legendary Darklog, so in this region the list does not
            // rise by rarity as it does for rats, camheads and zombies; code that reads Mobs by
            // position should not assume rarity ascends. It is the only entry with ImmobilizingWeb
            // and uses the "mob_darkspider" avatar key.
            Mobs.Add(new Mob()
            {
                Id = "DarkCrawler",
                EntityName = "Dark Crawler",
                DropRarity = Rarity.Epic,
                Tags = new List<string>()
                {
                    "Dark",
                },
                Attrs = new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=100, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="Power", BaseValue=50, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="DarkMod", BaseValue=15, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.2f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=5, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="Speed", BaseValue=10, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.02f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.2f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.002f}}},
                },
                Skills=new List<string>()
                {
                    "DarkWhip",
                    "SiphonPower",
                    "AgonizingCurse",
                    "ImmobilizingWeb",
                },
                Avatar = "mob_darkspider",
            });
            
            // Largest numbers in the catalogue: Health 2000 with modifier 10, Power 100 with 1,
            // and DarkMod and DarkDef of 30 with 2.5 each. Its DarkOrb DropRate of 0.9f is the
            // highest of any entry. Its Speed modifier of .01 is half the Darkling's .02.
            Mobs.Add(new Mob()
            {
                Id = "TheDarklord",
                EntityName = "The Dark Lord",
                DropRarity = Rarity.Legendary,
                Tags = new List<string>()
                {
                    "Dark",
                },
                Attrs = new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=2000, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=10f}}},
                    new Attr()
                    {Name="Power", BaseValue=100, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="DarkMod", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=8, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.01f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.2f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.002f}}},
                },
                Skills=new List<string>()
                {
                    "SiphonPower",
                    "DarkBallRain",
                    "AgonizingCurse",
                    "CurseOfDarkness",
                    "AuraOfDarkness",
                },
                SpecialDrops = new List<ItemDrop>()
                {
                    new ItemDrop(){ItemId = "DarkOrb", DropRate = 0.9f},
                },
                Avatar = "mob_darkboss",
            });
            
            // Last entry, and the only one with both DarkMod and PhysicalMod (each 30 with
            // modifier 2.5); together with HealMod that gives it nine attributes. It is Legendary
            // yet sets no SpecialDrops, and its two skills, LeechingSmash and MendingDarkness,
            // appear on no other entry.
            Mobs.Add(new Mob()
            {
                Id = "TentacleOfTheDarkLord",
                EntityName = "Tentacle of The Dark Lord",
                DropRarity = Rarity.Legendary,
                Tags = new List<string>()
                {
                    "Dark",
                },
                Attrs = new List<Attr>()
                {
                    new Attr()
                    {Name="Health", BaseValue=400, Mods=new List<AttrMod>(){
                        new AttrMod(){Id="LevelMod", LevelMod=4f}}},
                    new Attr()
                    {Name="Power", BaseValue=80, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.5f}}},
                    new Attr()
                    {Name="DarkMod", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="PhysicalMod", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=2.5f}}},
                    new Attr()
                    {Name="HealMod", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1f}}},
                    new Attr()
                    {Name="PhysicalDef", BaseValue=20, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="DarkDef", BaseValue=30, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=1.5f}}},
                    new Attr()
                    {Name="Speed", BaseValue=12, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=.01f}}},
                    new Attr()
                    {Name="CritChance", BaseValue=0.2f, Mods=new List<AttrMod>(){new AttrMod(){Id="LevelMod", LevelMod=0.002f}}},
                },
                Skills=new List<string>()
                {
                    "LeechingSmash",
                    "MendingDarkness",
                },
                Avatar = "mob_darktentacle",
            });
           

            #endregion
        }
    }
}
