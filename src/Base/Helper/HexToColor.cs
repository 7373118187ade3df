using System.Globalization;
using UnityEngine;

namespace Melvania.Base.Helper
{
    public static class HexToColor
    {
        /// <summary>
        /// Parses "RRGGBBAA" or "RRGGBB" (alpha 1), with or without a leading '#'.
        /// </summary>
        public static Color Convert(this string hex)
        {
            hex = hex.TrimStart('#');
            float Channel(int i) => int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber) / 255f;
            return new Color(Channel(0), Channel(1), Channel(2), hex.Length >= 8 ? Channel(3) : 1f);
        }
    }
}
