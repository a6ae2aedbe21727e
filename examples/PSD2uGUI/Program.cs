using System;
using System.Globalization;
using System.Text;
using PSD2uGUI;
using UnityEngine;
using UnityEngine.UI;

namespace PSD2uGUIExample
{
    /// <summary>
    /// Hands UGUIBuilder the layers of a small menu screen, as the importer would after reading
    /// the PSD, and prints the uGUI hierarchy it built.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // The design is 1600 x 900 and the screen 1280 x 720, so sizes and positions are
            // scaled by 0.8.
            Importer.resX = 1600;
            Importer.resY = 900;
            Importer.fileFormat = "PNG";
            Screen.width = 1280;
            Screen.height = 720;

            // The importer writes each image layer to a file and makes a sprite of it.
            SpriteContainer sprites = new SpriteContainer();
            addSprite(sprites, "menu_bg", 1600, 900);
            addSprite(sprites, "btn_play", 300, 100);

            // The PSD's top-level layers, the top one first. A text layer's name is its text;
            // the tags after ':' choose the control and its settings.
            Layer[] layers = new Layer[]
            {
                new LayerSet("Play:button",
                    new Layer("btn_play", 650, 500, 300, 100),
                    new LayerSet("Label:text:fontsize=40",
                        new Layer("Play", 730, 525, 140, 50))),
                new LayerSet("Title:text:fontsize=56:align=c",
                    new Layer("Home Run Derby", 500, 150, 600, 70)),
                new LayerSet("Background:panel",
                    new Layer("menu_bg", 0, 0, 1600, 900)),
            };

            UGUIBuilder builder = new UGUIBuilder(100, 1, 5, false, sprites);
            builder.build2DPreview(layers, builder.root);

            print(builder.root.transform, 0);
        }

        static void addSprite(SpriteContainer sprites, string name, int width, int height)
        {
            Texture2D texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
            Sprite sprite = Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            sprites.addSprite(name + "." + Importer.fileFormat.ToLower(), sprite);
        }

        /// <summary>
        /// One object a line, its children indented below it: its components, then its
        /// RectTransform's anchors, pivot, size and position.
        /// </summary>
        static void print(Transform t, int level)
        {
            string indent = new string(' ', level * 2);
            StringBuilder line = new StringBuilder(indent + t.gameObject.name);

            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                if (c is Transform)
                    continue;
                line.Append(" [" + describe(c) + "]");
            }
            Console.WriteLine(line);

            RectTransform rt = t as RectTransform;
            if (rt != null)
                Console.WriteLine(indent + "  anchors " + vec(rt.anchorMin) + "-" + vec(rt.anchorMax)
                    + " pivot " + vec(rt.pivot) + " size " + vec(rt.sizeDelta)
                    + " pos " + vec(rt.anchoredPosition));

            for (int i = 0; i < t.childCount; i++)
                print(t.GetChild(i), level + 1);
        }

        static string describe(Component c)
        {
            string name = c.GetType().Name;

            Image image = c as Image;
            if (image != null)
                return name + " sprite=" + (image.sprite == null ? "none" : image.sprite.name) + " " + image.type;

            Text text = c as Text;
            if (text != null)
                return name + " \"" + text.text + "\" size=" + text.fontSize + " " + text.alignment;

            Canvas canvas = c as Canvas;
            if (canvas != null)
                return name + " " + canvas.renderMode;

            return name;
        }

        static string vec(Vector2 v)
        {
            return "(" + v.x.ToString(CultureInfo.InvariantCulture) + ", " + v.y.ToString(CultureInfo.InvariantCulture) + ")";
        }
    }
}
