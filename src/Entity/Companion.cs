/*
 * A hero whose stats rise as it levels, in the cyclic stat order held in StatProgress. SetLevel
 * builds a companion up to a level from scratch, and GainXp continues the same cycle for levels
 * gained from XP. Both reapply the stat-derived mods after each point.
 */
using System;
using System.Collections.Generic;

namespace Melvania.RpgSimGame.Entity
{
    [Serializable]
    public class Companion : Hero
    {
        public string JoinText = string.Empty;
        public Dictionary<int, string> StatProgress;

        /// <summary>
        /// StatProgress keys must run from 0 to n-1, because stats are looked up by index modulo
        /// the count. With {0:Strength, 1:Vitality} and level 3, Strength gains 2 and Vitality
        /// gains 1. An empty map makes the modulo divide by zero.
        /// </summary>
        public void SetLevel(int level)
        {
            var progressCount = StatProgress.Keys.Count;
            var statProgLevel = 0;

            for (var i = 0; i < level; i++)
            {
                var iMod = statProgLevel % progressCount;
                var stat = StatProgress[iMod];
                Stats[stat]++;
                ApplyStats();
                statProgLevel++;
            }

            // Gear is leveled after the companion so its level-scaled mods match, and then its
            // mods are added to Attrs.
            AdjustToLevel(level);

            foreach (var gearPiece in Gear)
            {
                gearPiece.Value.AdjustToLevel(level);
                gearPiece.Value.Affect(Attrs);
            }
        }

        public override int GainXp(int xp)
        {
            var ret = base.GainXp(xp);
            // Level has already risen by ret, so this is the level before the gain, and the cycle
            // resumes at the index SetLevel would have reached.
            var currentLevel = Level - ret;

            var progressCount = StatProgress.Keys.Count;

            for (var i = 0; i < ret; i++)
            {
                var iMod = currentLevel % progressCount;
                var stat = StatProgress[iMod];
                Stats[stat]++;
                ApplyStats();
                currentLevel++;
            }

            return ret;
        }

        public override EntityBase Clone()
        {
            var to = new Companion();
            SetBase(to);

            to.Stats = new Dictionary<string, int>();
            to.StatProgress = new Dictionary<int, string>();
            to.JoinText = JoinText;
            to.NickName = NickName;

            foreach (var x in Stats)
            {
                to.Stats.Add(x.Key, x.Value);
            }

            to.Gear = new Dictionary<string, Item>();
            foreach (var x in Gear)
            {
                to.Gear.Add(x.Key, x.Value.Clone());
            }

            to.KnownSkills = new List<string>();
            if (KnownSkills != null)
            {
                foreach (var x in KnownSkills)
                {
                    to.KnownSkills.Add(x);
                }
            }

            if (StatProgress != null)
            {
                foreach (var x in StatProgress)
                {
                    to.StatProgress.Add(x.Key, x.Value);
                }
            }

            return to;
        }
    }
}
