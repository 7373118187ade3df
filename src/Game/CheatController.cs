/*
 * A singleton component that caches the game and map controllers in Init; its Update body is
 * empty, so it does nothing each frame.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Map;

namespace Melvania.RpgSimGame.Game
{
    public class CheatController : SingletonMonoBehaviour
    {
        private GameController _gameController;
        private MapController _mapController;

        public override void Init()
        {
            _gameController = Get<GameController>();
            _mapController = Get<MapController>();
        }

        void Update()
        {
        }
    }
}
