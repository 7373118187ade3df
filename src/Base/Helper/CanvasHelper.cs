using UnityEngine;

namespace Melvania.Base.Helper
{
    public static class CanvasHelper
    {
        /// <summary>
        /// Where a world point falls on the canvas, as an anchored position from the canvas centre.
        /// </summary>
        public static Vector2 GetScreenPosition(Vector3 world, Canvas canvas, Camera camera)
        {
            Vector3 screen = camera.WorldToScreenPoint(world);
            return new Vector2(screen.x - Screen.width / 2f, screen.y - Screen.height / 2f);
        }
    }
}
