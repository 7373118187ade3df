/*
 * An equippable or usable item with the modifiers it grants a wearer, nested attributes,
 * requirements and tags. Affect and Unaffect push its AttrMods onto a target attribute list or
 * pull them off. AdjustToLevel rescales those mods, and Clone makes an independent copy with a new
 * UniqueId. Type and Rarity are stored as strings and parsed to enums on every read.
 */
using System;
using System.Collections.Generic;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public class Item
    {
        public string Id = string.Empty;
        public string UniqueId = string.Empty;
        public string Name = string.Empty;
        public string Type = string.Empty;
        public List<AttrMod> AttrMods;
        public List<Attr> Attrs;
        public string FlavorText = string.Empty;
        public string Rarity = "Common";
        public int Level;
        public List<string> DropTags;
        public string Sprite = string.Empty;
        public List<AttrReq> AttrReqs;
        public string ScrollSkillLearn = string.Empty;
        public List<string> Tags;

        /// <summary>
        /// Enum.Parse throws if Type isn't an exact ItemType name.
        /// </summary>
        public ItemType TypeVal => (ItemType) Enum.Parse(typeof(ItemType), Type);
        public Rarity RarityVal => (Rarity) Enum.Parse(typeof(Rarity), this.Rarity);

        public string SpritePre => Sprite + "_pre";
        public bool IsUsable => TypeVal == ItemType.Scroll;
        public bool IsStackable => TypeVal == ItemType.DarkOrb;

        public void AdjustToLevel(int level)
        {
            Level = level;
            AttrMods.ForEach(x => x.Level = level);
            // The mods Affect added to a wearer are these same objects, so the wearer's values
            // rescale too.
            Attrs.ForEach(x => x.Mods.ForEach(y => y.Level = level));
        }

        /// <summary>
        /// Null source lists become empty lists in the copy; mods, attributes and requirements are
        /// cloned, not shared.
        /// </summary>
        public Item Clone()
        {
            var to = new Item
            {
                Id = Id,
                Name = Name,
                Type = Type,
                AttrMods = new List<AttrMod>(),
                Attrs = new List<Attr>(),
                DropTags = new List<string>(),
                FlavorText = FlavorText,
                UniqueId = Guid.NewGuid().ToString(),
                Rarity = this.Rarity,
                Level = Level,
                Sprite = Sprite,
                AttrReqs = new List<AttrReq>(),
                ScrollSkillLearn = ScrollSkillLearn,
                Tags = new List<string>()
            };

            if (AttrMods != null)
            {
                foreach (var x in AttrMods)
                {
                    to.AttrMods.Add(x.Clone());
                }
            }

            if (Attrs != null)
            {
                foreach (var x in Attrs)
                {
                    to.Attrs.Add(x.Clone());
                }
            }

            if (DropTags != null)
            {
                foreach (var x in DropTags)
                {
                    to.DropTags.Add(x);
                }
            }

            if (Tags != null)
            {
                foreach (var x in Tags)
                {
                    to.Tags.Add(x);
                }
            }

            if (AttrReqs != null)
            {
                foreach (var x in AttrReqs)
                {
                    to.AttrReqs.Add(x.Clone());
                }
            }

            return to;
        }

        public void Affect(List<Attr> attrs)
        {
            foreach (var attrMod in AttrMods)
            {
                // A missing target attribute is created with base 0. The mod object itself is
                // added, not a copy.
                var attr = attrs.Edit(attrMod.TargetAttr);
                attr.Mod(attrMod);
            }
        }

        public void Unaffect(List<Attr> attrs)
        {
            foreach (var attrMod in AttrMods)
            {
                var attr = attrs.Edit(attrMod.TargetAttr);
                // Removal is by Id, so any other mod on that attribute with the same Id is removed
                // as well.
                attr.Unmod(attrMod.Id);
            }
        }
    }
}
