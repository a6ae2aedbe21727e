using UnityEngine;
namespace PSD2uGUI
{
    /// <summary>
    /// One anchor preset of a RectTransform: its anchorMin, anchorMax and pivot, each in
    /// fractions of the parent's rect from its bottom-left corner. A stretching side has min 0
    /// and max 1; a pinned side has min and max equal.
    /// </summary>
    public class AnchorData
    {
        public Vector2 min;
        public Vector2 max;
        public Vector2 pivot;

        /// <summary>
        /// The preset pinned or stretched as h and v say, with the pivot in the centre.
        /// </summary>
        public AnchorData(AnchorTypeH h, AnchorTypeV v)
        {
            min = Vector2.zero;
            max = Vector2.zero;

            switch (h)
            {
                case AnchorTypeH.LEFT:
                    min.x = 0; max.x = 0;
                    break;
                case AnchorTypeH.CENTER:
                    min.x = 0.5f; max.x = 0.5f;
                    break;
                case AnchorTypeH.RIGHT:
                    min.x = 1; max.x = 1;
                    break;
                case AnchorTypeH.STRETCH_H:
                    min.x = 0; max.x = 1;
                    break;
            }

            switch (v)
            {
                case AnchorTypeV.TOP:
                    min.y = 1; max.y = 1;
                    break;
                case AnchorTypeV.MIDDLE:
                    min.y = 0.5f; max.y = 0.5f;
                    break;
                case AnchorTypeV.BOTTOM:
                    min.y = 0; max.y = 0;
                    break;
                case AnchorTypeV.STRETCH_V:
                    min.y = 0; max.y = 1;
                    break;
            }

            setPivot(0.5f, 0.5f);
        }

        public void setPivot(Vector2 pivot)
        {
            this.pivot = pivot;
        }

        public void setPivot(float x, float y)
        {
            this.pivot = new Vector2(x, y);
        }
    }
}
