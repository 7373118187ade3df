/*
 * Component on map markers that holds the id InputController passes to the map panel.
 */
using Melvania.Base.Structure;
using UnityEngine;

namespace Melvania.RpgSimGame.Map {
    public class MapNode : BaseMonoBehaviour {

        #region Variables

        public string Id;
        public MapNodeType Type;
        #endregion
    }
}
