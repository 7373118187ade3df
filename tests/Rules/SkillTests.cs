/*
 * Tests skill rules: CanUse needs the skill's power cost and no cooldown, and power is spent after
 * the cast resolves. Tag requirements follow the equipped gear, Blinded cancels one cast,
 * dungeon-only mods are gone after a run, and every entity has a free damaging skill. Simulate
 * steps DungeonController.Simulate one yield at a time so the tests can look at state between
 * steps.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Ui;
using UnityEngine;
using Xunit;

namespace Melvania.Tests.Rules
{
    /// <summary>The skills' rules: /work/shared/skills.md.</summary>
    public class SkillTests : GameTest
    {
        private static DatabaseController Db => BaseMonoBehaviour.Get<DatabaseController>();
        private static DungeonController Dungeon => BaseMonoBehaviour.Get<DungeonController>();

        [Fact]
        public void ASkillNeedsItsPowerAndIsBlockedWhileOnCooldown()
        {
            var uppercut = Skill("Uppercut"); // 8 power
            var user = Make.Mob();
            user.CurrentPower = 7;
            // Power 7 is one short of the cost of 8 and power 8 is enough, so the cost check is
            // inclusive.
            Assert.False(user.CanUse(uppercut));
            user.CurrentPower = 8;
            Assert.True(user.CanUse(uppercut));

            new Timeline().AddSkill(uppercut);
            // Adding the skill to a timeline puts it on cooldown, and CanUse refuses it even with
            // enough power.
            Assert.False(user.CanUse(uppercut));
        }

        [Fact]
        public void ACastSpendsItsPowerAfterItResolves()
        {
            NewGame(1); // Priest: Dark Ball costs 5
            // The database entry itself is wrapped, not a clone, so the casts made during the
            // simulated run go through this wrapper.
            var darkBall = Db.SkillDatabase.Skills.First(x => x.Id == "DarkBall");
            var onUse = darkBall.OnUse;
            int? powerAtCast = null;
            darkBall.OnUse = (s, u, t) =>
            {
                // Only the hero's casts are recorded; power is read before the original OnUse
                // runs.
                if (u is Hero) powerAtCast = u.CurrentPower;
                onUse(s, u, t);
            };
            var casts = 0;
            var hero = Game.Player.Hero;
            var before = 0;

            foreach (var _ in Simulate("RatSewers"))
            {
                if (powerAtCast != null)
                {
                    // At the moment of the cast the power still equals the previous step's value,
                    // and after the step it is 5 lower, so the cost is taken after the skill
                    // resolves.
                    Assert.Equal(before, powerAtCast);
                    Assert.Equal(before - 5, hero.CurrentPower);
                    powerAtCast = null;
                    casts++;
                }

                before = hero.CurrentPower;
            }

            // At least one cast is required so the checks in the loop actually ran.
            Assert.NotEqual(0, casts);
        }

        [Fact]
        public void ASkillWithTagRequirementsNeedsGearWithTheTags()
        {
            NewGame(0); // Soldier with a pistol
            var hero = Game.Player.Hero;
            // With ample power only the tag requirements decide.
            hero.CurrentPower = 100;
            Assert.True(hero.CanUse(Skill("HipShot")));
            Assert.False(hero.CanUse(Skill("MeleeSlash")));

            var pipe = Make.Item(ItemType.Weapon, "Pipe", 5, "Melee");
            Game.Player.Inventory.Add(pipe);
            // The melee pipe replaces the pistol, so HipShot's tag requirement fails and
            // MeleeSlash's is met.
            Game.Player.EquipGear(pipe);

            Assert.False(hero.CanUse(Skill("HipShot")));
            Assert.True(hero.CanUse(Skill("MeleeSlash")));
        }

        [Fact]
        public void BlindedCancelsTheTargetsNextCastOnly()
        {
            NewGame();
            // A fresh timeline, so the Single below sees only this test's effect.
            Dungeon.Timeline = new Timeline();
            var hero = Game.Player.Hero;
            var flash = Skill("CameraFlash");
            // A mob uses the flash on the hero, which puts Blinded on the hero.
            flash.OnUse(flash, Make.Mob(("Health", 10)), hero);
            var blinded = Dungeon.Timeline.ActiveEffects.Single(x => x.Target == hero && x.Name == "Blinded");
            var punch = Skill("Punch");
            var foe = Make.Mob(("Health", 100));
            var targets = new List<EntityBase> { foe };

            // As the dungeon loop runs a cast: the caster's effects, the skill on each target, the effects' end.
            Assert.True(blinded.OnTargetCasting(blinded, punch, targets));
            punch.OnUse(punch, hero, foe);
            blinded.OnTargetCastingEnd(blinded, punch, targets);
            // The blinded punch deals no damage, and the effect is removed once the cast ends.
            Assert.Equal(100, foe.CurrentHealth);
            Assert.Empty(Dungeon.Timeline.ActiveEffects);

            punch.OnUse(punch, hero, foe);
            // The next punch hits, so Blinded cancels one cast only.
            Assert.True(foe.CurrentHealth < 100);
        }

        [Fact]
        public void NoDungeonModOutlastsTheRun()
        {
            NewGame();
            var player = Game.Player;
            var milo = Make.Companion("CMilo", 1);
            player.Companions.Add(milo);
            player.DungeonCompanions.Add(milo.Id);
            var party = new EntityBase[] { player.Hero, milo };
            foreach (var member in party)
            {
                // Lasting and slow, so the dog in the last room gets its scream in.
                member.Attrs.Get("Health").BaseValue = 100000;
                // The Slowed mod is marked as a dungeon mod, so the run must also remove this
                // test-made mod.
                member.Attrs.Get("Speed").Mod(new AttrMod { Id = "Slowed", Type = AttrModType.Percent, Value = -0.8f, DungeonMod = true });
            }

            var terrified = false;

            foreach (var _ in Simulate("CityHospital"))
            {
                // Records whether a dungeon mod on PhysicalMod appeared at any step of the run.
                terrified |= player.Hero.Attrs.Get("PhysicalMod").Mods.Any(x => x.DungeonMod);
            }

            Assert.True(terrified);
            // After the run no member keeps any dungeon mod, whether the run added it or the test
            // did.
            Assert.DoesNotContain(party.SelectMany(x => x.Attrs).SelectMany(x => x.Mods), x => x.DungeonMod);
        }

        [Fact]
        public void EveryHeroCompanionAndMobHasAFreeDamagingSkill()
        {
            Dungeon.Timeline = new Timeline();
            var heroes = Enumerable.Range(0, Db.HeroDatabase.StarterClasses.Count).Select(x => (EntityBase)Make.Starter(x));
            var companions = Db.CompanionDatabase.Companions.Select(x => (EntityBase)Make.Companion(x.Id, 1));
            var mobs = Db.MobDatabase.Mobs.Select(x => x.Clone()).ToList();
            // Mobs are cloned and set to level 1 so their attrs are ready before the skills are
            // tried.
            mobs.ForEach(x => x.AdjustToLevel(1));

            foreach (var user in heroes.Concat(companions).Concat(mobs))
            {
                // With zero power only skills that cost nothing pass CanUse.
                user.CurrentPower = 0;
                Assert.True(user.Skills.Select(Skill).Any(skill =>
                {
                    // A skill counts only if it is usable now and has no cooldown, and it is
                    // damaging only if the target ends below 1000 health.
                    if (!user.CanUse(skill) || skill.Attributes.GetVal("Cooldown") > 0) return false;
                    var target = Make.Mob(("Health", 1000));
                    skill.OnUse(skill, user, target);
                    return target.CurrentHealth < 1000;
                }), user.Id + " has no free damaging skill");
            }
        }

        /// <summary>
        /// First throws on an unknown id, failing the test that names it.
        /// </summary>
        private static Skill Skill(string id) => Db.SkillDatabase.Skills.First(x => x.Id == id).Clone();

        /// <summary>Runs a dungeon of the player's map as TravelController does, step by step.</summary>
        private static IEnumerable<object> Simulate(string dungeonId)
        {
            var dungeon = BaseMonoBehaviour.Get<MapController>().CurrentMap.Dungeons.First(x => x.Id == dungeonId);
            // Initialize runs before Simulate so the dungeon's state is set up for level 1.
            Dungeon.Initialize(dungeon, 1);
            // The run needs the scene's dungeon panel, found by its object name.
            var run = Dungeon.Simulate(dungeon, GameObject.Find("_DungeonSimPanel").GetComponent<DungeonSimPanelUi>());
            while (run.MoveNext()) yield return run.Current;
        }
    }
}
