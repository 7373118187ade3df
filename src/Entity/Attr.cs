using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public class Attr
    {
        public Attr()
        {
            Mods = new List<AttrMod>();
        }

        public string Name;
        public float BaseValue;
        /// <summary>
        /// Folds the mods in list order, so order matters: with no level scaling, base 10 with
        /// Direct +5 then Percent 0.5 gives 22.5, and the reverse order gives 20.
        /// </summary>
        public float Value => Mods.Aggregate(BaseValue, (current, attrMod) => attrMod.Apply(current));
        public List<AttrMod> Mods;

        public void Mod(AttrMod attrMod)
        {
            Mods.Add(attrMod);
        }

        public void Unmod(string id)
        {
            Mods.RemoveAll(x => x.Id == id);
        }

        public Attr Clone()
        {
            var to = new Attr()
            {
                Name = Name,
                BaseValue = BaseValue
            };
            to.Mods = new List<AttrMod>();
            foreach (var x in Mods)
            {
                to.Mods.Add(x.Clone());
            }

            return to;
        }
    }
}
