using Melvania.Base;
using Melvania.Base.Controller;
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using Melvania.RpgSimGame.Map;
using Melvania.RpgSimGame.Ui;
using UnityEngine;
using UnityEngine.UI;

namespace Melvania.RpgSimGame.Ui.Building
{
    /// <summary>
    /// Base for building panels: each one looks up its parent BuildingPanelUi on wake and shows the
    /// building's tutorial note once per building type.
    /// </summary>
    public class BaseBuildingPanelUi : BaseMonoBehaviour
    {
		public BuildingDefinition Building;
		public BuildingPanelUi Parent;
		protected GameController _gameController;
		protected NotificationController _notificationController;

		public override void WakeUp()
		{
		    base.WakeUp();
		    Parent = transform.parent.GetComponent<BuildingPanelUi>();
		}

		public virtual void Initialize(BuildingDefinition building)
		{
			Building = building;
			_gameController = Get<GameController>();
			_notificationController = Get<NotificationController>();
			// The tutorial flag is set only after the note is shown, so each building type shows
			// its note once, and it is saved so that a restart does not show the note again.
			if (!_gameController.Player.BuildingTutCheck[building.TypeVal])
			{
				_notificationController.Show(GameConfig.BuildingTuts[building.TypeVal], "building_" + building.Type.ToLower());
				_gameController.Player.BuildingTutCheck[building.TypeVal] = true;
				_gameController.SaveGame();
			}
		}

		/// <summary>
		/// Rebuilds this panel by re-running Initialize, then refreshes the parent. That second
		/// Initialize finds the tutorial flag already set.
		/// </summary>
		public void Refresh()
		{
			Initialize(Building);
			Parent.Refresh();
		}
    }
}
