/*
 * An action an entity can use: data attributes, tags and gear tag requirements, plus delegates
 * that score, target, apply and describe it. Clone makes a copy with a new UniqueId whose
 * attributes are independent but whose delegates are shared.
 */
using System;
using System.Collections.Generic;

namespace Melvania.RpgSimGame.Entity
{
    public class Skill
    {
        public string Id;
        public string Name;
        public List<Attr> Attributes;
        public bool IsOnCd;
        public List<string> Tags;
        public List<string> TagReqs;
        public string Sprite;
        public string EffectSprite;
        public string UniqueId;
        
        public string SoundFxCast;

        /// <summary>
        /// The skill's behaviour lives in these delegates; Clone copies the references, so every
        /// copy runs the same code.
        /// </summary>
        public Func<Skill, EntityBase, Game.RoomInfo, float> OnThink;
        public Func<Skill, EntityBase, Game.RoomInfo, List<EntityBase>> OnTarget;
        public Action<Skill, EntityBase, EntityBase> OnUse;
        public Func<Skill, EntityBase, string> OnDescription;

        public bool Cancelled;

        /// <summary>
        /// IsOnCd and Cancelled aren't copied, so a clone starts with both set to false.
        /// </summary>
        public Skill Clone()
        {
            var to = new Skill();
            to.Id = Id;
            to.UniqueId = Guid.NewGuid().ToString();
            to.Name = Name;
            // Attributes are cloned so that per-copy changes, such as mod levels, don't leak back
            // to the source.
            to.Attributes = new List<Attr>();
            if (Attributes != null)
            {
                foreach (var x in Attributes)
                {
                    to.Attributes.Add(x.Clone());
                }
            }

            to.Tags = new List<string>();
            if (Tags != null)
            {
                foreach (var x in Tags)
                {
                    to.Tags.Add(x);
                }
            }

            to.TagReqs = new List<string>();
            if (TagReqs != null)
            {
                foreach (var x in TagReqs)
                {
                    to.TagReqs.Add(x);
                }
            }

            to.OnThink = OnThink;
            to.OnTarget = OnTarget;
            to.OnUse = OnUse;
            to.OnDescription = OnDescription;
            to.EffectSprite = EffectSprite;
            to.Sprite = Sprite;
            to.SoundFxCast = SoundFxCast;

            return to;
        }
    }
}
