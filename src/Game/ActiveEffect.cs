/*
 * Data and callback hooks for an effect attached to a Target entity, with cooldown and trigger
 * counters. It holds no logic, so the meaning of its hooks and counters is set by the code that
 * calls them.
 */
using System;
using System.Collections.Generic;
using Melvania.RpgSimGame.Entity;

namespace Melvania.RpgSimGame.Game
{
    public class ActiveEffect
    {
        public EntityBase Target;
        public string Name;
        public string Sprite;
        public Func<ActiveEffect, Skill, List<EntityBase>, bool> OnTargetCasting;
        public Action<ActiveEffect, Skill, List<EntityBase>> OnTargetCastingEnd;
        public Func<ActiveEffect, EntityBase, Skill, bool> OnTargetCastedTo;
        public Action<ActiveEffect, EntityBase, Skill> OnTargetCastedToEnd;
        public Func<ActiveEffect, RoomInfo, bool> OnCdEnd;
        public Action<ActiveEffect> OnCleared;
        public float RemainingCd;
        public float MaxCd;
        public int TriggerCount;
        public int MaxTriggerCount;

        public List<string> Tags;
    }
}
