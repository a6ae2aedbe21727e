using UnityEngine;

/// <summary>
/// The grid that holds a member pop-up's rows, one page at a time (CheckBaseMsg.ItemsPerPage).
/// </summary>
public class UIGridContainer : MonoBehaviour
{
}
