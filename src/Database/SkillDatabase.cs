/*
 * Builds the catalogue of combat skills for heroes and dungeon mobs as Skill objects, each with
 * attributes, an AI score (OnThink), a target picker (OnTarget), an action (OnUse) and a tooltip
 * builder (OnDescription). Initialize fills the public Skills list, and the skills then reach the
 * running dungeon through the private helpers at the end of the class. Those helpers register
 * timed effects on the DungeonController's Timeline, apply damage through
 * DungeonController.ApplyDamage, and edit entity attributes with removable modifiers. Every OnUse
 * is wrapped by Use, so a cast flagged Cancelled does nothing. The Cancelled flag is set and
 * cleared by the Blinded effect.
 */
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using System.Collections.Generic;
using System;
using System.Linq;
using Melvania.Base.Structure;
using UnityEngine;

namespace Melvania.RpgSimGame.Database
{
    public partial class SkillDatabase
    {
        /// <summary>
        /// Stays null until Initialize runs. After it runs it holds 36 skills, and every Id in it
        /// is distinct.
        /// </summary>
        public List<Skill> Skills;

        /// <summary>
        /// Every skill named by heroes, mobs, companions and scrolls. Each hero and mob keeps one
        /// free damaging skill (no PowerReq, no Cooldown) so every fight ends.
        /// </summary>
        public void Initialize()
        {
            // A new list is made on every call, so calling Initialize again drops the earlier
            // Skill objects together with any runtime state on them, such as the Cancelled flag.
            Skills = new List<Skill>();

            #region Hero

            // Free filler attack with a fixed score of 10. Besides dealing damage, each use gives
            // back power at the Recharge rate of 0.15, which the tooltip shows as "15%" through
            // Percent.
            Skills.Add(new Skill()
            {
                Id = "Punch", Name = "Punch", Sprite = "skill_punch", EffectSprite = "effect_punch", SoundFxCast = "punch",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 3.5f },
                    new Attr() { Name = "Recharge", BaseValue = 0.15f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) =>
                {
                    // The hit is resolved first and the power refund second. The refund reads
                    // Recharge from the skill at use time, so a changed attribute applies on the
                    // next cast.
                    ClassicDamage(s, u, t, "Physical");
                    RechargePower(s, u, s.Attributes.GetVal("Recharge"));
                }),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage and recharges {Percent(s, "Recharge")} of power."),
            });

