/*
 * Item kinds; their names match the Type strings items carry.
 */
namespace Melvania.RpgSimGame.Entity
{
    public enum ItemType
    {
        BodyArmor, HeadArmor, LegArmor, Ring, Offhand, Weapon, Scroll, DarkOrb
    }
}
