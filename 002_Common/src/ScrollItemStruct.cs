using UnityEngine;

/// <summary>
/// One page panel of a paged scroll view and the page index it shows.
/// </summary>
public struct ScrollItemStruct
{
    public GameObject Panel;

    public int Index;
}
