/*
 * Singleton component that, on WakeUp, builds and initializes the hero, skill, mob, item and
 * companion databases in turn, then lets a map add its items to the item database.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Map;
using UnityEngine;

namespace Melvania.RpgSimGame.Database
{
    public class DatabaseController : SingletonMonoBehaviour
    {
        public HeroDatabase HeroDatabase;
        public SkillDatabase SkillDatabase;
        public MobDatabase MobDatabase;
        public ItemDatabase ItemDatabase;
        public CompanionDatabase CompanionDatabase;

        public override void WakeUp()
        {
            base.WakeUp();

            HeroDatabase = new HeroDatabase();
            HeroDatabase.Initialize();

            SkillDatabase = new SkillDatabase();
            SkillDatabase.Initialize();

            MobDatabase = new MobDatabase();
            MobDatabase.Initialize();

            ItemDatabase = new ItemDatabase();
            ItemDatabase.Initialize();

            CompanionDatabase = new CompanionDatabase();
            CompanionDatabase.Initialize();
        }

        /// <summary>
        /// Only valid after WakeUp, because ItemDatabase is null before then; a later WakeUp builds
        /// a new ItemDatabase and drops any items merged from a map.
        /// </summary>
        public void MergeWithMap(MapDefinition map)
        {
            ItemDatabase.MergeFromMap(map.Items);
        }
    }
}
