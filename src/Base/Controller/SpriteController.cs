using System.Collections.Generic;
using Melvania.Base.Structure;
using UnityEngine;

namespace Melvania.Base.Controller
{
    public class SpriteController : SingletonMonoBehaviour
    {
        private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

        /// <summary>
        /// There is no art: each name gets one blank placeholder sprite carrying that name.
        /// </summary>
        public Sprite GetSprite(string spriteName)
        {
            if (!_sprites.TryGetValue(spriteName, out var sprite))
            {
                sprite = new Sprite { name = spriteName };
                _sprites.Add(spriteName, sprite);
            }

            return sprite;
        }
    }
}
