/*
 * Turns a named map asset into scene objects. The JSON is parsed into a MapDefinition, and a
 * prefab is placed under "_Map" for each town and dungeon. Line sprites then connect towns to
 * their dungeons and to neighbour towns. MapObjects (id to object) and TravelLines keep what was
 * drawn, and the highlight methods later recolor lines and toggle dungeon ticks. Only the by-name
 * DrawMap sets CurrentMap, and HighlightVisitedDungeons reads it.
 */
using Melvania.Base.Controller;
using Melvania.Base.Helper;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Ui;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Melvania.RpgSimGame.Map {

    /// <summary>
    /// Pairs a map name with its JSON asset for lookup by DrawMap.
    /// </summary>
    [Serializable]
    public class MapDefinitionItem {

        public string Name;
        public TextAsset MapDefinition;
    }

    /// <summary>
    /// One drawn connection, with the town's id always in LocId1.
    /// </summary>
    public class TravelLine {
        #region Variables

        public string LocId1;
        public string LocId2;
        public GameObject LineObj;
        #endregion
    }

    public class MapController : Base.Structure.SingletonMonoBehaviour {

        #region Variables

        public List<MapDefinitionItem> MapDefinitions;
        [HideInInspector]
        public MapDefinition CurrentMap;

        private PrefabController _prefabController;
        private SpriteController _spriteController;
        [HideInInspector]
        public Dictionary<string, GameObject> MapObjects;
        [HideInInspector]
        public List<TravelLine> TravelLines;
        private GameController _gameController;
        #endregion

        #region Functions

        public override void Init() {
            _prefabController = Get<PrefabController>();
            _spriteController = Get<SpriteController>();
            _gameController = Get<GameController>();
        }

        public void DrawMap(string mapName) {
            // First throws InvalidOperationException when no asset has this name.
            TextAsset ta = MapDefinitions.First(x => x.Name == mapName).MapDefinition;
            MapDefinition map = JsonUtility.FromJson<MapDefinition>(ta.text);

            CurrentMap = map;
            DrawMap(map);
        }

        public void DrawMap(MapDefinition mapDefinition) {
            GameObject townPrefab = _prefabController.GetPrefab("MapTown");
            GameObject dungeonPrefab = _prefabController.GetPrefab("MapDungeon");
            GameObject linePrefab = _prefabController.GetPrefab("MapLine");
            Transform mapTransform = GameObject.Find("_Map").transform;

            // Holds (town, neighbour) pairs so that a link listed by both towns is drawn once.
            List<string[]> alreadyDrawnLines = new List<string[]>();

            // Both collections are replaced on every call, so they only describe the latest draw.
            MapObjects = new Dictionary<string, GameObject>();
            TravelLines = new List<TravelLine>();

            foreach (TownDefinition town in mapDefinition.Towns) {
                GameObject townObj = GameObject.Instantiate(townPrefab, new Vector3(town.PosX, town.PosY, mapTransform.position.z), Quaternion.identity);
                // Towns and dungeons share this dictionary, so Add throws if an id is repeated
                // anywhere in the map.
                MapObjects.Add(town.Id, townObj);
                // With worldPositionStays false, the position given to Instantiate becomes the
                // local position under _Map, so PosX and PosY are map-local units.
                townObj.transform.SetParent(mapTransform, false);

                townObj.transform.Find("NameText").GetComponent<TextMesh>().text = town.Name;
                townObj.GetComponent<MapNode>().Id = town.Id;
            }
            foreach (DungeonDefinition dungeon in mapDefinition.Dungeons) {
                GameObject dungeonObj = GameObject.Instantiate(dungeonPrefab, new Vector3(dungeon.PosX, dungeon.PosY, mapTransform.position.z), Quaternion.identity);
                MapObjects.Add(dungeon.Id, dungeonObj);
                dungeonObj.transform.Find("NameText").GetComponent<TextMesh>().text = dungeon.Name;
                dungeonObj.transform.SetParent(mapTransform, false);
                dungeonObj.GetComponent<MapNode>().Id = dungeon.Id;

                dungeonObj.GetComponent<SpriteRenderer>().sprite = _spriteController.GetSprite(dungeon.IsBoss ? "map_dungeonboss" : "map_dungeon");
            }

            // Lines are drawn in a second pass so that every endpoint already exists. Ids that are
            // not in MapObjects throw KeyNotFoundException.
            foreach (TownDefinition town in mapDefinition.Towns) {
                GameObject townObj = MapObjects[town.Id];

                if (town.Dungeons != null) {
                    foreach (string dungeonId in town.Dungeons) {
                        GameObject dungeonObj = MapObjects[dungeonId];

                        // The start point, offset by 0.5 on each axis, becomes local once the line
                        // is parented below.
                        GameObject line = GameObject.Instantiate(linePrefab, new Vector3(town.PosX + 0.5f, town.PosY + 0.5f, mapTransform.position.z), Quaternion.identity);
                        TravelLines.Add(new TravelLine { LocId1 = town.Id, LocId2 = dungeonId, LineObj = line });
                        line.transform.SetParent(mapTransform, false);
                        SetLineRotation(line, mapTransform, townObj.transform.position.x, townObj.transform.position.y, dungeonObj.transform.position.x, dungeonObj.transform.position.y);
                    }
                }
                if (town.NeighbourTowns != null) {
                    foreach (string townNbr in town.NeighbourTowns) {
                        GameObject townNbrObj = MapObjects[townNbr];

                        // Skips the link if the neighbour already drew it toward this town.
                        if (alreadyDrawnLines.Any(x => x[1] == town.Id && x[0] == townNbr)) {
                            continue;
                        }
                        alreadyDrawnLines.Add(new string[] {town.Id, townNbr});

                        GameObject line = GameObject.Instantiate(linePrefab, new Vector3(town.PosX + 0.5f, town.PosY + 0.5f, mapTransform.position.z), Quaternion.identity);
                        TravelLines.Add(new TravelLine { LocId1 = town.Id, LocId2 = townNbr, LineObj = line });
                        line.transform.SetParent(mapTransform, false);

                        SetLineRotation(line, mapTransform, townObj.transform.position.x, townObj.transform.position.y, townNbrObj.transform.position.x, townNbrObj.transform.position.y);
                    }
                }
            }
        }

        /// <summary>
        /// Vector3.Angle is unsigned (0–180), and the sign of the y component turns it into a
        /// signed z rotation. From (0,0), a neighbour at (1,1) gives 45° and one at (1,-1) gives
        /// -45°. Unity's Mathf.Sign(0) is 1, so a line straight left gets 180°. The sprite width is
        /// the world distance divided by the map's x scale: a distance of 4 at scale 2 gives width
        /// 2.
        /// </summary>
        private void SetLineRotation(GameObject line, Transform mapTransform, float townPosX, float townPosY, float nbrPosX, float nbrPosY) {
            Vector3 p1 = new Vector3(nbrPosX, nbrPosY, 0);
            Vector3 p2 = new Vector3(townPosX, townPosY, 0);
            Vector3 diff = p1 - p2;

            Vector3 xAxis = new Vector3(1, 0, 0);
            Vector3 yAxis = new Vector3(0, 1, 0);

            float rotationValue = Vector3.Angle(diff, xAxis);
            float sign = Mathf.Sign(Vector3.Dot(diff, yAxis));
            rotationValue = sign * rotationValue;

            line.transform.localRotation = Quaternion.Euler(0, 0, rotationValue);
            line.GetComponent<SpriteRenderer>().size = new Vector2(diff.magnitude / mapTransform.localScale.x, 1);
        }

        /// <summary>
        /// Lines touching the location get the current marker color, and every other line is reset
        /// to "FFFFFFFF".
        /// </summary>
        public void HighlightLinesOfLocation(string cityId) {
            foreach (var line in TravelLines) {
                if (line.LocId1 == cityId || line.LocId2 == cityId) {
                    line.LineObj.GetComponent<SpriteRenderer>().color = GameConfig.MapCurrentMarkerColor.Convert();
                } else {
                    line.LineObj.GetComponent<SpriteRenderer>().color = "FFFFFFFF".Convert();
                }
            }
        }

        /// <summary>
        /// First returns any line in the target color to the current color. Then it colors the
        /// single direct line between the two ids, in either order. First throws if no direct line
        /// exists.
        /// </summary>
        public void HighlightLinesBetweenLocations(string locId1, string locId2) {
            foreach (var line in TravelLines) {
                if (line.LineObj.GetComponent<SpriteRenderer>().color == GameConfig.MapTargetMarkerColor.Convert()) {
                    line.LineObj.GetComponent<SpriteRenderer>().color = GameConfig.MapCurrentMarkerColor.Convert();
                }
            }

            var shownLine = TravelLines.First(x => (x.LocId1 == locId1 && x.LocId2 == locId2) || (x.LocId1 == locId2 && x.LocId2 == locId1));
            shownLine.LineObj.GetComponent<SpriteRenderer>().color = GameConfig.MapTargetMarkerColor.Convert();
        }

        public void HighlightVisitedDungeons() {
            // Keys are copied with ToList. Only ids of CurrentMap's dungeons are handled, and each
            // needs a "Tick" child.
            foreach (string mapObjId in MapObjects.Keys.ToList()) {
                if (!CurrentMap.Dungeons.Any(x => x.Id == mapObjId)) {
                    continue;
                }

                // The tick is hidden when there is no player or no completed list.
                if (_gameController.Player != null && _gameController.Player.CompletedDungeons != null && _gameController.Player.CompletedDungeons.Contains(mapObjId)) {
                    MapObjects[mapObjId].transform.Find("Tick").gameObject.SetActive(true);
                } else {
                    MapObjects[mapObjId].transform.Find("Tick").gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }
}
