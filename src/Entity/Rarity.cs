/*
 * Four rarity tiers in declaration order, Common 0 to Legendary 3.
 */
namespace Melvania.RpgSimGame.Entity
{
    public enum Rarity
    {
        Common, Rare, Epic, Legendary
    }
}
