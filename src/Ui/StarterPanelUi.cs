/*
 * Lets the player pick a starter class and enter a hero name before starting. Show rebuilds one
 * clickable holder per class from the hero database. Clicking a holder marks that class as
 * selected and highlights it, and the start button passes the class and name to
 * GameController.SetStartingPlayer. WakeUp must run first, since Show uses the panel and input
 * field it finds.
 */
using System.Collections.Generic;
using Melvania.Base.Controller;
using Melvania.Base.Helper;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Database;
using Melvania.RpgSimGame.Entity;
using Melvania.RpgSimGame.Game;
using UnityEngine;
using UnityEngine.UI;
using Hero = Melvania.RpgSimGame.Entity.Hero;

namespace Melvania.RpgSimGame.Ui
{
    public class StarterPanelUi : BasePanelUi
    {
        private DatabaseController _databaseController;
        private PrefabController _prefabController;
        private GameController _gameController;
        private GameObject _startingClassPanel;
        /// <summary>
        /// Holders keyed by class EntityName, used to recolour them when the selection changes.
        /// </summary>
        private Dictionary<string, GameObject> _startingClassHolders;
        private string _selectedStartingClass;
        private InputField _heroNameInputField;

        public override void WakeUp()
        {
            base.WakeUp();
            _startingClassPanel = transform.Find("StartingClassScrollView").Find("Viewport").Find("StartingClassPanel")
                .gameObject;
            _heroNameInputField = transform.Find("HeroNameInputField").GetComponent<InputField>();
        }

        public override void Show()
        {
            base.Show();
            _databaseController = BaseMonoBehaviour.Get<DatabaseController>();
            _prefabController = BaseMonoBehaviour.Get<PrefabController>();
            _gameController = BaseMonoBehaviour.Get<GameController>();

            // Old holders are destroyed and the selection is cleared, so reopening the panel
            // starts with nothing picked.
            foreach (Transform child in _startingClassPanel.transform) Destroy(child.gameObject);
            _startingClassHolders = new Dictionary<string, GameObject>();
            _selectedStartingClass = null;
            var starterClasses = _databaseController.HeroDatabase.StarterClasses;

            var startingClassHolderPrefab = _prefabController.GetPrefab("StartingClassHolder");
            foreach (var starterClass in starterClasses)
            {
                var holder = Instantiate(startingClassHolderPrefab);
                // Dictionary.Add throws if two starter classes share an EntityName.
                _startingClassHolders.Add(starterClass.EntityName, holder);
                holder.transform.SetParent(_startingClassPanel.transform, false);

                holder.transform.Find("Name").GetComponent<Text>().text = starterClass.EntityName;
                // The click lambda captures this per-class copy and passes its name on.
                var localStarterClass = starterClass;
                holder.transform.Find("EntityAvatarUi").GetComponent<EntityAvatarUi>().Set(starterClass);
                holder.GetComponent<Button>().onClick.AddListener(() =>
                {
                    OnStartingClassSelect(localStarterClass.EntityName);
                });
            }

            transform.Find("StartButton").GetComponent<Button>().onClick.AddOnlyListener(OnStartButtonClicked);
        }

        public void OnStartingClassSelect(string entityName)
        {
            _selectedStartingClass = entityName;

            // Every holder is first reset to the same unselected tint, so only the clicked one
            // ends up yellow.
            foreach (var holder in _startingClassHolders)
            {
                holder.Value.GetComponent<Image>().color = HexToColor.Convert("D9D9D9FF");
            }

            _startingClassHolders[entityName].GetComponent<Image>().color = Color.yellow;
        }

        public void OnStartButtonClicked()
        {
            // Start does nothing until a class is chosen and the name field holds text.
            if (_selectedStartingClass == null || string.IsNullOrEmpty(_heroNameInputField.text))
                return;

            _gameController.SetStartingPlayer(_selectedStartingClass, _heroNameInputField.text);
        }
    }
}
