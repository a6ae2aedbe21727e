using UnityEngine;

namespace UnityEngine.UI
{
    /// <summary>
    /// The game's Toggle, as ButtonEx is its Button; CreateTop's sound and music handlers take it.
    /// </summary>
    public class ToggleEx : Toggle
    {
    }
}
