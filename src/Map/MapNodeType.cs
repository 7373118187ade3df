/*
 * Two kinds of map node: a town or a dungeon.
 */
namespace Melvania.RpgSimGame.Map
{
    public enum MapNodeType
    {
        Town, Dungeon
    }
}
