/*
 * Component on a town building icon that holds its id and type and chooses its sprite from the
 * type.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Map;
using UnityEngine;

namespace Melvania.RpgSimGame.Town {
    public class BuildingNode : BaseMonoBehaviour {
        #region Variables

        public string BuildingId;
        public BuildingType BuildingType;
        #endregion

        public void SetSprite() {
            // The sprite name is "building_" plus the enum name in lower case, so a value X looks
            // up "building_x".
            GetComponent<SpriteRenderer>().sprite = Get<Base.Controller.SpriteController>().GetSprite("building_" + BuildingType.ToString().ToLower());
        }
    }
}
