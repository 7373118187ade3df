/*
 * Builds a building's library screen with three tabs: tips, discovered locations and the monsters
 * found in them. WakeUp caches the child objects by name and puts the screen in its starting
 * tips-tab state. Initialize, which needs those references and so must run after WakeUp, picks
 * five daily tips and makes one list panel per discovered dungeon and per distinct monster. Each
 * list panel's Info button calls the matching ShowInfo overload, which fills the shared location
 * or monster detail panel. The three tab handlers choose which list, detail panel and backdrop are
 * visible, with the active tab's button tinted yellow.
 */
using Melvania.Base.Controller;
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Map;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui.Building
{
    public class LibraryPanelUi : BaseBuildingPanelUi
    {
        /// <summary>
        /// Parent transforms that Initialize empties and then refills with one instantiated
        /// "GenericPanel" per entry.
        /// </summary>
        Transform _locationsContent;
        Transform _mobsContent;

        GameObject _tipsPanel;
        GameObject _locationsPanel;
        GameObject _mobsPanel;

        Button _tipsButton;
        Button _locationsButton;
        Button _mobsButton;

        /// <summary>
        /// Backdrop shown behind the list on the locations and mobs tabs and hidden on the tips
        /// tab.
        /// </summary>
        GameObject _infoPanelBg;

        Text _tipsText;

        GameObject _locationInfoPanel;
        Image _locationInfoImage;
        Text _locationInfoText;

        GameObject _mobInfoPanel;
        Image _mobInfoImage;
        Text _mobInfoText;
        /// <summary>
        /// Five icon slots in the monster detail panel, found as SkillPanel1 to SkillPanel5 in
        /// WakeUp; ShowInfo(EntityBase) fills them in skill order.
        /// </summary>
        GameObject[] _mobInfoSkillPanels;

        DatabaseController _databaseController;
        PrefabController _prefabController;
        MapController _mapController;
        SpriteController _spriteController;

        /// <summary>
        /// Pool of tips for the tips tab; Initialize draws five distinct entries from a copy of it,
        /// so it needs at least five entries.
        /// </summary>
        List<string> _tipsList = new List<string>
        {
            "Health is represented as a red bar.",
            "Skills use one's power. Power is represented as a blue bar.",
            "Scavenging the same place multiple times may result in different, maybe even better loot.",
            "New skills can be learned using scrolls. Skills have different requirements. For example, some skills can only be used when a shotgun is equipped.",
            "\"Two-Handed\" weapons cannot be equipped at the same time with an off-hand item.",
            "\"PhysicalMod\" attribute modifies physical damage output. \"PhysicalDef\" attribute reduces incoming physical damage.",
            "\"DarkMod\" attribute modifies dark damage output. \"DarkDef\" attribute reduces incoming dark damage.",
            "\"HealMod\" attribute increases how much healing one will do.",
            "\"Speed\" attribute designates the time between moves during a scavenge. Yellow bar represents speed, one can use a skill when it is filled.",
            "\"CritChance\" attribute designates the likeliness of critical strikes. The value being close to 1 means hits are more likely to be critical.",
            "Not all skills are able to critically hit. Check skill's description to learn if it deals critical damage (double tap skill image).",
            "\"Vitality\" stat increases \"Health\".",
            "\"Dexterity\" stat increases \"Speed\" and \"CritChance\".",
            "\"Strength\" stat increases \"PhysicalMod\".",
            "\"Intelligence\" stat increases \"DarkMod\" and \"HealMod\".",
            "Leveling up gives a training point. Training points can be used to upgrade stats at a training field.",
            "Double tap or tap and hold on an item or skill's image to see its description.",
            "Items have rarity levels which designate the item's quality. Item rarity levels are designated via these colors in order: Green, Blue, Purple, Orange. Green items are common and weak while orange items are legendary and powerful.",
            "Higher rarity / quality items are more likely to drop from stronger enemies such as bosses.",
            "Red scavenge locations on the map contains powerful enemies (bosses). Defeating the enemies in these locations is required to progress further.",
            "After the first successful scavenge of a place, following scavenges of the same location will take less time but also yield less credits and XP.",
            "Tips in libraries will change every day. Every library has different tips.",
            "Some skills help retain hero's power during scavenges. Try to learn power recharge skills or meet companions that have such skills.",
            "After successfully scavenging some locations, you may encounter some people willing to accompany you on your journey. Recruit these companions in town hall buildings to increase your power during scavenges.",
            "You can bring only 3 companions with you to scavenges. Companions coming with you will gain experience and level up with you. Change which companions you recruit in town hall buildings.",
            "During scavenges, icons near heros and enemies represent active effects caused by skills.",
            "Enemies drop items with level equal to the location's level. Once you attempt to scavenge a location, you can check it in libraries to see its level, size and monsters.",
            "Not all towns have every building type. You may need to travel back to previous towns to buy items or equip different skills.",
            "Darklord at the bottom of the bottomless pit is said to be the source of all evil.",
            "Normal damaging skills generally will be aimed at lower health foes first while for some high damage skills bulkier enemies will be prioritized.",
            "You can view your stats, attributes, level, experience, inventory and equipped gear at inns.",
            "You can change the equipments of your companions, but only they are responsible for how they advance their stats and which skills they will use.",
            "Ticks near dungeon icons in the map mean you have completed the dungeon before.",
            "Dark Orbs are otherwordly objects that will wind time forward if used correctly. That might come in handy when waiting is an unnecessary burden. Still, one should be very careful while handling these dangerous contraptions.",
        }; 

        public override void WakeUp()
        {
            base.WakeUp();

            // Every lookup below uses a fixed child name, so renaming an object in the panel's
            // hierarchy means changing the matching string here.
            _locationsContent = transform.Find("LocationsPanel").Find("Viewport").Find("Content");
            _mobsContent = transform.Find("MobsPanel").Find("Viewport").Find("Content");

            _tipsPanel = transform.Find("TipsPanel").gameObject;
            _locationsPanel = transform.Find("LocationsPanel").gameObject;
            _mobsPanel = transform.Find("MobsPanel").gameObject;
            _infoPanelBg = transform.Find("InfoPanelBg").gameObject;

            _tipsButton = transform.Find("TipsButton").GetComponent<Button>();
            _locationsButton = transform.Find("LocationsButton").GetComponent<Button>();
            _mobsButton = transform.Find("MobsButton").GetComponent<Button>();

            _tipsText = _tipsPanel.transform.Find("Viewport").Find("Text").GetComponent<Text>();

            // Starting state matches OnTipsTabClicked except for the two detail panels: the tips
            // tab is highlighted and shown, and the other lists and the backdrop are hidden.
            _tipsButton.GetComponent<Image>().color = Color.yellow;
            _locationsButton.GetComponent<Image>().color = Color.white;
            _mobsButton.GetComponent<Image>().color = Color.white;

            _tipsButton.onClick.AddOnlyListener(OnTipsTabClicked);
            _locationsButton.onClick.AddOnlyListener(OnLocationsTabClicked);
            _mobsButton.onClick.AddOnlyListener(OnMobsTabClicked);

            _tipsPanel.SetActive(true);
            _locationsPanel.SetActive(false);
            _mobsPanel.SetActive(false);
            _infoPanelBg.SetActive(false);

            _locationInfoPanel = transform.Find("LocationInfoPanel").gameObject;
            _mobInfoPanel = transform.Find("MobInfoPanel").gameObject;

            _locationInfoImage = transform.Find("LocationInfoPanel").Find("Image").GetComponent<Image>();
            _mobInfoImage = transform.Find("MobInfoPanel").Find("Image").GetComponent<Image>();
            _locationInfoText = transform.Find("LocationInfoPanel").Find("Text").GetComponent<Text>();
            _mobInfoText = transform.Find("MobInfoPanel").Find("Text").GetComponent<Text>();
            _mobInfoSkillPanels = new GameObject[5];

            for (var i = 0; i < 5; ++i)
                _mobInfoSkillPanels[i] = transform.Find("MobInfoPanel").Find("SkillPanel" + (i + 1)).gameObject;
        }

        public override void Initialize(BuildingDefinition building)
        {
            base.Initialize(building);

            _prefabController = Get<PrefabController>();
            _databaseController = Get<DatabaseController>();
            _mapController = Get<MapController>();
            _spriteController = Get<SpriteController>();

            // Clears panels from an earlier Initialize so calling it again does not stack
            // duplicate entries.
            foreach (Transform child in _locationsContent) Destroy(child.gameObject);
            foreach (Transform child in _mobsContent) Destroy(child.gameObject);

            // The seed joins the building's seed with the day of the year, so the same building on
            // the same day seeds the same string, while a different building or day gives a
            // different string and usually a different set of tips.
            UnityEngine.Random.InitState((Building.Seed.ToString() + "-" + DateTime.Now.DayOfYear).GetHashCode());

            // Draws from a copy without replacement: the first pick ranges over every tip, the
            // next over one fewer, and so on, so the five lines are distinct and _tipsList stays
            // intact.
            var tipsCopy = new List<string>(_tipsList);
            var tipsStr = string.Empty;

            for (var i = 0; i < 5; ++i)
            {
                var curTip = tipsCopy[UnityEngine.Random.Range(0, tipsCopy.Count)];
                tipsStr += "- " + curTip + "\n";
                tipsCopy.Remove(curTip);
            }

            _tipsText.text = tipsStr;

            // First needs every discovered dungeon id to exist in the current map. Monster ids are
            // collected without repeats, in the order they first appear across the rooms of the
            // discovered dungeons.
            var discoveredDungeons = _gameController.Player.DiscoveredDungeons;
            var discoveredMobs = new List<string>();
            foreach (var dungeonId in discoveredDungeons)
            {
                // Declared inside the loop body, so each Info button's lambda captures its own
                // dungeon.
                var dungeon = _mapController.CurrentMap.Dungeons.First(x => x.Id == dungeonId);

                dungeon.DungeonRooms.ForEach(x =>
                {
                    x.Mobs.ForEach(y =>
                    {
                        if (!discoveredMobs.Contains(y)) discoveredMobs.Add(y);
                    });
                });


                var panel = Instantiate(_prefabController.GetPrefab("GenericPanel"));
                panel.transform.SetParent(_locationsContent, false);

                panel.transform.Find("Bg").Find("Image").GetComponent<Image>().sprite = _spriteController.GetSprite(dungeon.IsBoss ? "map_dungeonboss" : "map_dungeon");
                panel.transform.Find("Text").GetComponent<Text>().text = dungeon.Name;
                panel.transform.Find("Button1").GetComponent<Button>().onClick.AddListener(() => ShowInfo(dungeon));
                panel.transform.Find("Button1").Find("Text").GetComponent<Text>().text = "Info";
            }

            foreach (var mobId in discoveredMobs)
            {
                // Each monster is adjusted to the hero's current level, so the health and power
                // shown in its detail panel follow the hero's level rather than a fixed value. The
                // adjustment is made on the result of Clone, not on the database entry.
                var mob = _databaseController.MobDatabase.Mobs.First(x => x.Id == mobId).Clone();
                mob.AdjustToLevel(_gameController.Player.Hero.Level);

                var panel = Instantiate(_prefabController.GetPrefab("GenericPanel"));
                panel.transform.SetParent(_mobsContent, false);

                panel.transform.Find("Bg").Find("Image").GetComponent<Image>().sprite = _spriteController.GetSprite(mob.Avatar);
                panel.transform.Find("Text").GetComponent<Text>().text = mob.EntityName;
                panel.transform.Find("Button1").GetComponent<Button>().onClick.AddListener(() => ShowInfo(mob));
                panel.transform.Find("Button1").Find("Text").GetComponent<Text>().text = "Info";
            }

        }

        /// <summary>
        /// Fills the location detail panel with name, level, room count and the distinct monster
        /// names across all rooms. It does not touch the backdrop or the monster panel, since
        /// OnLocationsTabClicked already set those.
        /// </summary>
        public void ShowInfo(DungeonDefinition dungeon)
        {
            _locationInfoPanel.SetActive(true);
            var textTemplate = "<size=56>{0}</size>\nLevel: {1}\nRooms: {2}\nMonsters: {3}";
            var dungeonMobs = new List<string>();
            dungeon.DungeonRooms.ForEach(x =>
            {
                x.Mobs.ForEach(y =>
                {
                    var mobClone = _databaseController.MobDatabase.Mobs.First(z => z.Id == y).Clone();
                    // Duplicates are removed by display name, so two monster ids sharing an
                    // EntityName are listed once.
                    if (!dungeonMobs.Contains(mobClone.EntityName)) dungeonMobs.Add(mobClone.EntityName);
                });
            });

            var dungeonMobsText = string.Empty;
            dungeonMobs.ForEach(x => dungeonMobsText+= x+", ");
            // Joins with ", " and trims the trailing separator. For example, Rat and Bat give
            // "Rat, Bat, ", which becomes "Rat, Bat". A dungeon with no monsters gives an empty
            // list.
            dungeonMobsText = dungeonMobsText.TrimEnd(' ', ',');
            _locationInfoImage.sprite = _spriteController.GetSprite(dungeon.IsBoss ? "map_dungeonboss" : "map_dungeon");
            _locationInfoText.text = string.Format(textTemplate, dungeon.Name, dungeon.Level, dungeon.DungeonRooms.Count, dungeonMobsText);
        }

        /// <summary>
        /// Fills the monster detail panel with avatar, health, power and one icon per skill. The
        /// five slots hold at most five skills.
        /// </summary>
        public void ShowInfo(EntityBase mob)
        {
            _mobInfoPanel.SetActive(true);
            _mobInfoImage.sprite = _spriteController.GetSprite(mob.Avatar);

            var textTemplate = "<size=64>{0}</size>\nHealth: {1}\nPower: {2}";
            _mobInfoText.text = string.Format(textTemplate, mob.EntityName, mob.Attrs.GetValInt("Health"), mob.Attrs.GetValInt("Power"));

            var skillIndex = 0;
            foreach (var mobSkill in mob.Skills)
            {
                var skill = _databaseController.SkillDatabase.Skills.First(x => x.Id == mobSkill).Clone();

                var skillPanel = _mobInfoSkillPanels[skillIndex];
                skillPanel.transform.Find("Image").gameObject.SetActive(true);
                skillPanel.transform.Find("Image").GetComponent<Image>().sprite = _spriteController.GetSprite(skill.Sprite);
                // The tooltip gets both the skill and the monster, so its description can reflect
                // this monster rather than the hero.
                skillPanel.GetComponent<TooltipTriggerUi>().Set(skill, mob);
                skillIndex++;
            }

            // Hides the images of unused slots. For example, a monster with two skills hides slots
            // three to five, so icons left from a previously viewed monster do not remain.
            for (var i = skillIndex; i < 5; ++i)
            {
                _mobInfoSkillPanels[i].transform.Find("Image").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides both detail panels and the backdrop, so an open location or monster detail is
        /// closed when returning to tips.
        /// </summary>
        public void OnTipsTabClicked()
        {
            _tipsButton.GetComponent<Image>().color = Color.yellow;
            _locationsButton.GetComponent<Image>().color = Color.white;
            _mobsButton.GetComponent<Image>().color = Color.white;

            _tipsPanel.SetActive(true);
            _locationsPanel.SetActive(false);
            _mobsPanel.SetActive(false);

            _locationInfoPanel.SetActive(false);
            _mobInfoPanel.SetActive(false);
            _infoPanelBg.SetActive(false);
        }

        /// <summary>
        /// Hides the monster detail but leaves the location detail as it was, so a location opened
        /// earlier is still showing when the player comes back to this tab.
        /// </summary>
        public void OnLocationsTabClicked()
        {
            _tipsButton.GetComponent<Image>().color = Color.white;
            _locationsButton.GetComponent<Image>().color = Color.yellow;
            _mobsButton.GetComponent<Image>().color = Color.white;

            _tipsPanel.SetActive(false);
            _locationsPanel.SetActive(true);
            _mobsPanel.SetActive(false);

            _mobInfoPanel.SetActive(false);
            _infoPanelBg.SetActive(true);
        }

        /// <summary>
        /// Mirrors OnLocationsTabClicked: the location detail is hidden and any open monster detail
        /// stays visible.
        /// </summary>
        public void OnMobsTabClicked()
        {
            _tipsButton.GetComponent<Image>().color = Color.white;
            _locationsButton.GetComponent<Image>().color = Color.white;
            _mobsButton.GetComponent<Image>().color = Color.yellow;

            _tipsPanel.SetActive(false);
            _locationsPanel.SetActive(false);
            _mobsPanel.SetActive(true);

            _locationInfoPanel.SetActive(false);
            _infoPanelBg.SetActive(true);
        }
    }
}
