/*
 * Looks up attributes by name and modifiers by id. The get-or-create helpers append a zeroed entry
 * when nothing matches, so callers can write into a stat without checking that it exists first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Melvania.RpgSimGame.Entity
{
    public static class AttrExtensions
    {
        public static Attr Get(this List<Attr> attrs, string attrName)
        {
            // Returns null when no attribute has that name; when names repeat, the first match
            // wins.
            return attrs.FirstOrDefault(x => x.Name == attrName);
        }

        public static float GetVal(this List<Attr> attrs, string attrName)
        {
            var got = attrs.FirstOrDefault(x => x.Name == attrName);
            // A missing attribute reads as 0.
            return got != null ? got.Value : 0;
        }

        public static int GetValInt(this List<Attr> attrs, string attrName)
        {
            var got = attrs.FirstOrDefault(x => x.Name == attrName);
            // Mathf.RoundToInt sends halves to the even integer, so a value of 2.5 becomes 2.
            return got != null ? Mathf.RoundToInt(got.Value) : 0;
        }

        public static AttrMod Edit(this List<AttrMod> attrMods, string attrModId, AttrModType type)
        {
            var attrMod = attrMods.FirstOrDefault(x => x.Id == attrModId);
            // An existing mod is returned unchanged, and the type argument is ignored; the type is
            // only used when a new mod is created.
            if (attrMod != null) return attrMod;

            attrMod = new AttrMod
            {
                Id = attrModId,
                Value = 0,
                Type = type
            };
            attrMods.Add(attrMod);

            return attrMod;
        }

        public static Attr Edit(this List<Attr> attrs, string attrName)
        {
            var attr = attrs.FirstOrDefault(x => x.Name == attrName);
            if (attr != null) return attr;

            attr = new Attr()
            {
                Name = attrName,
                BaseValue = 0,
            };
            attrs.Add(attr);

            return attr;
        }
    }
}
