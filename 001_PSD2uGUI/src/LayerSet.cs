namespace PSD2uGUI
{
    /// <summary>
    /// A group of layers. The layers are in the PSD's order, the top one first. The group's
    /// position and size are the bounds of its child layers, as Photoshop shows a group's bounds.
    /// </summary>
    public class LayerSet : Layer
    {
        public Layer[] layers;

        /// <summary>
        /// Takes the child layers, so each of them (and the layers below them) is one level
        /// deeper. Layers with no size (empty layers) don't count for the bounds; with none
        /// left, the group is empty at (0, 0).
        /// </summary>
        public LayerSet(string layerName, params Layer[] layers) : base(layerName, 0, 0, 0, 0)
        {
            if (layers == null)
                layers = new Layer[0];

            this.layers = layers;

            bool first = true;
            float right = 0, bottom = 0;

            foreach (Layer layer in layers)
            {
                if (layer == null)
                    continue;

                layer.deepen();

                if (layer.sizeX <= 0 && layer.sizeY <= 0)
                    continue;

                if (first)
                {
                    posX = layer.posX;
                    posY = layer.posY;
                    right = layer.posX + layer.sizeX;
                    bottom = layer.posY + layer.sizeY;
                    first = false;
                }
                else
                {
                    if (layer.posX < posX)
                        posX = layer.posX;
                    if (layer.posY < posY)
                        posY = layer.posY;
                    if (layer.posX + layer.sizeX > right)
                        right = layer.posX + layer.sizeX;
                    if (layer.posY + layer.sizeY > bottom)
                        bottom = layer.posY + layer.sizeY;
                }
            }

            sizeX = right - posX;
            sizeY = bottom - posY;
        }

        public override bool isLayerSet
        {
            get { return true; }
        }

        internal override void deepen()
        {
            base.deepen();

            foreach (Layer layer in layers)
                if (layer != null)
                    layer.deepen();
        }
    }
}
