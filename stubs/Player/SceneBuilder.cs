// Stand-in for the game's Unity scene and prefabs, built in code: the camera, the map, town and
// dungeon roots, the Canvas with its panels, the controllers and the prefab templates. Art and
// sound are blank placeholders with a name; the rest of the scene's objects are created on demand
// by the engine stand-in's Transform.Find and GetComponent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Melvania.Base.Component;
using Melvania.Base.Controller;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Input;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Sound;
using Melvania.RpgSimGame.Town;
using Melvania.RpgSimGame.Ui;
using Melvania.RpgSimGame.Ui.Building;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.Player
{
    public static class SceneBuilder
    {
        public static readonly Vector3 MenuCameraPos = new Vector3(100f, 70f, -10f);
        public static readonly Vector3 MapCameraPos = new Vector3(0f, 0f, -10f);
        public static readonly Vector3 TownCameraPos = new Vector3(50f, -50f, -10f);
        public static readonly Vector3 DungeonCameraPos = new Vector3(200f, 0f, -10f);

        public static void Build()
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.AddComponent<Camera>();
            camera.AddComponent<CameraDragInput>();
            camera.transform.position = MenuCameraPos;

            // Map nodes sit at half their Pos values, where MapPanelUi points the camera.
            var map = new GameObject("_Map");
            map.transform.position = new Vector3(MapCameraPos.x, MapCameraPos.y, 0);
            map.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
            map.transform.Find("MapCurrentIndicator").GetComponent<SpriteRenderer>();
            map.transform.Find("MapSelectedIndicator").GetComponent<SpriteRenderer>();
            var bg = map.transform.Find("Bg");
            bg.position = new Vector3(MenuCameraPos.x, MenuCameraPos.y, 1);
            bg.Find("MenuBackground").GetComponent<SpriteRenderer>();

            new GameObject("_Dungeon").transform.position = new Vector3(DungeonCameraPos.x, DungeonCameraPos.y, 0);
            new GameObject("_DungeonSimPanel").AddComponent<DungeonSimPanelUi>();

            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            Panel<MenuPanelUi>(canvas, "MenuPanel", MenuCameraPos);
            Panel<StarterPanelUi>(canvas, "StarterPanel", MenuCameraPos);
            Panel<MapPanelUi>(canvas, "MapPanel", MapCameraPos);
            Panel<TownPanelUi>(canvas, "TownPanel", TownCameraPos);
            var building = Panel<BuildingPanelUi>(canvas, "BuildingPanel", TownCameraPos);
            Child(building, "ShopPanel").AddComponent<ShopPanelUi>();
            Child(building, "TrainingPanel").AddComponent<TrainingPanelUi>();
            Child(building, "InnPanel").AddComponent<InnPanelUi>();
            Child(building, "CollegePanel").AddComponent<CollegePanelUi>();
            var library = Child(building, "LibraryPanel");
            Child(library, "LocationInfoPanel").SetActive(false);
            Child(library, "MobInfoPanel").SetActive(false);
            library.AddComponent<LibraryPanelUi>();
            Child(building, "CommunityHallPanel").AddComponent<CommunityHallPanelUi>();
            var wait = Panel<WaitPanelUi>(canvas, "WaitPanel", MapCameraPos);
            Child(wait, "SkipTravelButton").AddComponent<SkipTravelButton>();
            Panel<DungeonPanelUi>(canvas, "DungeonPanel", DungeonCameraPos);
            Panel<ResultPanelUi>(canvas, "ResultPanel", MapCameraPos);
            Panel<EndPanelUi>(canvas, "EndPanel", MapCameraPos);
            Panel<StorePanelUi>(canvas, "StorePanel", MapCameraPos);
            Child(canvas, "NotificationPanel");
            Child(canvas, "TooltipPanel");
            var intro = Child(canvas, "IntroPanel");
            foreach (var splash in new[] { "SplashScreen1", "SplashScreen2" })
            {
                var screen = Child(intro, splash);
                Child(screen, "Image").AddComponent<Image>();
            }

            intro.AddComponent<IntroPanelUi>();

            Controller<GameController>();
            Controller<DatabaseController>();
            Controller<SaveController>();
            Controller<DungeonController>();
            Controller<RandomContentController>();
            Controller<TravelController>();
            Controller<CheatController>();
            Controller<InputController>();
            Controller<UiController>();
            Controller<NotificationController>();
            Controller<SpriteController>();
            Controller<TooltipController>();
            Controller<MapController>().MapDefinitions = new List<MapDefinitionItem>
            {
                new MapDefinitionItem
                {
                    Name = "MainMap",
                    MapDefinition = new TextAsset(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "MainMap.json")))
                }
            };
            Controller<TownController>().transform.position = new Vector3(TownCameraPos.x, TownCameraPos.y, 0);
            Sound(Controller<SoundController>());
            Controller<PrefabController>().Prefabs = Prefabs();
        }

        private static GameObject Child(GameObject parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        private static GameObject Panel<T>(GameObject canvas, string name, Vector3 cameraPos) where T : BasePanelUi
        {
            var panel = Child(canvas, name);
            panel.AddComponent<T>().CameraPos = cameraPos;
            return panel;
        }

        private static T Controller<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();

        private static void Sound(SoundController sound)
        {
            Func<string, SoundController.GameSound> clip = n => new SoundController.GameSound { Name = n, Clip = new AudioClip { name = n } };
            new GameObject("MusicSource").transform.SetParent(sound.transform);
            new GameObject("SoundFxSource").transform.SetParent(sound.transform);
            sound.Musics = new[] { "Menu", "DungeonNormal", "DungeonBoss" }.Select(clip).ToList();
            var skills = new SkillDatabase();
            skills.Initialize();
            sound.SoundEffects = skills.Skills.Select(x => x.SoundFxCast).Where(x => x != null).Distinct().Select(clip).ToList();
        }

        /// <summary>Templates under an inactive holder, so they are never awake and never found.</summary>
        private static List<GameObject> Prefabs()
        {
            var holder = new GameObject("_Prefabs");
            holder.SetActive(false);
            var prefabs = new List<GameObject>();
            Func<string, GameObject> prefab = n =>
            {
                var go = Child(holder, n);
                prefabs.Add(go);
                return go;
            };

            MapNodePrefab(prefab("MapTown"), MapNodeType.Town);
            Child(MapNodePrefab(prefab("MapDungeon"), MapNodeType.Dungeon), "Tick").SetActive(false);
            prefab("MapLine").AddComponent<SpriteRenderer>();

            var icon = prefab("BuildingIcon");
            icon.tag = "BuildingNode";
            icon.AddComponent<SpriteRenderer>();
            icon.AddComponent<BoxCollider2D>();
            icon.AddComponent<BuildingNode>();
            Child(icon, "NameText").AddComponent<TextMesh>();

            // Two columns of three building slots.
            var slots = Child(prefab("TownTemplate1"), "objects");
            for (var i = 0; i < 6; i++)
            {
                Child(slots, "Slot").transform.localPosition = new Vector3(i % 2 == 0 ? -1.75f : 0.75f, -3f + 2.5f * (i / 2), 0);
            }

            var holderPrefab = prefab("StartingClassHolder");
            holderPrefab.AddComponent<Image>();
            holderPrefab.AddComponent<Button>();
            Child(holderPrefab, "Name").AddComponent<Text>();
            Child(holderPrefab, "EntityAvatarUi").AddComponent<EntityAvatarUi>();

            prefab("ItemPanel").AddComponent<ItemPanelUi>();
            prefab("SkillPanel").AddComponent<SkillPanelUi>();
            prefab("CompanionPanel").AddComponent<CompanionPanelUi>();
            prefab("TrainAttrPanel").AddComponent<TrainStatPanelUi>();
            prefab("GenericPanel").AddComponent<Image>();
            prefab("DungeonDoor").AddComponent<SpriteRenderer>();
            prefab("DungeonRoom").AddComponent<SpriteRenderer>();
            var entity = prefab("DungeonEntity");
            Child(entity, "EntityAvatar").AddComponent<EntityAvatar>();
            Child(entity, "EntityName").AddComponent<TextMesh>();
            prefab("DungeonEffect").AddComponent<SpriteRenderer>();
            prefab("CombatText").AddComponent<TextMesh>();
            var effect = prefab("ActiveEffect");
            effect.AddComponent<SpriteRenderer>();
            effect.AddComponent<ActiveEffectUi>();
            return prefabs;
        }

        private static GameObject MapNodePrefab(GameObject go, MapNodeType type)
        {
            go.tag = "MapNode";
            go.AddComponent<SpriteRenderer>();
            go.AddComponent<BoxCollider2D>().offset = new Vector2(0.5f, 0.5f);
            go.AddComponent<MapNode>().Type = type;
            Child(go, "NameText").AddComponent<TextMesh>();
            return go;
        }
    }
}
