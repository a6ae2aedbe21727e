namespace PSD2uGUI
{
    /// <summary>
    /// One layer of the PSD, as the importer hands it to a builder. Positions and sizes are in
    /// design pixels, measured from the top-left corner of the design. The name holds the
    /// layer's own name followed by its tags (see DataParser); the builders append tags to it.
    /// </summary>
    public class Layer
    {
        public string layerName;

        public float posX;
        public float posY;
        public float sizeX;
        public float sizeY;

        // How many layer sets hold this layer: 0 for a layer at the top of the PSD. LayerSet
        // counts it when it takes its child layers.
        public int depth = 0;

        public Layer(string layerName, float posX, float posY, float sizeX, float sizeY)
        {
            this.layerName = layerName;
            this.posX = posX;
            this.posY = posY;
            this.sizeX = sizeX;
            this.sizeY = sizeY;
        }

        /// <summary>
        /// True for a group of layers, which is a LayerSet.
        /// </summary>
        public virtual bool isLayerSet
        {
            get { return false; }
        }

        /// <summary>
        /// Adds one to the depth of this layer and of every layer below it.
        /// </summary>
        internal virtual void deepen()
        {
            depth++;
        }
    }
}
