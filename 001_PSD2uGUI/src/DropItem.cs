using UnityEngine;
using UnityEngine.UI;
namespace PSD2uGUI
{
    /// <summary>
    /// Put on the target image of a drop item, built from a "drop" layer set: sourceImage is the
    /// item's background and targetImage the image the dropped item goes into.
    /// </summary>
    public class DropItem : MonoBehaviour
    {
        public Image sourceImage;
        public Image targetImage;
    }
}
