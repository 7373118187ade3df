/*
 * Provides the pieces skills are built from. Score adjusters add a penalty to a running score when
 * a condition on power, health or an active effect holds. Actions deal damage, heal, or change
 * power within bounds. Target pickers return at most one living foe or friend, and calculators
 * turn skill and user attributes into integer amounts. Damage, healing and effect lookups go
 * through the DungeonController from BaseMonoBehaviour.Get, while power changes write CurrentPower
 * directly.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;

namespace Melvania.RpgSimGame.Database
{

    public partial class SkillDatabase
    {

        public float IfLowPower(Skill skill, EntityBase user, float currScore, float penalty)
        {
            // The penalty applies when power does not exceed PowerReq: power 5 with PowerReq 5
            // gives 0, which counts as low.
            if (user.CurrentPower - skill.Attributes.GetVal("PowerReq") <= 0)
                return currScore + penalty;
            else
                return currScore;
        }

        public float IfLowHealth(Skill skill, EntityBase target, float currScore, float penalty)
        {
            // Thresholds are fractions of the target's Health attribute. With Health 100,
            // CurrentHealth 29 qualifies here but 30 does not.
            if (target.CurrentHealth < target.Attrs.GetVal("Health") * 0.3f)
                return currScore + penalty;
            else
                return currScore;
        }

        public float IfMedHealth(Skill skill, EntityBase target, float currScore, float penalty)
        {
            // Below 60%, so any target that passes IfLowHealth also passes this check.
            if (target.CurrentHealth < target.Attrs.GetVal("Health") * 0.6f)
                return currScore + penalty;
            else
                return currScore;
        }

        public float IfFullHealth(Skill skill, EntityBase target, float currScore, float penalty)
        {
            // Strictly above 95%: with Health 100, CurrentHealth 95 does not qualify.
            if (target.CurrentHealth > target.Attrs.GetVal("Health") * 0.95f)
                return currScore + penalty;
            else
                return currScore;
        }

        public float IfHaveEffect(Skill skill, EntityBase target, string effectName, float currScore, float penalty)
        {
            var timeline = BaseMonoBehaviour.Get<DungeonController>().Timeline;

            // Matches on the target reference and the exact effect name, and one matching effect
            // is enough.
            if (timeline.ActiveEffects.Any(x => x.Target == target && x.Name == effectName))
                return currScore + penalty;
            else
                return currScore;
        }

        public void ClassicDamage(Skill skill, EntityBase user, EntityBase target, string damageType)
        {
            BaseMonoBehaviour.Get<DungeonController>().ApplyDamage(user, target, damageType, skill.Attributes.GetVal("Damage"));
        }

        public void ClassicHeal(Skill skill, EntityBase user, EntityBase target)
        {
            // Healing reuses ApplyDamage with the "Heal" type and a negated Heal value.
            BaseMonoBehaviour.Get<DungeonController>().ApplyDamage(user, target, "Heal", -skill.Attributes.GetVal("Heal"));
        }

        public void RechargePower(Skill skill, EntityBase target, int amount)
        {
            // Clamps to the Power attribute: current 8 plus 5 with max 10 gives 10.
            target.CurrentPower = Mathf.Min(target.CurrentPower + amount, target.Attrs.GetValInt("Power"));
        }

        public void RechargePower(Skill skill, EntityBase target, float percent)
        {
            // The percent is a fraction of max Power, rounded up: Power 10 at 0.25 gives 2.5, so
            // 3.
            int amount = Mathf.CeilToInt(target.Attrs.GetVal("Power") * percent);
            this.RechargePower(skill, target, amount);
        }

        public void DischargePower(Skill skill, EntityBase target, int amount)
        {
            // Power never drops below zero.
            target.CurrentPower = Mathf.Max(target.CurrentPower - amount, 0);
        }

        public void DischargePower(Skill skill, EntityBase target, float percent)
        {
            int amount = Mathf.CeilToInt(target.Attrs.GetVal("Power") * percent);
            this.DischargePower(skill, target, amount);
        }

        public void CritableDamage(Skill skill, EntityBase user, EntityBase target, float critMod, string damageType)
        {
            // The crit chance is CritChance times critMod: 0.2 × 1.5 gives about 30%. On a crit,
            // CritDamage replaces Damage rather than adding to it.
            if (UnityEngine.Random.Range(0f, 1f) < user.Attrs.GetVal("CritChance") * critMod)
                BaseMonoBehaviour.Get<DungeonController>().ApplyDamage(user, target, damageType, skill.Attributes.GetVal("CritDamage"));
            else
                BaseMonoBehaviour.Get<DungeonController>().ApplyDamage(user, target, damageType, skill.Attributes.GetVal("Damage"));
        }

        public List<EntityBase> LowestHealthFoeAlive(Skill skill, EntityBase user, RoomInfo roomInfo)
        {
            // Returns a one-element list, or an empty list when no foe is alive. Ties keep the
            // first in Foes order because OrderBy is stable.
            return roomInfo.Foes(user).Where(x => x.IsAlive()).OrderBy(x => x.CurrentHealth).Take(1).ToList();
        }

        public List<EntityBase> HighestHealthFoeAlive(Skill skill, EntityBase user, RoomInfo roomInfo)
        {
            return roomInfo.Foes(user).Where(x => x.IsAlive()).OrderByDescending(x => x.CurrentHealth).Take(1).ToList();
        }

        public List<EntityBase> LowestHealthFriendAlive(Skill skill, EntityBase user, RoomInfo roomInfo)
        {
            return roomInfo.Friends(user).Where(x => x.IsAlive()).OrderBy(x => x.CurrentHealth).Take(1).ToList();
        }

        public List<EntityBase> HighestPowerFoeAlive(Skill skill, EntityBase user, RoomInfo roomInfo)
        {
            return roomInfo.Foes(user).Where(x => x.IsAlive()).OrderByDescending(x => x.CurrentPower).Take(1).ToList();
        }

        public int CalcDamage(Skill skill, EntityBase user, string damageType)
        {
            // Damage times the user's "<type>Mod" attribute, halved and rounded up: Damage 10 with
            // FireMod 1.5 gives 7.5, so 8.
            return Mathf.CeilToInt(skill.Attributes.GetVal("Damage") * user.Attrs.GetVal($"{damageType}Mod") / 2f);
        }

        public int CalcCritDamage(Skill skill, EntityBase user, string damageType)
        {
            return Mathf.CeilToInt(skill.Attributes.GetVal("CritDamage") * user.Attrs.GetVal($"{damageType}Mod") / 2f);
        }

        public int CalcHeal(Skill skill, EntityBase user)
        {
            // Unlike the damage calculators, healing is not halved.
            return Mathf.CeilToInt(skill.Attributes.GetVal("Heal") * user.Attrs.GetVal("HealMod"));
        }


    }

}
