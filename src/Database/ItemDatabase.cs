/*
 * Keeps the game's item catalog, starting with one built-in Dark Orb at level 100 and Epic rarity.
 * MergeFromMap extends it with a map's items, and GetDarkOrb returns a Clone() of the orb.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.RpgSimGame.Entity;

namespace Melvania.RpgSimGame.Database
{
    public class ItemDatabase
    {
        public List<Item> Items;

        public void Initialize()
        {
            Items = new List<Item>()
            {
                new Item()
                {
                    Id = "DarkOrb",
                    Name = "Dark Orb",
                    Type = "DarkOrb",
                    Sprite = "item_darkorb",
                    Level = 100,
                    Rarity = "Epic",
                    Attrs = new List<Attr>
                    {
                        new Attr() { Name = "Cost", BaseValue = 500 }
                    },
                    Tags = new List<string>(),
                    AttrMods = new List<AttrMod>(),
                    AttrReqs = new List<AttrReq>(),
                    DropTags = new List<string>(),
                    FlavorText = "A circular object with strange dark energy. You feel like you are becoming someone else while looking at it."
                }
            };
        }

        /// <summary>
        /// Appends without checking Ids, so a map item that reuses an existing Id sits after the
        /// original; a null list throws ArgumentNullException.
        /// </summary>
        public void MergeFromMap(List<Item>  mapItems)
        {
            Items.AddRange(mapItems);
        }

        /// <summary>
        /// First throws InvalidOperationException when no item has Id DarkOrb. If a map adds a
        /// second DarkOrb, the built-in one is still returned because it comes first in the list.
        /// </summary>
        public Item GetDarkOrb()
        {
            return Items.First(x => x.Id == "DarkOrb").Clone();
        }
    }
}
