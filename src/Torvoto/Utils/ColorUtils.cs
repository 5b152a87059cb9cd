using UnityEngine;

namespace Torvoto.Utils
{
    public static class ColorUtils
    {
        /// <summary>
        /// "RRGGBB" in upper case, each channel clamped to 0..1, times 255 and rounded: Color(1, 0.5, 0)
        /// gives "FF8000".
        /// </summary>
        public static string ColorToHex(Color color)
        {
            return string.Format("{0:X2}{1:X2}{2:X2}", ToByte(color.r), ToByte(color.g), ToByte(color.b));
        }

        private static int ToByte(float channel)
        {
            return (int)System.Math.Round(Mathf.Clamp01(channel) * 255, System.MidpointRounding.AwayFromZero);
        }
    }
}
