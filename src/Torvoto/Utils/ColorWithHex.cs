/*
 * Serializable color that converts itself to a hex string on first read and caches the result; the
 * cache is not saved with the object.
 */
using UnityEngine;
using System;

namespace Torvoto.Utils
{
    [Serializable]
    public class ColorWithHex
    {
        public Color Color;

        /// <summary>
        /// hex缓存
        /// </summary>
        [NonSerialized]
        string _colorHex;

        public string Hex
        {
            get
            {
                // Computed once on first read; a later change to Color leaves the cached hex as it
                // was.
                if (this._colorHex == null)
                {
                    this._colorHex = ColorUtils.ColorToHex(this.Color);
                }
                return this._colorHex;
            }
        }
    }
}
