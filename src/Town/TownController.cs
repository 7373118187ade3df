/*
 * Builds the scene for the player's current town. The town definition is found by the player's
 * CurrentTown, and the Unity random generator is seeded with the town's seed. The old children are
 * removed and the town's template prefab is instantiated. The template's "objects" markers become
 * free slots, and each building gets a random free slot with an icon and BuildingNode. Because of
 * the fixed seed, the same town gets the same layout every visit.
 */
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Melvania.RpgSimGame.Town {

    /// <summary>
    /// A slot for a building, in local coordinates of this controller. Occupied is set once a
    /// building takes it.
    /// </summary>
    public class BuildingIndicator {
        #region Variables

        public Vector3 Pos;
        public bool Occupied;
        #endregion
    }

    public class TownController : SingletonMonoBehaviour {

        private GameController _gameController;
        private MapController _mapController;
        private PrefabController _prefabController;

        private List<BuildingIndicator> _buildingIndicators;
        [HideInInspector]
        public TownDefinition CurrentTown;

        public override void Init() {
            base.Init();
        }

        /// <summary>
        /// The controllers are cached here, not in Init, so InitTown can be called on its own.
        /// </summary>
        public void InitTown() {
            _gameController = Get<GameController>();
            _mapController = Get<MapController>();
            _prefabController = Get<PrefabController>();

            string townId = _gameController.Player.CurrentTown;
            CurrentTown = _mapController.CurrentMap.Towns.First(x => x.Id == townId);
            // Seeds the global UnityEngine.Random, which also resets its state for any other code
            // that uses it.
            UnityEngine.Random.InitState(CurrentTown.Seed);

            // destory childs
            foreach (Transform ch in transform) {
                // Destroy runs at the end of the frame, so old objects stay until then, but they
                // are not touched again.
                Destroy(ch.gameObject);
            }

            GameObject town = Instantiate(_prefabController.GetPrefab(CurrentTown.Template));
            town.transform.SetParent(transform);
            town.transform.position = new Vector3(50, -50, town.transform.position.z);

            Transform indicators = town.transform.Find("objects");
            _buildingIndicators = new List<BuildingIndicator>();
            foreach (Transform indicator in indicators) {
                // Stores the marker's position local to "objects" plus 0.25 on x and y. That
                // position is later used as a local position under this controller.
                _buildingIndicators.Add(new BuildingIndicator { Pos = indicator.localPosition + new Vector3(0.25f, 0.25f, 0) });
            }
            // The markers are only slot data and are removed once read.
            Destroy(town.transform.Find("objects").gameObject);

            foreach (BuildingDefinition building in CurrentTown.Buildings) {
                List<BuildingIndicator> freeIndicators = _buildingIndicators.Where(x => x.Occupied == false).ToList();
                // Throws when a town has more buildings than the template has slots.
                if (freeIndicators.Count == 0) {
                    throw new Exception("Template ran out of building spaces.");
                }

                // Range(int, int) excludes its maximum, so any free slot can be picked.
                BuildingIndicator buildingIndicator = freeIndicators[UnityEngine.Random.Range(0, freeIndicators.Count)];
                GameObject buildingObj = Instantiate(_prefabController.GetPrefab("BuildingIcon"));
                buildingObj.transform.SetParent(transform);
                buildingObj.transform.localPosition = buildingIndicator.Pos;
                buildingObj.transform.Find("NameText").GetComponent<TextMesh>().text = building.Name;

                BuildingNode buildingNode = buildingObj.GetComponent<BuildingNode>();
                buildingNode.BuildingType = building.TypeVal;
                buildingNode.BuildingId = building.Id;
                buildingNode.SetSprite();
                buildingIndicator.Occupied = true;
            }
        }
    }
}
