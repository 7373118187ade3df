using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Entity = Melvania.RpgSimGame.Entity;

namespace Melvania.Tests.Rules
{
    /// <summary>Entities and items built as the game builds them, for the rule tests.</summary>
    internal static class Make
    {
        /// <summary>A starter class (0 Soldier, 1 Priest, 2 Doctor, 3 Student) set up as a new game does.</summary>
        public static Hero Starter(int index)
        {
            var db = new HeroDatabase();
            db.Initialize();
            var hero = (Hero)db.StarterClasses[index].Clone();
            hero.AdjustToLevel(1);
            hero.ApplyStats();
            return hero;
        }

        public static Entity.Player PlayerWith(int index) => new Entity.Player { Hero = Starter(index), Inventory = new List<Item>() };

        /// <summary>A companion as a dungeon drop makes it join.</summary>
        public static Companion Companion(string id, int level)
        {
            var db = new CompanionDatabase();
            db.Initialize();
            var companion = (Companion)db.Companions.First(x => x.Id == id).Clone();
            companion.SetLevel(level);
            return companion;
        }

        /// <summary>A mob with these base attributes, at full health.</summary>
        public static Mob Mob(params (string Name, float Value)[] attrs)
        {
            var mob = new Mob { Attrs = attrs.Select(x => new Attr { Name = x.Name, BaseValue = x.Value }).ToList(), Skills = new List<string>(), Tags = new List<string>() };
            mob.CurrentHealth = mob.Attrs.GetValInt("Health");
            return mob;
        }

        public static Item Item(ItemType type, string id, float physicalMod, params string[] tags) => new Item
        {
            Id = id, Name = id, Type = type.ToString(), Tags = tags.ToList(), AttrReqs = new List<AttrReq>(), Attrs = new List<Attr>(), DropTags = new List<string>(),
            AttrMods = new List<AttrMod> { new AttrMod { Id = id, TargetAttr = "PhysicalMod", Value = physicalMod } }
        };
    }
}
