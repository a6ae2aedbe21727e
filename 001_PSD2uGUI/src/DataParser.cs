using System.Globalization;
using UnityEngine;
namespace PSD2uGUI
{
    /// <summary>
    /// Reads the tags written in a layer's name. A name is the object's name followed by parts
    /// separated by ':', as in "Play:button:w=200:align=l". A part without '=' is the token, the
    /// control the layer set becomes (button, text, panel ...). The other parts are key=value:
    /// <list type="bullet">
    /// <item>x, y: position in design pixels from the top-left corner of the design</item>
    /// <item>w, h: width and height in design pixels, or in percent of the layer's own size
    /// ("w=50%")</item>
    /// <item>from: the role of a part built inside a composite control (button, toggle, list
    /// ...)</item>
    /// <item>align: text alignment, l, c or r</item>
    /// <item>fontsize: text size in design pixels</item>
    /// <item>size: a size handed to a part by its control</item>
    /// <item>tag: the Unity tag of the object</item>
    /// </list>
    /// Keys, the token and from are read in lower case; the name, tag and align keep their case.
    /// Spaces around parts are ignored. An unknown key, a bad number or a second token is
    /// skipped with a warning.
    /// parse only sets what the name holds, so values not written keep what they had: clear
    /// between layers.
    /// </summary>
    public class DataParser
    {
        private const string DEFAULT_TAG = "Untagged";
        private const string DEFAULT_ALIGNMENT = "c";
        private const int DEFAULT_FONT_SIZE = 14;

        private string pName;
        private string pToken;
        private string pFrom;
        private string pTag;
        private string pAlignment;
        private float pWidth;
        private float pHeight;
        private float pPosX;
        private float pPosY;
        private float pSize;
        private int pFontSize;

        public DataParser()
        {
            clear();
        }

        /// <summary>
        /// Back to the defaults: no name, token or role, untagged, centred, font size 14, and 0
        /// for sizes and positions (which the builders read as "use the layer's own").
        /// </summary>
        public void clear()
        {
            pName = "";
            pToken = "";
            pFrom = "";
            pTag = DEFAULT_TAG;
            pAlignment = DEFAULT_ALIGNMENT;
            pWidth = 0;
            pHeight = 0;
            pPosX = 0;
            pPosY = 0;
            pSize = 0;
            pFontSize = DEFAULT_FONT_SIZE;
        }

        /// <summary>
        /// Reads layerName. width and height are the layer's own size, which percent widths and
        /// heights are taken from.
        /// </summary>
        public void parse(int width, int height, string layerName)
        {
            if (layerName == null)
                layerName = "";

            string[] parts = layerName.Split(':');

            pName = parts[0].Trim();

            bool tokenFound = false;

            for (int i = 1; i < parts.Length; i++)
            {
                string part = parts[i].Trim();

                if (part.Length == 0)
                    continue;

                int eq = part.IndexOf('=');

                if (eq < 0)
                {
                    if (tokenFound)
                    {
                        Debug.LogWarning("Layer \"" + layerName + "\" names a second control, \"" + part + "\": ignored");
                        continue;
                    }

                    pToken = part.ToLowerInvariant();
                    tokenFound = true;
                    continue;
                }

                string key = part.Substring(0, eq).Trim().ToLowerInvariant();
                string value = part.Substring(eq + 1).Trim();

                switch (key)
                {
                    case "x":
                        readNumber(layerName, key, value, ref pPosX);
                        break;
                    case "y":
                        readNumber(layerName, key, value, ref pPosY);
                        break;
                    case "w":
                        readLength(layerName, key, value, width, ref pWidth);
                        break;
                    case "h":
                        readLength(layerName, key, value, height, ref pHeight);
                        break;
                    case "size":
                        readNumber(layerName, key, value, ref pSize);
                        break;
                    case "fontsize":
                        float fs = pFontSize;
                        if (readNumber(layerName, key, value, ref fs))
                            pFontSize = (int)fs;
                        break;
                    case "from":
                        pFrom = value.ToLowerInvariant();
                        break;
                    case "align":
                        pAlignment = value;
                        break;
                    case "tag":
                        pTag = value;
                        break;
                    default:
                        Debug.LogWarning("Layer \"" + layerName + "\" has an unknown tag \"" + key + "\": ignored");
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a number written with a '.' for decimals; on failure, warns and leaves result.
        /// </summary>
        private bool readNumber(string layerName, string key, string value, ref float result)
        {
            float number;

            if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                result = number;
                return true;
            }

            Debug.LogWarning("Layer \"" + layerName + "\": \"" + key + "=" + value + "\" is not a number, ignored");
            return false;
        }

        /// <summary>
        /// A length in pixels, or with a '%' in percent of whole.
        /// </summary>
        private void readLength(string layerName, string key, string value, int whole, ref float result)
        {
            if (value.EndsWith("%"))
            {
                float percent = 0;
                if (readNumber(layerName, key, value.Substring(0, value.Length - 1).Trim(), ref percent))
                    result = percent * whole / 100f;
            }
            else
                readNumber(layerName, key, value, ref result);
        }

        /// <summary>
        /// Replaces the name read from the layer; the builders use it to take a sprite from
        /// another layer.
        /// </summary>
        public void setName(string name)
        {
            pName = name;
        }

        public string name()
        {
            return pName;
        }

        public string token()
        {
            return pToken;
        }

        public string from()
        {
            return pFrom;
        }

        public string tag()
        {
            return pTag;
        }

        public string alignment()
        {
            return pAlignment;
        }

        public float width()
        {
            return pWidth;
        }

        public float height()
        {
            return pHeight;
        }

        public float posX()
        {
            return pPosX;
        }

        public float posY()
        {
            return pPosY;
        }

        public float size()
        {
            return pSize;
        }

        public int fontSize()
        {
            return pFontSize;
        }
    }
}
