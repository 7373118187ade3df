/*
 * Fills a building's training panel with one row per hero stat on offer and spends the player's
 * training points when a row's button is pressed. Initialize clears old rows, parses the
 * building's JSON data, adds a row for each listed stat, then tops up with random unlisted hero
 * stats. AddTrainingForAttr builds each row and wires its button to OnStatTrainClicked, which
 * changes the hero, saves the game and refreshes.
 */
using System.Collections.Generic;
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui.Building
{
    /// <summary>
    /// Shape parsed by JsonUtility from the building's Data string; StatCount is the total number
    /// of rows wanted and Stats the stats named up front.
    /// </summary>
    [System.Serializable]
    public class TrainingData
    {
        public int StatCount;
        public List<string> Stats;
    }

    public class TrainingPanelUi : BaseBuildingPanelUi
    {
        [HideInInspector] public TrainingData TrainingData;

        private Transform _trainingContent;
        private Text _trainPointsText;
        private PrefabController _prefabController;

        public override void WakeUp()
        {
            base.WakeUp();

            _trainingContent = transform.Find("TrainPanel").Find("Viewport").Find("Content");
            _trainPointsText = transform.Find("TrainPointsText").GetComponent<Text>();
        }

        public override void Initialize(BuildingDefinition building)
        {
            base.Initialize(building);

            _prefabController = BaseMonoBehaviour.Get<PrefabController>();
            // Seeding with the building's seed makes the random extra stats come out the same each
            // time this building's panel opens, as long as the hero's stat keys are unchanged.
            Random.InitState(Building.Seed);

            // Clearing old rows stops stats from a previous opening piling up beside the new ones.
            foreach (Transform child in _trainingContent)
            {
                Destroy(child.gameObject);
            }

            _trainPointsText.text = "Training Points: " + _gameController.Player.TrainPoints;

            TrainingData = JsonUtility.FromJson<TrainingData>(building.Data);

            int statCount = TrainingData.StatCount;

            // Each listed stat uses up one slot; if Stats holds more entries than StatCount,
            // statCount goes negative and no random stats are added. Example: StatCount 3 with one
            // listed stat leaves 2 slots for random picks.
            foreach (var statName in TrainingData.Stats)
            {
                statCount--;
                AddTrainingForAttr(statName);
            }

            while (statCount > 0)
            {
                statCount--;

                List<string> statList = new List<string>(_gameController.Player.Hero.Stats.Keys);
                // Only stats not yet on the panel are candidates; once every hero stat is shown
                // the loop stops even if slots remain.
                statList.RemoveAll(x => TrainingData.Stats.Contains(x));
                if (statList.Count == 0) break;

                var attr = statList[Random.Range(0, statList.Count)];
                // Adding the pick to the list excludes it on the next pass.
                TrainingData.Stats.Add(attr);
                AddTrainingForAttr(attr);
            }
        }

        public void AddTrainingForAttr(string statName)
        {
            // The cost shown is the hero's current value of that stat.
            int cost = _gameController.Player.Hero.Stats[statName];
            var go = Instantiate(_prefabController.GetPrefab("TrainAttrPanel"));
            go.transform.SetParent(_trainingContent, false);

            var panel = go.GetComponent<TrainStatPanelUi>();
            panel.SetStat(statName, cost);
            panel.Button1.transform.Find("Text").GetComponent<Text>().text = "Train (+1)";

            // The lambda captures this call's statName, so each button trains its own stat.
            panel.Button1.onClick.AddListener(() => OnStatTrainClicked(statName));
        }

        public void OnStatTrainClicked(string statName)
        {
            // With no points left a press does nothing; otherwise the stat rises by one, stats are
            // reapplied and the game is saved before the refresh.
            if (_gameController.Player.TrainPoints > 0)
            {
                _gameController.Player.TrainPoints--;
                _gameController.Player.Hero.Stats[statName]++;
                _gameController.Player.Hero.ApplyStats();

                _gameController.SaveGame();

                Refresh();
            }
        }
    }
}
