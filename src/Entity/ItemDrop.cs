/*
 * Pairs an item id with the chance that Mob rolls to drop that item as a special drop.
 */
namespace Melvania.RpgSimGame.Entity
{
    public class ItemDrop
    {
        public string ItemId;
        public float DropRate;
    }
}
