/*
 * Six building kinds, in declaration order with Inn as 0.
 */
namespace Melvania.RpgSimGame.Map
{
    public enum BuildingType
    {
        Inn, Shop, Training, College, Library, CommunityHall
    }
}
