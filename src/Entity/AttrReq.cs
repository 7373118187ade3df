/*
 * Checks a minimum-value requirement against a hero, reading the hero's level, a raw stat or an
 * attribute's modded value, depending on its fields.
 */
using System;
using System.Linq;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public class AttrReq
    {
        public string AttrName = string.Empty;
        public string AttrType = string.Empty;
        public float MinValue;

        public bool Check(Hero hero)
        {
            // Level is matched by name before AttrType is looked at.
            if (AttrName == "Level") return hero.Level >= MinValue;

            if (AttrType == "Stat")
            {
                // A stat the hero lacks fails the check.
                return hero.Stats.ContainsKey(AttrName) && hero.Stats[AttrName] >= MinValue;
            }

            if (AttrType == "Attr")
            {
                var attr = hero.Attrs.FirstOrDefault(x => x.Name == AttrName);
                return attr != null && attr.Value >= MinValue;
            }

            // An unrecognised AttrType always fails.
            return false;
        }

        public AttrReq Clone()
        {
            var to = new AttrReq
            {
                AttrName = AttrName,
                AttrType = AttrType,
                MinValue = MinValue
            };
            return to;
        }
    }
}
