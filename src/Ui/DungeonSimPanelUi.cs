/*
 * Panel for the simulated dungeon: Init caches the dungeon controller, and Animate plays a named
 * animation and then releases the controller's animation flag.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Game;
using System.Collections;
using System.Collections.Generic;

namespace Melvania.RpgSimGame.Ui
{
    public class DungeonSimPanelUi : DungeonPanelUi
    {
        public override void Init()
        {
            _dungeonController = Get<DungeonController>();
        }

        public override IEnumerator Animate(string animationName, List<object> objects)
        {
            switch (animationName)
            {
                case "Win":
                    yield return null;
                    break;
                case "Lose":
                    break;
            }
            // Every animation name reaches this line, so the Animating flag is cleared even for
            // names that match no case; "Win" gets here one frame later.
            _dungeonController.Animating = false;
        }
    }
}
