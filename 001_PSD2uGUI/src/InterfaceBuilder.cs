using UnityEngine;
using UnityEditor;
namespace PSD2uGUI
{
    /// <summary>
    /// Base of the importer's back ends. A back end turns the PSD's layers into Unity objects:
    /// it creates each object under the editor's current selection, so the selection is the
    /// parent that the next object lands in. The helpers here convert PSD positions, which are
    /// measured in pixels from the top-left corner of the design, into Unity's bottom-left based
    /// coordinates.
    /// </summary>
    public abstract class InterfaceBuilder
    {
        // The tokens written in a layer set's name that choose the control it becomes. DataParser
        // returns the token in lower case, so they are compared in lower case.
        protected const string BUTTON = "button";
        protected const string TEXT = "text";
        protected const string TOGGLE = "toggle";
        protected const string PANEL = "panel";
        protected const string SCROLL = "scroll";
        protected const string SLIDER = "slider";
        protected const string INPUT = "input";
        protected const string LIST = "list";
        protected const string DRAG = "drag";
        protected const string DROP = "drop";

        // The camera the interface is laid out for: its pixel size is the screen size.
        protected Camera camera = null;

        // Scales the depth of a layer into the z of its object.
        protected int multiplier = 1;

        // Design pixels per Unity unit.
        protected float pixelsPerUnit = 100f;

        // How many layers the PSD holds.
        protected int nLayers = 0;

        // Whether the back end should give its objects colliders.
        protected bool physicsEnabled = false;

        // The sprites made from the PSD's layers, looked up by file name.
        protected SpriteContainer spriteContainer = null;

        /// <summary>
        /// The object the built interface hangs from. A back end replaces it with its own top
        /// object (UGUIBuilder puts its Canvas here), and the caller passes it to build2DPreview.
        /// </summary>
        public GameObject root { get; protected set; }

        /// <summary>
        /// parent is selected, so the first objects built go under it; null puts them at the
        /// scene root. Selecting it also drops whatever a previous build left selected.
        /// </summary>
        public InterfaceBuilder(float pu, int mul, int nLayers, bool physicsEnabled, GameObject parent, SpriteContainer sc)
        {
            if (pu > 0)
                this.pixelsPerUnit = pu;

            this.multiplier = mul;
            this.nLayers = nLayers;
            this.physicsEnabled = physicsEnabled;
            this.spriteContainer = sc;
            this.camera = Camera.main;

            root = parent;
            markAsSelected(parent);
        }

        /// <summary>
        /// Builds the objects of layers, and of their child layers, under prev. Returns true when
        /// the layers were built.
        /// </summary>
        public abstract bool build2DPreview(Layer[] layers, GameObject prev);

        /// <summary>
        /// The position given to a layer's object when it is created.
        /// </summary>
        protected abstract Vector3 placeGameObject(Layer layer);

        /// <summary>
        /// Makes go the current selection, so the next object created becomes its child. null
        /// clears the selection, and the next object goes to the scene root.
        /// </summary>
        protected void markAsSelected(GameObject go)
        {
            Selection.activeGameObject = go;
        }

        /// <summary>
        /// Creates an object named name as a child of the current selection, or at the scene root
        /// when nothing is selected. With a layer, the object is placed where placeGameObject puts
        /// it; without one it stays at its parent's origin. The selection is not changed.
        /// </summary>
        protected GameObject newChildFromSelected(string name, Layer layer)
        {
            GameObject go = new GameObject(name);

            Transform parent = Selection.activeTransform;
            if (parent != null)
                go.transform.SetParent(parent, false);

            if (layer != null)
                go.transform.position = placeGameObject(layer);

            return go;
        }

        /// <summary>
        /// Returns the sprite made from the layer file at path (a layer name with its extension),
        /// or null, with a warning, when the importer made no such sprite.
        /// </summary>
        protected Sprite loadSprite(string path)
        {
            Sprite sprite = null;

            if (spriteContainer != null)
                sprite = spriteContainer.getSprite(path);

            if (sprite == null)
                Debug.LogWarning("Sprite not found: " + path);

            return sprite;
        }

        /// <summary>
        /// Converts a layer's top-left position into the centre of the layer, measured from the
        /// bottom-left corner of the design as fractions of the design size (Importer.resX and
        /// resY). A 200 x 100 layer at (100, 50) in an 800 x 600 design has its centre at (200,
        /// 100) from the top-left, which gives x 0.25 and y 1 - 100 / 600 = 0.833. z is passed
        /// through.
        /// </summary>
        protected Vector3 LEFTtopToLEFTbutt(float posX, float posY, float sizeX, float sizeY, float z)
        {
            Vector3 result = Vector3.zero;

            result.x = (posX + sizeX / 2f) / Importer.resX;
            result.y = (Importer.resY - (posY + sizeY / 2f)) / Importer.resY;
            result.z = z;

            return result;
        }

        /// <summary>
        /// Converts a layer's top-left position into the position of its centre in Unity units,
        /// with the origin at the centre of the design and y growing upwards. pixelsPerUnit design
        /// pixels make one unit: with 100, the layer centred at (200, 100) in an 800 x 600 design
        /// lands at (-2, 2). z is passed through.
        /// </summary>
        protected Vector3 toUnityViewportCoords(float posX, float posY, float sizeX, float sizeY, float z)
        {
            Vector3 viewport = LEFTtopToLEFTbutt(posX, posY, sizeX, sizeY, z);

            Vector3 result = Vector3.zero;

            result.x = (viewport.x - 0.5f) * Importer.resX / pixelsPerUnit;
            result.y = (viewport.y - 0.5f) * Importer.resY / pixelsPerUnit;
            result.z = z;

            return result;
        }
    }
}
