/*
 * How a modifier counts: tooltips show Percent values times 100, with a percent sign.
 */
namespace Melvania.RpgSimGame.Entity
{
    public enum AttrModType
    {
        Direct, Percent
    }
}
