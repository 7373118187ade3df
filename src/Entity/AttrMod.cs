/*
 * Shifts an attribute value by a flat amount or by a fraction of that value, scaled by level: the
 * effective amount is Value plus LevelMod times Level.
 */
using System;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public class AttrMod
    {
        public AttrModType Type;
        public float Value;
        public float LevelMod;
        public int Level;
        public bool DungeonMod;
        public string Id = string.Empty;
        public string TargetAttr = string.Empty;

        public float Apply(float attrVal)
        {
            var val = Value;
            // Level is set by the AdjustToLevel methods, so level-scaled mods grow as their holder
            // levels.
            val += (LevelMod * Level);

            // Percent treats the amount as a fraction, so 50 with 0.2 gives 60. Any other type
            // returns the value unchanged.
            switch (Type)
            {
                case AttrModType.Direct:
                    return attrVal + val;

                case AttrModType.Percent:
                    return attrVal + (attrVal * val);
            }

            return attrVal;
        }

        public float GetEffectiveValue()
        {
            return Value + (LevelMod * Level);
        }

        public AttrMod Clone()
        {
            var to = new AttrMod
            {
                Id = Id,
                Type = Type,
                Value = Value,
                TargetAttr = TargetAttr,
                Level = Level,
                LevelMod = LevelMod
            };
            return to;
        }
    }
}
