/*
 * Drives turn order and cooldowns in combat by counting values down. Each entity has a gauge that
 * starts at GameConfig.TimelineMax and drains on every Tick by its Speed times
 * GameConfig.TimelineTick while alive; GetReady hands out the first drained entity and refills it.
 * Skill cooldowns drain at a flat TimelineTick, and active effects fire when RemainingCd reaches
 * zero, up to MaxTriggerCount times. After Tick, GetReady and GetReadyActiveEffect can be polled,
 * each returning at most one item per call.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Entity;

namespace Melvania.RpgSimGame.Game
{
    public class EntityCd
    {
        public EntityBase Entity;
        public float Remaining;
    }
    public class SkillCd
    {
        public Skill Skill;
        public float Remaining;
    }

    public class Timeline
    {
        public List<EntityCd> EntityCds;
        public List<SkillCd> SkillCds;
        public List<ActiveEffect> ActiveEffects;

        public Timeline()
        {
            EntityCds = new List<EntityCd>();
            SkillCds = new List<SkillCd>();
            ActiveEffects = new List<ActiveEffect>();
        }

        public void AddEntity(EntityBase entity)
        {
            // New entities start with a full gauge, so they wait a whole cycle before their first
            // turn.
            EntityCds.Add(new EntityCd { Entity = entity, Remaining = GameConfig.TimelineMax });
        }

        public void AddSkill(Skill skill)
        {
            // Skills with zero cooldown are never tracked or marked IsOnCd.
            if (skill.Attributes.GetVal("Cooldown") == 0.0f)
            {
                return;
            }
            SkillCds.Add(new SkillCd { Skill = skill, Remaining = skill.Attributes.GetVal("Cooldown") });
            skill.IsOnCd = true;
        }

        public void AddActiveEffect(ActiveEffect activeEffect, bool replace = true)
        {
            // Adding resets the countdown and trigger budget of the instance passed in.
            activeEffect.RemainingCd = activeEffect.MaxCd;
            activeEffect.TriggerCount = activeEffect.MaxTriggerCount;
            if (replace)
            {
                // With replace, each earlier effect of the same name on the same target gets its
                // OnCleared callback and is then removed, so such effects do not stack; pass false
                // to keep both.
                ActiveEffects.Where(x => x.Target == activeEffect.Target && x.Name == activeEffect.Name).ToList()
                    .ForEach(x => {
                        if (x.OnCleared != null)
                        {
                            x.OnCleared(x);
                        }
                    });
                ActiveEffects.RemoveAll(x => x.Target == activeEffect.Target && x.Name == activeEffect.Name);
            }
            ActiveEffects.Add(activeEffect);
        }

        public void RemoveActiveEffect(ActiveEffect activeEffect)
        {
            if (activeEffect.OnCleared != null)
            {
                activeEffect.OnCleared(activeEffect);
            }
            ActiveEffects.Remove(activeEffect);
        }

        public void Tick()
        {
            // accumulate Cd ticks
            foreach (var entityCd in EntityCds.Where(x => x.Entity.IsAlive()))
            {
                // Speed scales the drain: Speed 2 reaches zero in half the ticks of Speed 1. Dead
                // entities stay listed but their gauge stops moving.
                entityCd.Remaining -= entityCd.Entity.Attrs.GetVal("Speed") * GameConfig.TimelineTick;
            }
            foreach (var skillCd in SkillCds)
            {
                skillCd.Remaining -= GameConfig.TimelineTick;
                if (skillCd.Remaining <= 0.0f)
                {
                    skillCd.Skill.IsOnCd = false;
                }
            }
            // Expired cooldowns are removed after the loop, since a List cannot be changed while
            // it is being enumerated.
            SkillCds.RemoveAll(x => x.Remaining <= 0.0f);
            // Effects on dead targets pause rather than count down.
            foreach (var activeEffect in ActiveEffects.Where(x => x.Target.IsAlive()))
            {
                activeEffect.RemainingCd -= GameConfig.TimelineTick;
            }
        }

        public EntityBase GetReady()
        {
            // On ties the entity earliest in the list goes first.
            var entityCd = EntityCds.FirstOrDefault(x => x.Remaining <= 0.0f);
            if (entityCd != null)
            {
                entityCd.Remaining = GameConfig.TimelineMax;
            }
            return entityCd == null ? null : entityCd.Entity;
        }

        public ActiveEffect GetReadyActiveEffect()
        {
            var activeEffect = ActiveEffects.FirstOrDefault(x => x.RemainingCd <= 0.0f);
            if (activeEffect != null)
            {
                // The effect is dropped once its triggers are used up, without the OnCleared call
                // that RemoveActiveEffect makes; otherwise its countdown is rearmed.
                activeEffect.TriggerCount--;
                if (activeEffect.TriggerCount <= 0)
                {
                    ActiveEffects.Remove(activeEffect);
                }
                else
                {
                    activeEffect.RemainingCd = activeEffect.MaxCd;
                }
            }
            return activeEffect;
        }

        public void PrepareForNextRoom()
        {
            // Dead entities and effects on dead targets are dropped without OnCleared; skill
            // cooldowns carry over into the next room.
            EntityCds.RemoveAll(x => !x.Entity.IsAlive());
            ActiveEffects.RemoveAll(x => !x.Target.IsAlive());
        }
    }
}
