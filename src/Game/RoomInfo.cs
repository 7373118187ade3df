/*
 * Holds the heroes and mobs of one room and answers combat questions about sides and outcome: an
 * entity's foes and friends are chosen by whether it is a Hero, and a side counts as beaten once
 * none of its members is alive.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Entity;

namespace Melvania.RpgSimGame.Game
{
    public class RoomInfo
    {
        public int Index;
        public List<EntityBase> Heros;
        public List<EntityBase> Mobs;

        public List<EntityBase> Foes(EntityBase entityBase)
        {
            return entityBase is Hero ? Mobs : Heros;
        }

        public List<EntityBase> Friends(EntityBase entityBase)
        {
            return entityBase is Hero ? Heros : Mobs;
        }

        public bool IsWinOrLose()
        {
            // All returns true on an empty list, so a room with no heroes or no mobs already
            // counts as decided.
            return Heros.All(x => !x.IsAlive()) || Mobs.All(x => !x.IsAlive());
        }

        public bool IsLose()
        {
            return Heros.All(x => !x.IsAlive());
        }

        public void InitStartingValues(bool onlyMobs)
        {
            // With onlyMobs the heroes keep whatever current health and power they had; mobs are
            // always reset from their attributes.
            if (!onlyMobs)
            {
                Heros.ForEach(x => {
                    x.CurrentHealth = x.Attrs.GetValInt("Health");
                    x.CurrentPower = x.Attrs.GetValInt("Power");
                });
            }
            Mobs.ForEach(x => {
                x.CurrentHealth = x.Attrs.GetValInt("Health");
                x.CurrentPower = x.Attrs.GetValInt("Power");
            });
        }
    }
}
