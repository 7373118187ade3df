/*
 * Keeps one Player in ES2 under the fixed key "Player0"; Load returns null when nothing is stored,
 * and Delete does nothing in that case.
 */
using Melvania.Base.Structure;
using Melvania.RpgSimGame.Entity;

namespace Melvania.RpgSimGame.Game
{
    public class SaveController : SingletonMonoBehaviour
    {
        public void Save(Player player)
        {
            ES2.Save(player, "Player0");
        }

        public Player Load()
        {
            return ES2.Exists("Player0") ? ES2.Load<Player>("Player0") : null;
        }

        public void Delete()
        {
            if (ES2.Exists("Player0"))
            {
                ES2.Delete("Player0");
            }
        }
    }
}
