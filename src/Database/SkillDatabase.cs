using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Entity.Stat;
using Melvania.RpgSimGame.Game;
using System.Collections.Generic;
using Melvania.General.Extensions;
using Melvania.RpgSimGame.Enums;
using Melvania.RpgSimGame.Utility;

namespace Melvania.RpgSimGame.Database
{
    public partial class SkillDatabase
    {
        /// <summary>
        /// Public mutable list; starts null until assigned, so callers must check before iterating.
        /// </summary>
        public List<Skill> Skills;
    }
}
