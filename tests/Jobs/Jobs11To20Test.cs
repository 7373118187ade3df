namespace Melvania.Tests.Jobs
{
    /// <summary>Steps shared by the tests of jobs 11 to 20: buildings and map nodes by their shown name, a scavenge.</summary>
    public abstract class Jobs11To20Test : GameTest
    {
        protected const string Ok = "click Canvas/NotificationPanel/Panel/OkButton";

        /// <summary>From the map or the town: the town, a tap on the building, and OK on its first-visit note.</summary>
        protected static void OpenBuilding(string name)
        {
            if (Active("Canvas/MapPanel")) Run("click Canvas/MapPanel/GoToTownButton");
            Run("tap " + Named("TownController", name));
            if (Active("Canvas/NotificationPanel")) Run(Ok);
        }

        /// <summary>From the map: travel to the dungeon and end the wait with a Dark Orb; the DungeonPanel replays the run.</summary>
        protected static void StartScavenge(string dungeon)
        {
            Run("tap " + Named("_Map", dungeon));
            Run("click Canvas/MapPanel/TravelToDungeonButton");
            Run("click Canvas/WaitPanel/BottomPanel/DarkOrbButton");
            Until("Canvas/DungeonPanel");
        }

        /// <summary>A whole scavenge, skipped to the result, then Back and OK on every note.</summary>
        protected static void Scavenge(string dungeon)
        {
            StartScavenge(dungeon);
            Run("click Canvas/DungeonPanel/BottomPanel/SkipButton");
            Run("click Canvas/ResultPanel/BottomPanel/BackToTownButton");
            while (Active("Canvas/NotificationPanel")) Run(Ok);
        }
    }
}
