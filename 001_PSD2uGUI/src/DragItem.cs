using UnityEngine;
namespace PSD2uGUI
{
    /// <summary>
    /// Marks the image of a drag item, built from a "drag" layer set, as the part that is
    /// dragged. The builder only adds it; the dragging is left to the game that uses the layout.
    /// </summary>
    public class DragItem : MonoBehaviour
    {
    }
}
