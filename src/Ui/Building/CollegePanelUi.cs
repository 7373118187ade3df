/*
 * Lists the hero's known skills and equipped skills in two tabbed scroll lists and lets the player
 * move skills between them. WakeUp caches the panels and buttons and opens the known tab.
 * Initialize runs again on each Refresh: it clears both lists and builds one SkillPanel per skill
 * id, wiring each panel's button to equip or unequip. Both handlers change Hero.Skills, save the
 * game and then call Refresh, so the lists are rebuilt from the saved state rather than patched.
 */
using System.Linq;
using Melvania.Base;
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
    public class CollegePanelUi : BaseBuildingPanelUi
    {
	    private Transform _knownSkillsContent;
	    private Transform _equippedSkillsContent;

	    private GameObject _knownSkillsPanel;
	    private GameObject _equippedSkillsPanel;

	    private Button _knownSkillsButton;
	    private Button _equippedSkillsButton;

	    private DatabaseController _databaseController;
	    private PrefabController _prefabController;

	    public override void WakeUp()
	    {
		    base.WakeUp();
		    // Children are found by name, so a renamed child makes Transform.Find return null and
		    // the following lookup throws.
		    _knownSkillsContent = transform.Find("KnownSkillsPanel").Find("Viewport").Find("Content");
		    _equippedSkillsContent = transform.Find("EquippedSkillsPanel").Find("Viewport").Find("Content");
		    _knownSkillsPanel = transform.Find("KnownSkillsPanel").gameObject;
		    _equippedSkillsPanel = transform.Find("EquippedSkillsPanel").gameObject;
		    _knownSkillsButton = transform.Find("KnownSkillsButton").GetComponent<Button>();
		    _equippedSkillsButton = transform.Find("EquippedSkillsButton").GetComponent<Button>();

		    _knownSkillsButton.GetComponent<Image>().color = Color.yellow;
		    _equippedSkillsButton.GetComponent<Image>().color = Color.white;

		    _knownSkillsButton.onClick.AddOnlyListener(OnKnownSkillsTabClicked);
		    _equippedSkillsButton.onClick.AddOnlyListener(OnEquippedSkillsTabClicked);

		    // Initialize never touches the tabs, so a refresh keeps whichever tab is currently
		    // showing.
		    _knownSkillsPanel.SetActive(true);
		    _equippedSkillsPanel.SetActive(false);
	    }

	    public override void Initialize(BuildingDefinition building)
		{
			base.Initialize(building);
			_prefabController = Get<PrefabController>();
			_databaseController = Get<DatabaseController>();


			// Unity destroys these at the end of the frame, not at once, so old and new panels
			// exist side by side until then.
			foreach (Transform child in _knownSkillsContent)
			{
				Destroy(child.gameObject);
			}


			foreach (Transform child in _equippedSkillsContent)
			{
				Destroy(child.gameObject);
			}


			foreach (var knownSkillId in _gameController.Player.Hero.KnownSkills)
			{
				// First throws if a saved id is not in the skill database, so every id in
				// KnownSkills and Skills must exist there.
				var skill = _databaseController.SkillDatabase.Skills.First(x => x.Id == knownSkillId).Clone();
				var go = Instantiate(_prefabController.GetPrefab("SkillPanel"));
				go.transform.SetParent(_knownSkillsContent, false);
				var skillPanelUi = go.GetComponent<SkillPanelUi>();
				skillPanelUi.SetSkill(skill, _gameController.Player.Hero);
				// An already equipped skill gets Unequip instead of Equip, so the list never
				// offers to add the same id to Skills twice.
				if (_gameController.Player.Hero.Skills.Contains(knownSkillId))
				{
					skillPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Unequip";
					skillPanelUi.Button1.onClick.AddListener(() => OnSkillUnequipClicked(skillPanelUi));
				}
				else
				{
					skillPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Equip";
					skillPanelUi.Button1.onClick.AddListener(() => OnSkillEquipClicked(skillPanelUi));
				}

			}


			foreach (var equippedSkillId in _gameController.Player.Hero.Skills)
			{
				var skill = _databaseController.SkillDatabase.Skills.First(x => x.Id == equippedSkillId).Clone();
				var go = Instantiate(_prefabController.GetPrefab("SkillPanel"));
				go.transform.SetParent(_equippedSkillsContent, false);
				var skillPanelUi = go.GetComponent<SkillPanelUi>();
				skillPanelUi.SetSkill(skill, _gameController.Player.Hero);
				skillPanelUi.Button1.transform.Find("Text").GetComponent<Text>().text = "Unequip";
				skillPanelUi.Button1.onClick.AddListener(() => OnSkillUnequipClicked(skillPanelUi));
			}
		}

		public void OnSkillEquipClicked(SkillPanelUi skillPanelUi)
		{
			var player = _gameController.Player;
			// At the cap the click does nothing: with a cap of 4 and four skills equipped, 4 < 4
			// is false and Skills is left unchanged.
			if (player.Hero.Skills.Count < GameConfig.MaxEquippedSkillCount)
			{
				player.Hero.Skills.Add(skillPanelUi.Skill.Id);
				_gameController.SaveGame();
				// Refresh re-runs Initialize, so both lists and their button labels follow the new
				// Skills list; the tutorial note stays hidden because its flag is already saved.
				Refresh();
			}
		}

		public void OnSkillUnequipClicked(SkillPanelUi skillPanelUi)
		{
			var player = _gameController.Player;
			player.Hero.Skills.Remove(skillPanelUi.Skill.Id);
			_gameController.SaveGame();
			Refresh();
		}

		public void OnKnownSkillsTabClicked()
		{
			_knownSkillsButton.GetComponent<Image>().color = Color.yellow;
			_equippedSkillsButton.GetComponent<Image>().color = Color.white;

			_knownSkillsPanel.SetActive(true);
			_equippedSkillsPanel.SetActive(false);
		}

		public void OnEquippedSkillsTabClicked()
		{
			_knownSkillsButton.GetComponent<Image>().color = Color.white;
			_equippedSkillsButton.GetComponent<Image>().color = Color.yellow;

			_knownSkillsPanel.SetActive(false);
			_equippedSkillsPanel.SetActive(true);
		}
    }
}