            // TagReqs lists Firearm, the weapon tag this skill asks for. Crit rolls with CritMod
            // 2, so CritHit shows twice the user's CritChance, capped at 100%.
            Skills.Add(new Skill()
            {
                Id = "HipShot", Name = "Hip Shot", Sprite = "skill_hipshot", EffectSprite = "effect_bullet", SoundFxCast = "gunshot",
                Tags = new List<string>() { "Physical", "Critable" },
                TagReqs = new List<string>() { "Firearm" },
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 5f },
                    new Attr() { Name = "CritDamage", BaseValue = 10f },
                    new Attr() { Name = "CritMod", BaseValue = 2f },
                    new Attr() { Name = "PowerReq", BaseValue = 4 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 20f, -15f),
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => Crit(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"A quick shot: {CritHit(s, u, "Physical")}. Needs a firearm."),
            });

            // Same pattern as Punch, but the damage is Dark and each cast costs 5 power. The fixed
            // 10 score is replaced by IfLowPower with 20 and -15.
            Skills.Add(new Skill()
            {
                Id = "DarkBall", Name = "Dark Ball", Sprite = "skill_darkball", EffectSprite = "effect_darkball", SoundFxCast = "dark",
                Tags = new List<string>() { "Dark" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 5f },
                    new Attr() { Name = "PowerReq", BaseValue = 5 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 20f, -15f),
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Dark")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Dark")} dark damage."),
            });

            // Aims at the foe with the most health. With CritMod 10, any CritChance of 0.1 or more
            // gives a displayed chance of min(1, 0.1 × 10) = 100%.
            Skills.Add(new Skill()
            {
                Id = "Uppercut", Name = "Uppercut", Sprite = "skill_uppercut", EffectSprite = "effect_punch", SoundFxCast = "punch",
                Tags = new List<string>() { "Physical", "Critable" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 6f },
                    new Attr() { Name = "CritDamage", BaseValue = 14f },
                    new Attr() { Name = "CritMod", BaseValue = 10f },
                    new Attr() { Name = "PowerReq", BaseValue = 8 },
                    new Attr() { Name = "Cooldown", BaseValue = 6 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 25f, -20f),
                OnTarget = HighestHealthFoeAlive,
                OnUse = Use((s, u, t) => Crit(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Hits the healthiest foe: {CritHit(s, u, "Physical")}."),
            });

            // OnThink and OnTarget both use LowestHealthFriendAlive, so the score is computed for
            // the same friend the heal will land on. HealScore returns 0 when no friend is alive.
            Skills.Add(new Skill()
            {
                Id = "Mend", Name = "Mend", Sprite = "skill_mend", EffectSprite = "effect_heal", SoundFxCast = "heal",
                Tags = new List<string>() { "Heal" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Heal", BaseValue = 1.5f },
                    new Attr() { Name = "PowerReq", BaseValue = 8 },
                    new Attr() { Name = "Cooldown", BaseValue = 6 },
                },
                OnThink = (s, u, r) => HealScore(s, u, LowestHealthFriendAlive(s, u, r)),
                OnTarget = LowestHealthFriendAlive,
                OnUse = Use((s, u, t) => ClassicHeal(s, u, t)),
                OnDescription = (s, u) => Describe(s, $"Heals the most wounded friend by {CalcHeal(s, u)}."),
            });

            // Same layout as HipShot, with Melee in TagReqs in place of Firearm and a lower
            // CritMod of 1.5.
            Skills.Add(new Skill()
            {
                Id = "MeleeSlash", Name = "Melee Slash", Sprite = "skill_meleeslash", EffectSprite = "effect_slash", SoundFxCast = "slash",
                Tags = new List<string>() { "Physical", "Critable" },
                TagReqs = new List<string>() { "Melee" },
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 4f },
                    new Attr() { Name = "CritDamage", BaseValue = 8f },
                    new Attr() { Name = "CritMod", BaseValue = 1.5f },
                    new Attr() { Name = "PowerReq", BaseValue = 4 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 20f, -15f),
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => Crit(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"A swing of the blade: {CritHit(s, u, "Physical")}. Needs a melee weapon."),
            });

            // The score is built in two steps. IfHaveEffect checks for Poison on the foe that
            // OnTarget would pick and chooses between 22 and -15, and that result becomes the
            // first score handed to IfLowPower.
            Skills.Add(new Skill()
            {
                Id = "PoisonCut", Name = "Poison Cut", Sprite = "skill_poisoncut", EffectSprite = "effect_poison", SoundFxCast = "slash",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>() { "Knife" },
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 3f },
                    new Attr() { Name = "EffectDamage", BaseValue = 1.5f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 4 },
                    new Attr() { Name = "PowerReq", BaseValue = 8 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, LowestHealthFoeAlive(s, u, r).FirstOrDefault(), "Poison", 22f, -15f), -15f),
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) =>
                {
                    // The direct hit uses Damage (3). The poison then triggers EffectDamage (1.5)
                    // every Duration (2) for Ticks (4) triggers, through AddDot.
                    ClassicDamage(s, u, t, "Physical");
                    AddDot(s, u, t, "Poison", "Physical", "EffectDamage");
                }),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage, then poisons for {Dot(s, u, "Physical", "EffectDamage")}. Needs a knife."),
            });

            #endregion

            #region Rat

            // The rat's free attack has no PowerReq or Cooldown attribute and a fixed score of 10.
            Skills.Add(new Skill()
            {
                Id = "Bite", Name = "Bite", Sprite = "skill_bite", EffectSprite = "effect_bite", SoundFxCast = "bite",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.4f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage."),
            });

            // Same two-step score as Poison Cut, but it checks the Infection effect and uses
            // 20/-12. The infection triggers 0.3 damage 3 times.
            Skills.Add(new Skill()
            {
                Id = "InfectingBite", Name = "Infecting Bite", Sprite = "skill_infectingbite", EffectSprite = "effect_bite", SoundFxCast = "bite",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.6f },
                    new Attr() { Name = "EffectDamage", BaseValue = 0.3f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 3 },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, LowestHealthFoeAlive(s, u, r).FirstOrDefault(), "Infection", 20f, -12f), -15f),
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) =>
                {
                    // Both parts target the same entity t. The direct hit comes before the
                    // infection is registered.
                    ClassicDamage(s, u, t, "Physical");
                    AddDot(s, u, t, "Infection", "Physical", "EffectDamage");
                }),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage and infects for {Dot(s, u, "Physical", "EffectDamage")}."),
            });

            // Maul copies Uppercut's selection (healthiest foe, IfLowPower with 25 and -20) at rat
            // scale: Damage 1, CritDamage 2.
            Skills.Add(new Skill()
            {
                Id = "Maul", Name = "Maul", Sprite = "skill_maul", EffectSprite = "effect_bite", SoundFxCast = "bite",
                Tags = new List<string>() { "Physical", "Critable" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1f },
                    new Attr() { Name = "CritDamage", BaseValue = 2f },
                    new Attr() { Name = "CritMod", BaseValue = 1.5f },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                    new Attr() { Name = "Cooldown", BaseValue = 6 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 25f, -20f),
                OnTarget = HighestHealthFoeAlive,
                OnUse = Use((s, u, t) => Crit(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Mauls the healthiest foe: {CritHit(s, u, "Physical")}."),
            });

            // Hits the healthiest foe and infects it, but unlike Infecting Bite its score ignores
            // whether the target is already infected.
            Skills.Add(new Skill()
            {
                Id = "InfectingMaul", Name = "Infecting Maul", Sprite = "skill_infectingmaul", EffectSprite = "effect_bite", SoundFxCast = "bite",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1.2f },
                    new Attr() { Name = "EffectDamage", BaseValue = 0.4f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 3 },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                    new Attr() { Name = "Cooldown", BaseValue = 6 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 25f, -20f),
                OnTarget = HighestHealthFoeAlive,
                OnUse = Use((s, u, t) =>
                {
                    // The damage order matches Infecting Bite. The effect name "Infection" is
                    // shared, so both rat skills show the same fx_infection sprite.
                    ClassicDamage(s, u, t, "Physical");
                    AddDot(s, u, t, "Infection", "Physical", "EffectDamage");
                }),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage to the healthiest foe and infects for {Dot(s, u, "Physical", "EffectDamage")}."),
            });

            #endregion

            #region Camhead

            // Free filler attack for the camera-headed mob, with Damage 1 and a fixed score of 10.
            Skills.Add(new Skill()
            {
                Id = "BatonBash", Name = "Baton Bash", Sprite = "skill_batonbash", EffectSprite = "effect_punch", SoundFxCast = "punch",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage."),
            });

            // Picks the foe with the most power. The score goes negative (-20) when that foe is
            // already Blinded, so a second blind is not cast on top of the first.
            Skills.Add(new Skill()
            {
                Id = "CameraFlash", Name = "Camera Flash", Sprite = "skill_cameraflash", EffectSprite = "effect_flash", SoundFxCast = "flash",
                Tags = new List<string>() { "Debuff" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Duration", BaseValue = 5f },
                    new Attr() { Name = "PowerReq", BaseValue = 15 },
                    new Attr() { Name = "Cooldown", BaseValue = 15 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, HighestPowerFoeAlive(s, u, r).FirstOrDefault(), "Blinded", 15f, -20f), -15f),
                OnTarget = HighestPowerFoeAlive,
                OnUse = Use((s, u, t) => Timeline.AddActiveEffect(new ActiveEffect()
                {
                    Target = t, Name = "Blinded", Sprite = "fx_blinded",
                    MaxCd = s.Attributes.GetVal("Duration"), MaxTriggerCount = 1,
                    Tags = new List<string>() { "Debuff" },
                    OnTargetCasting = (fx, skill, targets) =>
                    {
                        // The cancel is marked on the casting skill object itself. Use reads this
                        // flag, so the blinded entity's wrapped OnUse is skipped while the flag is
                        // set.
                        skill.Cancelled = true;
                        return true;
                    },
                    OnTargetCastingEnd = (fx, skill, targets) =>
                    {
                        // The flag must be cleared here because it stays on the Skill. Otherwise
                        // every later use of that skill would also be skipped. Removing the effect
                        // means one blind stops one cast, which matches MaxTriggerCount 1.
                        skill.Cancelled = false;
                        Timeline.RemoveActiveEffect(fx);
                    },
                })),
                OnDescription = (s, u) => Describe(s, "Blinds the foe with the most power: its next skill fails."),
            });

            // CritMod 1 makes the displayed crit chance equal to the user's own CritChance. Its
            // fixed score is 12, compared with the 10 used by the other free attacks.
            Skills.Add(new Skill()
            {
                Id = "PistolShot", Name = "Pistol Shot", Sprite = "skill_pistolshot", EffectSprite = "effect_bullet", SoundFxCast = "gunshot",
                Tags = new List<string>() { "Physical", "Critable" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1.2f },
                    new Attr() { Name = "CritDamage", BaseValue = 2.4f },
                    new Attr() { Name = "CritMod", BaseValue = 1f },
                },
                OnThink = (s, u, r) => 12f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => Crit(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"A pistol shot: {CritHit(s, u, "Physical")}."),
            });

            // OnTarget returns every living foe, while OnUse takes a single entity t. Costs 20
            // power with an 8 cooldown.
            Skills.Add(new Skill()
            {
                Id = "MagazineUnload", Name = "Magazine Unload", Sprite = "skill_magazineunload", EffectSprite = "effect_bullet", SoundFxCast = "burst",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1.5f },
                    new Attr() { Name = "PowerReq", BaseValue = 20 },
                    new Attr() { Name = "Cooldown", BaseValue = 8 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 25f, -20f),
                OnTarget = EveryFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage to every foe."),
            });

            // A weaker free attack (Damage 0.8) with the same fixed score of 10 as Baton Bash.
            Skills.Add(new Skill()
            {
                Id = "IdleBullet", Name = "Idle Bullet", Sprite = "skill_idlebullet", EffectSprite = "effect_bullet", SoundFxCast = "gunshot",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.8f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage."),
            });

            // Hits every foe like Magazine Unload, but has lower damage, costs 10 power and has no
            // Cooldown attribute.
            Skills.Add(new Skill()
            {
                Id = "BulletSpray", Name = "Bullet Spray", Sprite = "skill_bulletspray", EffectSprite = "effect_bullet", SoundFxCast = "burst",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.8f },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 20f, -15f),
                OnTarget = EveryFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage to every foe."),
            });

            // Targets only the user. The Direct modifier adds Amount (20) to PhysicalDef, and
            // OnCleared in AddModEffect removes it again. The -30 branch stops recasting while
            // Braced is still active.
            Skills.Add(new Skill()
            {
                Id = "Brace", Name = "Brace", Sprite = "skill_brace", EffectSprite = "effect_buff", SoundFxCast = "buff",
                Tags = new List<string>() { "Buff" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Amount", BaseValue = 20f },
                    new Attr() { Name = "Duration", BaseValue = 8f },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                    new Attr() { Name = "Cooldown", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, u, "Braced", 18f, -30f), -15f),
                OnTarget = Self,
                OnUse = Use((s, u, t) => AddModEffect(s, t, "Braced", "PhysicalDef", AttrModType.Direct)),
                OnDescription = (s, u) => Describe(s, $"Raises own physical defense by {s.Attributes.GetVal("Amount")}, lasting {s.Attributes.GetVal("Duration")}."),
            });

            // Turns the user into a counter-shooter for up to Ticks (3) hostile casts, or until
            // Duration (8) runs out. The retaliation damage is the raw CritDamage value.
            Skills.Add(new Skill()
            {
                Id = "HeadshotReflex", Name = "Headshot Reflex", Sprite = "skill_headshotreflex", EffectSprite = "effect_buff", SoundFxCast = "buff",
                Tags = new List<string>() { "Physical", "Buff" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "CritDamage", BaseValue = 2f },
                    new Attr() { Name = "Duration", BaseValue = 8f },
                    new Attr() { Name = "Ticks", BaseValue = 3 },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                    new Attr() { Name = "Cooldown", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, u, "Reflex", 16f, -30f), -15f),
                OnTarget = Self,
                OnUse = Use((s, u, t) =>
                {
                    // Read once at cast time and captured by the closures, so later changes to the
                    // skill's CritDamage do not change an effect that is already running.
                    var damage = s.Attributes.GetVal("CritDamage");
                    // OnTargetCastedTo counts a cast only if it was not cancelled and the caster
                    // is on the other side. `is Hero` compared with `!=` is true only when exactly
                    // one of caster and holder is a Hero.
                    Timeline.AddActiveEffect(new ActiveEffect()
                    {
                        Target = t, Name = "Reflex", Sprite = "fx_reflex",
                        MaxCd = s.Attributes.GetVal("Duration"), MaxTriggerCount = s.Attributes.GetValInt("Ticks"),
                        Tags = new List<string>() { "Buff" },
                        OnTargetCastedTo = (fx, caster, skill) => !skill.Cancelled && (caster is Hero) != (t is Hero),
                        OnTargetCastedToEnd = (fx, caster, skill) =>
                        {
                            // Both must still be alive. The holder t is passed as the attacker and
                            // the caster as the victim, which is the reverse of AddDot's argument
                            // order.
                            if (t.IsAlive() && caster.IsAlive())
                                BaseMonoBehaviour.Get<DungeonController>().ApplyDamage(t, caster, "Physical", damage);
                            // TriggerCount drops by one per retaliation. Once it reaches zero or
                            // below, the effect removes itself before Duration ends.
                            if (--fx.TriggerCount <= 0)
                                Timeline.RemoveActiveEffect(fx);
                        },
                    });
                }),
                OnDescription = (s, u) => Describe(s, $"The next {s.Attributes.GetValInt("Ticks")} foes that target this one are shot back for {CalcCritDamage(s, u, "Physical")} physical damage."),
            });

            #endregion

            #region Zombie

            // The zombie's free attack: Damage 1 with a fixed score of 10.
            Skills.Add(new Skill()
            {
                Id = "ZombieBite", Name = "Zombie Bite", Sprite = "skill_zombiebite", EffectSprite = "effect_bite", SoundFxCast = "bite",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage."),
            });

            // Three nested checks decide the score. IfMedHealth on the user picks 0 or 25,
            // IfHaveEffect replaces that with -30 while Regrowth is active, and IfLowPower gets
            // the last word.
            Skills.Add(new Skill()
            {
                Id = "Regrowth", Name = "Regrowth", Sprite = "skill_regrowth", EffectSprite = "effect_heal", SoundFxCast = "heal",
                Tags = new List<string>() { "Heal" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Heal", BaseValue = 0.5f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 3 },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                    new Attr() { Name = "Cooldown", BaseValue = 8 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, u, "Regrowth", IfMedHealth(s, u, 0f, 25f), -30f), -15f),
                OnTarget = Self,
                OnUse = Use((s, u, t) => AddEffect(s, t, "Regrowth", "Heal", (fx, r) =>
                {
                    // Returning false skips the heal once the target is dead. Otherwise
                    // ClassicHeal runs on each trigger, up to Ticks (3) times, Duration (2) apart.
                    if (!t.IsAlive()) return false;
                    ClassicHeal(s, u, t);
                    return true;
                })),
                OnDescription = (s, u) => Describe(s, $"Heals self by {CalcHeal(s, u)} every {s.Attributes.GetVal("Duration")}, {s.Attributes.GetValInt("Ticks")} times."),
            });

            // There is no direct hit. The Damage attribute feeds AddDot instead of EffectDamage,
            // so the whole effect is 0.6 per trigger over 4 triggers.
            Skills.Add(new Skill()
            {
                Id = "ToxicDisease", Name = "Toxic Disease", Sprite = "skill_toxicdisease", EffectSprite = "effect_poison", SoundFxCast = "curse",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.6f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 4 },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, LowestHealthFoeAlive(s, u, r).FirstOrDefault(), "Disease", 18f, -15f), -15f),
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => AddDot(s, u, t, "Disease", "Physical", "Damage")),
                OnDescription = (s, u) => Describe(s, $"Diseases a foe for {Dot(s, u, "Physical", "Damage")}."),
            });

            // Free attack that also heals the user through Leech. With Leech 0.3, a hit that
            // removes 5 health heals ceil(1.5) = 2.
            Skills.Add(new Skill()
            {
                Id = "BegForBlood", Name = "Beg For Blood", Sprite = "skill_begforblood", EffectSprite = "effect_bite", SoundFxCast = "bite",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1f },
                    new Attr() { Name = "Leech", BaseValue = 0.3f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => Leech(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage and heals self by {Percent(s, "Leech")} of it."),
            });

            // Amount is -0.25, applied as a Percent modifier to PhysicalMod on every living foe.
            // Percent shows "25%" and the word "Lowers" supplies the sign. The score only checks
            // Terrified on the lowest-health foe.
            Skills.Add(new Skill()
            {
                Id = "TerrorizingScream", Name = "Terrorizing Scream", Sprite = "skill_terrorizingscream", EffectSprite = "effect_scream", SoundFxCast = "scream",
                Tags = new List<string>() { "Debuff" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Amount", BaseValue = -0.25f },
                    new Attr() { Name = "Duration", BaseValue = 8f },
                    new Attr() { Name = "PowerReq", BaseValue = 15 },
                    new Attr() { Name = "Cooldown", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, LowestHealthFoeAlive(s, u, r).FirstOrDefault(), "Terrified", 20f, -20f), -15f),
                OnTarget = EveryFoeAlive,
                OnUse = Use((s, u, t) => AddModEffect(s, t, "Terrified", "PhysicalMod", AttrModType.Percent)),
                OnDescription = (s, u) => Describe(s, $"Lowers every foe's physical damage by {Percent(s, "Amount")}, lasting {s.Attributes.GetVal("Duration")}."),
            });

            // Applies the Disease DOT to every living foe. Like Terrorizing Scream, its score
            // checks the effect only on the lowest-health foe.
            Skills.Add(new Skill()
            {
                Id = "SwampDisease", Name = "Swamp Disease", Sprite = "skill_swampdisease", EffectSprite = "effect_poison", SoundFxCast = "curse",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.5f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 4 },
                    new Attr() { Name = "PowerReq", BaseValue = 15 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, LowestHealthFoeAlive(s, u, r).FirstOrDefault(), "Disease", 20f, -15f), -15f),
                OnTarget = EveryFoeAlive,
                OnUse = Use((s, u, t) => AddDot(s, u, t, "Disease", "Physical", "Damage")),
                OnDescription = (s, u) => Describe(s, $"Diseases every foe for {Dot(s, u, "Physical", "Damage")}."),
            });

            // The costliest zombie attack: 15 power with a 12 cooldown, scored with IfLowPower
            // using 30 and -25, aimed at the healthiest foe.
            Skills.Add(new Skill()
            {
                Id = "BeheadingSlash", Name = "Beheading Slash", Sprite = "skill_beheadingslash", EffectSprite = "effect_slash", SoundFxCast = "slash",
                Tags = new List<string>() { "Physical", "Critable" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 3f },
                    new Attr() { Name = "CritDamage", BaseValue = 6f },
                    new Attr() { Name = "CritMod", BaseValue = 1.5f },
                    new Attr() { Name = "PowerReq", BaseValue = 15 },
                    new Attr() { Name = "Cooldown", BaseValue = 12 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 30f, -25f),
                OnTarget = HighestHealthFoeAlive,
                OnUse = Use((s, u, t) => Crit(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Slashes the healthiest foe: {CritHit(s, u, "Physical")}."),
            });

            #endregion

            #region Darkling

            // The darkling's free attack deals Dark damage and has a fixed score of 10.
            Skills.Add(new Skill()
            {
                Id = "DarkWhip", Name = "Dark Whip", Sprite = "skill_darkwhip", EffectSprite = "effect_darkball", SoundFxCast = "dark",
                Tags = new List<string>() { "Dark" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Dark")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Dark")} dark damage."),
            });

            // The base score is 15 only if one of the picked foes has more than 0 power, otherwise
            // 0, and IfLowPower then adjusts it. DischargePower receives Amount (0.25) directly.
            Skills.Add(new Skill()
            {
                Id = "Discharge", Name = "Discharge", Sprite = "skill_discharge", EffectSprite = "effect_darkball", SoundFxCast = "dark",
                Tags = new List<string>() { "Dark", "Debuff" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Amount", BaseValue = 0.25f },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                    new Attr() { Name = "Cooldown", BaseValue = 6 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, HighestPowerFoeAlive(s, u, r).Any(x => x.CurrentPower > 0) ? 15f : 0f, -15f),
                OnTarget = HighestPowerFoeAlive,
                OnUse = Use((s, u, t) => DischargePower(s, t, s.Attributes.GetVal("Amount"))),
                OnDescription = (s, u) => Describe(s, $"Drains {Percent(s, "Amount")} of the power of the foe with the most power."),
            });

            // The score is 12 when the lowest-health foe has power to steal and 8 otherwise. With
            // no PowerReq, this skill is free to cast.
            Skills.Add(new Skill()
            {
                Id = "SiphonPower", Name = "Siphon Power", Sprite = "skill_siphonpower", EffectSprite = "effect_darkball", SoundFxCast = "dark",
                Tags = new List<string>() { "Dark" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.8f },
                    new Attr() { Name = "Amount", BaseValue = 3 },
                },
                OnThink = (s, u, r) => LowestHealthFoeAlive(s, u, r).Any(x => x.CurrentPower > 0) ? 12f : 8f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) =>
                {
                    ClassicDamage(s, u, t, "Dark");
                    // Capped at the target's current power, so a foe with 2 power loses 2 and the
                    // user gains 2, never the full 3.
                    var taken = Mathf.Min(t.CurrentPower, s.Attributes.GetValInt("Amount"));
                    DischargePower(s, t, taken);
                    RechargePower(s, u, taken);
                }),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Dark")} dark damage and steals {s.Attributes.GetValInt("Amount")} power."),
            });

            // Same numbers and targeting as Magazine Unload, with Dark damage in place of
            // Physical.
            Skills.Add(new Skill()
            {
                Id = "DarkBallRain", Name = "Dark Ball Rain", Sprite = "skill_darkballrain", EffectSprite = "effect_darkball", SoundFxCast = "dark",
                Tags = new List<string>() { "Dark" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1.5f },
                    new Attr() { Name = "PowerReq", BaseValue = 20 },
                    new Attr() { Name = "Cooldown", BaseValue = 8 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, 25f, -20f),
                OnTarget = EveryFoeAlive,
                OnUse = Use((s, u, t) => ClassicDamage(s, u, t, "Dark")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Dark")} dark damage to every foe."),
            });

            // A Dark DOT of 0.6 per trigger over 5 triggers. Its score checks the Curse effect on
            // the lowest-health foe, which is also the one it targets.
            Skills.Add(new Skill()
            {
                Id = "CurseOfDarkness", Name = "Curse of Darkness", Sprite = "skill_curseofdarkness", EffectSprite = "effect_curse", SoundFxCast = "curse",
                Tags = new List<string>() { "Dark" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 0.6f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 5 },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, LowestHealthFoeAlive(s, u, r).FirstOrDefault(), "Curse", 18f, -15f), -15f),
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => AddDot(s, u, t, "Curse", "Dark", "Damage")),
                OnDescription = (s, u) => Describe(s, $"Curses a foe for {Dot(s, u, "Dark", "Damage")}."),
            });

            // An inline target picker: every living entity that r.Friends(u) returns. Each one
            // gets a +25% Percent modifier on DarkMod. The score checks Aura only on the user.
            Skills.Add(new Skill()
            {
                Id = "AuraOfDarkness", Name = "Aura of Darkness", Sprite = "skill_auraofdarkness", EffectSprite = "effect_buff", SoundFxCast = "buff",
                Tags = new List<string>() { "Buff" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Amount", BaseValue = 0.25f },
                    new Attr() { Name = "Duration", BaseValue = 10f },
                    new Attr() { Name = "PowerReq", BaseValue = 15 },
                    new Attr() { Name = "Cooldown", BaseValue = 15 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, u, "Aura", 20f, -25f), -15f),
                OnTarget = (s, u, r) => r.Friends(u).Where(x => x.IsAlive()).ToList(),
                OnUse = Use((s, u, t) => AddModEffect(s, t, "Aura", "DarkMod", AttrModType.Percent)),
                OnDescription = (s, u) => Describe(s, $"Raises every friend's dark damage by {Percent(s, "Amount")}, lasting {s.Attributes.GetVal("Duration")}."),
            });

            // A stronger curse (Damage 1, 5 triggers) aimed at the healthiest foe. The effect is
            // named Agony, so it is checked separately from Curse.
            Skills.Add(new Skill()
            {
                Id = "AgonizingCurse", Name = "Agonizing Curse", Sprite = "skill_agonizingcurse", EffectSprite = "effect_curse", SoundFxCast = "curse",
                Tags = new List<string>() { "Dark" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1f },
                    new Attr() { Name = "Duration", BaseValue = 2f },
                    new Attr() { Name = "Ticks", BaseValue = 5 },
                    new Attr() { Name = "PowerReq", BaseValue = 15 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, HighestHealthFoeAlive(s, u, r).FirstOrDefault(), "Agony", 22f, -20f), -15f),
                OnTarget = HighestHealthFoeAlive,
                OnUse = Use((s, u, t) => AddDot(s, u, t, "Agony", "Dark", "Damage")),
                OnDescription = (s, u) => Describe(s, $"Puts the healthiest foe in agony for {Dot(s, u, "Dark", "Damage")}."),
            });

            // A -0.3 Percent modifier on Speed for the healthiest foe. Percent shows "30%", and
            // the tooltip says "Slows" to give the direction.
            Skills.Add(new Skill()
            {
                Id = "ImmobilizingWeb", Name = "Immobilizing Web", Sprite = "skill_immobilizingweb", EffectSprite = "effect_web", SoundFxCast = "curse",
                Tags = new List<string>() { "Debuff" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Amount", BaseValue = -0.3f },
                    new Attr() { Name = "Duration", BaseValue = 8f },
                    new Attr() { Name = "PowerReq", BaseValue = 10 },
                    new Attr() { Name = "Cooldown", BaseValue = 10 },
                },
                OnThink = (s, u, r) => IfLowPower(s, u, IfHaveEffect(s, HighestHealthFoeAlive(s, u, r).FirstOrDefault(), "Webbed", 18f, -20f), -15f),
                OnTarget = HighestHealthFoeAlive,
                OnUse = Use((s, u, t) => AddModEffect(s, t, "Webbed", "Speed", AttrModType.Percent)),
                OnDescription = (s, u) => Describe(s, $"Slows the healthiest foe by {Percent(s, "Amount")}, lasting {s.Attributes.GetVal("Duration")}."),
            });

            // Same attributes and flow as Beg For Blood, listed under the darkling.
            Skills.Add(new Skill()
            {
                Id = "LeechingSmash", Name = "Leeching Smash", Sprite = "skill_leechingsmash", EffectSprite = "effect_punch", SoundFxCast = "punch",
                Tags = new List<string>() { "Physical" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Damage", BaseValue = 1f },
                    new Attr() { Name = "Leech", BaseValue = 0.3f },
                },
                OnThink = (s, u, r) => 10f,
                OnTarget = LowestHealthFoeAlive,
                OnUse = Use((s, u, t) => Leech(s, u, t, "Physical")),
                OnDescription = (s, u) => Describe(s, $"Deals {CalcDamage(s, u, "Physical")} physical damage and heals self by {Percent(s, "Leech")} of it."),
            });

            // Same flow as Mend, but it heals less (Heal 1) and costs more (15 power, 8 cooldown).
            Skills.Add(new Skill()
            {
                Id = "MendingDarkness", Name = "Mending Darkness", Sprite = "skill_mendingdarkness", EffectSprite = "effect_heal", SoundFxCast = "heal",
                Tags = new List<string>() { "Heal" },
                TagReqs = new List<string>(),
                Attributes = new List<Attr>()
                {
                    new Attr() { Name = "Heal", BaseValue = 1f },
                    new Attr() { Name = "PowerReq", BaseValue = 15 },
                    new Attr() { Name = "Cooldown", BaseValue = 8 },
                },
                OnThink = (s, u, r) => HealScore(s, u, LowestHealthFriendAlive(s, u, r)),
                OnTarget = LowestHealthFriendAlive,
                OnUse = Use((s, u, t) => ClassicHeal(s, u, t)),
                OnDescription = (s, u) => Describe(s, $"Heals the most wounded friend by {CalcHeal(s, u)}."),
            });

            #endregion
        }

        /// <summary>
        /// Fetches the DungeonController on every access, so effects are always registered on the
        /// Timeline present at call time. A DungeonController must therefore be available whenever
        /// a skill is used.
        /// </summary>
        private static Timeline Timeline => BaseMonoBehaviour.Get<DungeonController>().Timeline;

        /// <summary>
        /// Wraps an OnUse so it does nothing while an effect (Blinded) has cancelled the cast.
        /// </summary>
        private static Action<Skill, EntityBase, EntityBase> Use(Action<Skill, EntityBase, EntityBase> onUse)
        {
            // The flag is checked when the returned delegate runs, not when it is built, so a
            // cancel set after Initialize still blocks the cast.
            return (s, u, t) =>
            {
                if (!s.Cancelled) onUse(s, u, t);
            };
        }

        private static List<EntityBase> Self(Skill skill, EntityBase user, RoomInfo roomInfo)
        {
            // A new list is made on each call, so callers can change it without affecting other
            // calls.
            return new List<EntityBase>() { user };
        }

        private static List<EntityBase> EveryFoeAlive(Skill skill, EntityBase user, RoomInfo roomInfo)
        {
            // Filters out dead foes. The result is empty when no foe is alive.
            return roomInfo.Foes(user).Where(x => x.IsAlive()).ToList();
        }

        /// <summary>
        /// High for a wounded target, low for a healthy one; nothing when power would run out.
        /// </summary>
        private float HealScore(Skill skill, EntityBase user, List<EntityBase> targets)
        {
            // The first entry is the friend chosen by LowestHealthFriendAlive. An empty list gives
            // null, which makes the score 0.
            var target = targets.FirstOrDefault();
            if (target == null) return 0f;
            // Each step passes the running score as the first value to the next check. A friend at
            // full health takes the -20 branch, and IfLowPower applies its -15 last.
            var score = IfMedHealth(skill, target, 5f, 20f);
            score = IfLowHealth(skill, target, score, 15f);
            score = IfFullHealth(skill, target, score, -20f);
            return IfLowPower(skill, user, score, -15f);
        }

        private void Crit(Skill skill, EntityBase user, EntityBase target, string damageType)
        {
            // CritMod is read from the skill, so each skill sets its own crit multiplier. The crit
            // resolution itself is left to CritableDamage.
            CritableDamage(skill, user, target, skill.Attributes.GetVal("CritMod"), damageType);
        }

        /// <summary>
        /// Hits, then heals the user by the Leech share of the health the target lost.
        /// </summary>
        private void Leech(Skill skill, EntityBase user, EntityBase target, string damageType)
        {
            // Health is recorded before the hit because the heal is based on the health actually
            // lost, not on the skill's nominal damage.
            var before = target.CurrentHealth;
            ClassicDamage(skill, user, target, damageType);
            // The loss is multiplied by Leech and rounded up. Losing 0 health heals 0, and any
            // positive loss heals at least 1, since 1 × 0.3 rounds up to 1.
            var heal = Mathf.CeilToInt((before - target.CurrentHealth) * skill.Attributes.GetVal("Leech"));
            // The heal is capped at the user's Health attribute, so leeching at full health
            // changes nothing.
            user.CurrentHealth = Mathf.Min(user.CurrentHealth + heal, user.Attrs.GetValInt("Health"));
        }

        private void AddEffect(Skill skill, EntityBase target, string name, string tag, Func<ActiveEffect, RoomInfo, bool> onCdEnd, Action<ActiveEffect> onCleared = null)
        {
            // The sprite name comes from the effect name: "Regrowth" becomes "fx_regrowth".
            // Mathf.Max raises the trigger count to at least 1, so a Ticks value of 0 still gives
            // one trigger.
            Timeline.AddActiveEffect(new ActiveEffect()
            {
                Target = target,
                Name = name,
                Sprite = "fx_" + name.ToLower(),
                MaxCd = skill.Attributes.GetVal("Duration"),
                MaxTriggerCount = Mathf.Max(1, skill.Attributes.GetValInt("Ticks")),
                Tags = new List<string>() { tag },
                OnCdEnd = onCdEnd,
                OnCleared = onCleared,
            });
        }

        /// <summary>
        /// Damage over time: each trigger hits the target with the skill's damageAttr value.
        /// </summary>
        private void AddDot(Skill skill, EntityBase user, EntityBase target, string name, string damageType, string damageAttr)
        {
            // The damage value is captured when the effect is added, so later changes to the
            // skill's attribute do not touch a DOT that is already running.
            var damage = skill.Attributes.GetVal(damageAttr);
            AddEffect(skill, target, name, "Damage", (fx, r) =>
            {
                // Once the target is dead, the callback returns false without dealing damage.
                // Otherwise it returns true after each hit.
                if (!target.IsAlive()) return false;
                // The user is passed as the attacker. Damage goes through
                // DungeonController.ApplyDamage with the raw attribute value and the given damage
                // type.
                BaseMonoBehaviour.Get<DungeonController>().ApplyDamage(user, target, damageType, damage);
                return true;
            });
        }

        /// <summary>
        /// Changes one attribute of the target by the skill's Amount until the effect ends.
        /// </summary>
        private void AddModEffect(Skill skill, EntityBase target, string name, string attrName, AttrModType type)
        {
            // A fresh Guid makes each cast's modifier id unique. Two stacks of the same effect on
            // one target therefore add separate mods, and each OnCleared removes only its own.
            var id = name + Guid.NewGuid();
            // The effect gets no per-trigger callback. Its only job is to remove the modifier
            // through OnCleared when the effect is cleared.
            AddEffect(skill, target, name, "Modifier", null, fx => target.Attrs.Edit(attrName).Unmod(id));
            // The modifier is added right after its removal hook is registered. Value is the
            // skill's Amount, used as a flat change for Direct and as a fraction for Percent.
            target.Attrs.Edit(attrName).Mod(new AttrMod() { Id = id, Type = type, Value = skill.Attributes.GetVal("Amount"), DungeonMod = true });
        }

        private string CritHit(Skill skill, EntityBase user, string damageType)
        {
            // The displayed crit chance is the user's CritChance times the skill's CritMod, capped
            // at 1. For example, 0.15 × 1.5 = 0.225 is shown as "23%".
            var chance = Mathf.Min(1f, user.Attrs.GetVal("CritChance") * skill.Attributes.GetVal("CritMod"));
            return $"{CalcDamage(skill, user, damageType)} {damageType.ToLower()} damage, {CalcCritDamage(skill, user, damageType)} on a crit ({Mathf.RoundToInt(chance * 100)}%)";
        }

        private string Dot(Skill skill, EntityBase user, string damageType, string damageAttr)
        {
            // The per-trigger figure shown is attribute × the user's "<type>Mod" ÷ 2, rounded up.
            // For example, EffectDamage 1.5 with a PhysicalMod of 2 shows 2.
            var damage = Mathf.CeilToInt(skill.Attributes.GetVal(damageAttr) * user.Attrs.GetVal(damageType + "Mod") / 2f);
            return $"{damage} {damageType.ToLower()} damage every {skill.Attributes.GetVal("Duration")}, {skill.Attributes.GetValInt("Ticks")} times";
        }

        private static string Percent(Skill skill, string attrName)
        {
            // Uses the absolute value, so -0.25 and 0.25 both print "25%", and the tooltip wording
            // gives the direction.
            return Mathf.RoundToInt(Mathf.Abs(skill.Attributes.GetVal(attrName)) * 100) + "%";
        }

        /// <summary>
        /// The skill's own line, then its power cost, cooldown and whether it can crit.
        /// </summary>
        private static string Describe(Skill skill, string text)
        {
            // For Uppercut (PowerReq 8, Cooldown 6, Critable) this builds the skill text, then a
            // new line with "Power: 8, cooldown: 6, can crit."
            var power = skill.Attributes.GetValInt("PowerReq");
            var cooldown = skill.Attributes.GetVal("Cooldown");
            return $"{text}\n"
                + (power > 0 ? $"Power: {power}" : "No power cost")
                + (cooldown > 0 ? $", cooldown: {cooldown}" : "")
                + (skill.Tags.Contains("Critable") ? ", can crit." : ", cannot crit.");
        }
    }
}
