using System;
using System.Collections.Generic;
using UnityEngine;
namespace PSD2uGUI
{
    /// <summary>
    /// The sprites the importer made from the PSD's layers, by the file name each layer was
    /// written to (its name and extension, "btn_play.png"). File names are matched ignoring case,
    /// as on the file systems the editor runs on.
    /// </summary>
    public class SpriteContainer
    {
        private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Keeps sprite under path, replacing any sprite kept there before.
        /// </summary>
        public void addSprite(string path, Sprite sprite)
        {
            sprites[path] = sprite;
        }

        /// <summary>
        /// The sprite kept under path, or null.
        /// </summary>
        public Sprite getSprite(string path)
        {
            Sprite sprite = null;

            if (path != null)
                sprites.TryGetValue(path, out sprite);

            return sprite;
        }
    }
}
