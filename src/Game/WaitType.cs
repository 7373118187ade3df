/*
 * What the player waits on: nothing, a town trip, a dungeon.
 */
namespace Melvania.RpgSimGame.Game
{
    public enum WaitType
    {
        None, Town, Dungeon
    }
}
