/*
 * Holds the state shared by combatants: identity, attributes with their modifiers, health, power,
 * level, skill ids and tags. SetBase is the copy step each subclass's Clone runs first.
 * AdjustToLevel pushes a level into every modifier so that level-scaled values follow it.
 */
using System;
using System.Collections.Generic;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public abstract class EntityBase
    {
        public string Id;
        public string UniqueId;
        public string EntityName;
        public List<Attr> Attrs;
        public int CurrentHealth;
        public int CurrentPower;
        public int Level;
        public List<string> Skills;

        /// <summary>
        /// Excluded from serialization and not copied by SetBase.
        /// </summary>
        [NonSerialized] public List<Skill> SkillList;

        public string Avatar;
        public List<string> Tags;

        public virtual string StageName => EntityName;

        public abstract EntityBase Clone();

                public void AdjustToLevel(int level)
        {
            Level = level;
            // Mods compute Value + LevelMod * Level, so this is what makes level-scaled bonuses
            // grow.
            Attrs.ForEach(x => x.Mods.ForEach(y => y.Level = level));
        }

        public virtual bool CanUse(Skill skill)
        {
            // A skill without a PowerReq attribute needs 0 power, which leaves only the cooldown
            // check.
            return !skill.IsOnCd && CurrentPower >= skill.Attributes.GetValInt("PowerReq");
        }

        public bool IsAlive()
        {
            return CurrentHealth > 0;
        }

        public void SetBase(EntityBase to)
        {
            to.Id = Id;
            to.EntityName = EntityName;
            to.CurrentHealth = CurrentHealth;
            to.CurrentPower = CurrentPower;
            to.Attrs = new List<Attr>();
            // Each copy gets a fresh UniqueId, while Id stays the same as the source's.
            to.UniqueId = Guid.NewGuid().ToString();
            to.Avatar = Avatar;
            to.Tags = new List<string>();
            to.Level = Level;
            if (Attrs != null)
            {
                foreach (var x in Attrs)
                {
                    to.Attrs.Add(x.Clone());
                }
            }

            to.Skills = new List<string>();
            if (Skills != null)
            {
                foreach (var x in Skills)
                {
                    to.Skills.Add(x);
                }
            }

            if (Tags != null)
            {
                foreach (var x in Tags)
                {
                    to.Tags.Add(x);
                }
            }
        }
    }
}
