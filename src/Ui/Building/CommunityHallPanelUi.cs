/*
 * Shows the player's companions in a list tab and, for one chosen companion, an info tab with
 * stats, attributes, up to five skill icons, six gear slots and an inventory overlay for equipping
 * gear. The companion list is rebuilt from Player.Companions on Initialize, and its buttons either
 * toggle membership of Player.DungeonCompanions or select a companion for the info tab.
 * _selectedComp is the shared state: the info, attribute, gear and inventory methods all read it,
 * so OnCompInfoClicked must set it before they run, and Initialize clears it. Each change to the
 * party or to gear is saved at once through GameController.SaveGame.
 */
using System.Collections.Generic;
using System.Linq;
using Melvania.Base.Controller;
using Melvania.Base.Helper;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui.Building
{
    public class CommunityHallPanelUi : BaseBuildingPanelUi
    {
	    private Transform _compContent;
	    private Transform _invContent;

	    private GameObject _compPanel;
	    private GameObject _infoPanel;
	    private GameObject _invPanel;

	    private Button _compButton;
	    private Button _infoButton;

	    private PrefabController _prefabController;
	    private SpriteController _spriteController;
	    private DatabaseController _databaseController;

	    private Text _infoText;
	    private Text _nameText;
	    private Text _attrText;
	    private GameObject[] _infoSkillPanels;
	    private Dictionary<ItemType, GameObject> _infoGearPanels;
	    private EntityAvatarUi _infoEntityAvatarUi;


	    /// <summary>
	    /// Null until a companion's Info button is clicked; OnInfoTabClicked refuses to open the
	    /// info tab while it is null.
	    /// </summary>
	    private Companion _selectedComp;

	    public override void WakeUp()
	    {
		    base.WakeUp();
		    _invContent = transform.Find("InvPanel").Find("InvListPanel").Find("Viewport").Find("Content");
		    _compContent = transform.Find("CompPanel").Find("Viewport").Find("Content");
		    _infoPanel = transform.Find("InfoPanel").gameObject;
		    _invPanel = transform.Find("InvPanel").gameObject;
		    _compPanel = transform.Find("CompPanel").gameObject;
		    _compButton = transform.Find("CompButton").GetComponent<Button>();
		    _infoButton = transform.Find("InfoButton").GetComponent<Button>();
		    _compButton.GetComponent<Image>().color = Color.yellow;
		    _infoButton.GetComponent<Image>().color = Color.white;

		    _compButton.onClick.AddOnlyListener(OnCompTabClicked);
		    _infoButton.onClick.AddOnlyListener(OnInfoTabClicked);

		    // The inventory panel overlays the info panel, so going back only hides the overlay
		    // and leaves the info tab as it was.
		    _invPanel.transform.Find("BackToInfoButton").GetComponent<Button>().onClick.AddOnlyListener(() =>
		    {
			    _invPanel.SetActive(false);
		    });
		    _infoPanel.transform.Find("ChangeGearButton").GetComponent<Button>().onClick.AddOnlyListener(() =>
		    {
			    // The list is rebuilt before it is shown so it reflects items gained since it was
			    // last built.
			    RefreshInventory();
			    _invPanel.SetActive(true);
		    });
		    _compPanel.SetActive(true);
		    _invPanel.SetActive(false);
		    _infoPanel.SetActive(false);
		    _infoText = _infoPanel.transform.Find("InfoText").GetComponent<Text>();
		    _nameText = _infoPanel.transform.Find("NameText").GetComponent<Text>();
		    _attrText = _infoPanel.transform.Find("AttrText").GetComponent<Text>();
		    _infoEntityAvatarUi = _infoPanel.transform.Find("Avatar").Find("EntityAvatarUi").GetComponent<EntityAvatarUi>();
		    // Five fixed skill slots, SkillPanel1 to SkillPanel5, which OnCompInfoClicked fills in
		    // order.
		    _infoSkillPanels = new GameObject[5];
		    for (var i = 0; i < 5; i++)
		    {
				_infoSkillPanels[i] = _infoPanel.transform.Find($"SkillPanel{i + 1}").gameObject;
			}
		    // One panel per gear slot; RefreshCompGear looks up gear by each key's enum name, so
		    // these keys decide which slots are shown.
		    _infoGearPanels = new Dictionary<ItemType, GameObject>();
		    _infoGearPanels.Add(ItemType.HeadArmor, _infoPanel.transform.Find("HeadGearPanel").gameObject);
		    _infoGearPanels.Add(ItemType.BodyArmor, _infoPanel.transform.Find("BodyGearPanel").gameObject);
		    _infoGearPanels.Add(ItemType.LegArmor, _infoPanel.transform.Find("LegGearPanel").gameObject);
		    _infoGearPanels.Add(ItemType.Ring, _infoPanel.transform.Find("RingGearPanel").gameObject);
		    _infoGearPanels.Add(ItemType.Weapon, _infoPanel.transform.Find("WeaponGearPanel").gameObject);
		    _infoGearPanels.Add(ItemType.Offhand, _infoPanel.transform.Find("OffhandGearPanel").gameObject);
	    }

	    public override void Initialize(BuildingDefinition building)
		{
			base.Initialize(building);
			_prefabController = Get<PrefabController>();
			_spriteController = Get<SpriteController>();
			_databaseController = Get<DatabaseController>();

			// Selection is cleared on every refresh, so the panel falls back to the companion tab,
			// as OnInfoTabClicked would do nothing without a selection.
			_selectedComp = null;
			RefreshCompList();
			OnCompTabClicked();
		}

		public void OnCompInfoClicked(CompanionPanelUi compPanelUi)
		{
			_selectedComp = compPanelUi.Companion;
			_infoEntityAvatarUi.Set(_selectedComp);
			_nameText.text = _selectedComp.EntityName;
			// Builds text such as "Level: 3", a line "Xp: 40 / 100", and then one "Key: Value"
			// line per stat.
			var text = string.Format("Level: {0}\nXp: {1} / {2}", _selectedComp.Level, _selectedComp.Xp, _selectedComp.NextLevelReqXp);

			foreach (var kv in _selectedComp.Stats)
			{
				text += $"\n{kv.Key}: {kv.Value}";
			}


			_infoText.text = text;
			RefreshAttrList();

			// Skills fill slots from the first, and the loop below hides the image in each slot
			// left over, so with two skills, slots three to five show nothing.
			var i = 0;
			foreach (var compSkill in _selectedComp.Skills)
			{
				var skill = _databaseController.SkillDatabase.Skills.First(x => x.Id == compSkill).Clone();
				var panel = _infoSkillPanels[i];
				panel.transform.Find("Image").gameObject.SetActive(true);
				panel.transform.Find("Image").GetComponent<Image>().sprite = _spriteController.GetSprite(skill.Sprite);
				panel.GetComponent<TooltipTriggerUi>().Set(skill, _selectedComp);
				i++;
			}

			for (int j = i; j < 5; j++)
			{
				_infoSkillPanels[j].transform.Find("Image").gameObject.SetActive(false);
			}




			RefreshCompGear();

			OnInfoTabClicked();
		}

		public void OnCompRecruitClicked(CompanionPanelUi compPanelUi)
		{
			// Recruit acts as a toggle: a companion already in the party is removed; otherwise one
			// is added only while fewer than three are in it, so with three members the click does
			// nothing. Refresh then clears the selection and returns to the companion tab.
			if (_gameController.Player.DungeonCompanions.Contains(compPanelUi.Companion.Id))
			{
				_gameController.Player.DungeonCompanions.Remove(compPanelUi.Companion.Id);
				_gameController.SaveGame();
				Refresh();
			}
			else if (_gameController.Player.DungeonCompanions.Count < 3)
			{
				_gameController.Player.DungeonCompanions.Add(compPanelUi.Companion.Id);
				_gameController.SaveGame();
				Refresh();
			}
		}

		public void RefreshAttrList()
		{
			_attrText.text = string.Empty;
			foreach (var a in _selectedComp.Attrs)
			{
				// Each attribute adds a line with at most two decimals (1.5 shows as 1.5, 2.00 as
				// 2); the trailing newline is trimmed after the loop.
				_attrText.text += $"{a.Name}: {a.Value:0.##}\n";
			}

			_attrText.text = _attrText.text.TrimEnd('\n');
		}

		public void RefreshCompList()
		{
			foreach (Transform child in _compContent)
			{
				Destroy(child.gameObject);
			}

			foreach (var comp in _gameController.Player.Companions)
			{
				var go = Instantiate(_prefabController.GetPrefab("CompanionPanel"));
				go.transform.SetParent(_compContent, false);
				var compPanelUi = go.GetComponent<CompanionPanelUi>();
				compPanelUi.Set(comp);
				if (_gameController.Player.DungeonCompanions.Contains(comp.Id))
				{
					compPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Dismiss";
				}
				else
				{
					compPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Recruit";
				}
				// One button both recruits and dismisses; only its label differs, and
				// OnCompRecruitClicked picks the action by party membership.
				compPanelUi.Button1.onClick.AddListener(() => OnCompRecruitClicked(compPanelUi));

				compPanelUi.Button2.transform.Find("Text").GetComponent<Text>().text = "Info";
				compPanelUi.Button2.onClick.AddListener(() => OnCompInfoClicked(compPanelUi));
			}
		}

		public void RefreshCompGear()
		{
			// The avatar is set again here because the equip path reaches this method without
			// going through OnCompInfoClicked.
			_infoEntityAvatarUi.Set(_selectedComp);

			foreach (var kv in _infoGearPanels)
			{
				var gear = _selectedComp.GetGear(kv.Key.ToString());
				if (gear != null)
				{
					kv.Value.transform.Find("GearImage").gameObject.SetActive(true);
					kv.Value.transform.Find("GearImage").GetComponent<Image>().sprite = _spriteController.GetSprite(gear.SpritePre);
					kv.Value.GetComponent<TooltipTriggerUi>().Set(gear, _selectedComp);
				}
				else
				{
					// An empty slot clears its tooltip and hides its image, so gear shown for a
					// previously selected companion does not linger.
					kv.Value.GetComponent<TooltipTriggerUi>().Set(null);
					kv.Value.transform.Find("GearImage").gameObject.SetActive(false);
				}
			}

			RefreshInventory();
		}

		public void RefreshInventory()
		{
			foreach (Transform child in _invContent)
			{
				Destroy(child.gameObject);
			}

			foreach (var item in _gameController.Player.Inventory)
			{
				// Usable items and dark orbs are skipped, so only gear is offered for equipping.
				if(item.IsUsable || item.TypeVal == ItemType.DarkOrb )
					continue;

				var go = Instantiate(_prefabController.GetPrefab("ItemPanel"));
				go.transform.SetParent(_invContent, false);
				var itemPanelUi = go.GetComponent<ItemPanelUi>();
				itemPanelUi.SetItem(item, _selectedComp);
				itemPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Equip";
				itemPanelUi.Button1.onClick.AddListener(() => OnItemEquipClicked(itemPanelUi));
			}
		}

		public void OnItemEquipClicked(ItemPanelUi itemPanelUi)
		{
			// The views are refreshed directly instead of through Refresh, which would clear
			// _selectedComp and switch back to the companion tab; RefreshCompGear also rebuilds
			// the inventory list.
			_selectedComp.EquipGear(itemPanelUi.Item, _gameController.Player.Inventory);
			_gameController.SaveGame();
			RefreshCompGear();
			RefreshAttrList();
			RefreshCompList();
		}

		public void OnCompTabClicked()
		{
			_compButton.GetComponent<Image>().color = Color.yellow;
			_infoButton.GetComponent<Image>().color = Color.white;
			_compPanel.SetActive(true);
			_infoPanel.SetActive(false);
			_invPanel.SetActive(false);
		}

		public void OnInfoTabClicked()
		{
			if (_selectedComp == null)
				return;

			_compButton.GetComponent<Image>().color = Color.white;
			_infoButton.GetComponent<Image>().color = Color.yellow;
			_compPanel.SetActive(false);
			_infoPanel.SetActive(true);
			_invPanel.SetActive(false);
		}
    }
}
