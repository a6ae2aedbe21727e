/*
 * Test handler that shows each bound view's index as a one-based number.
 */
using UnityEngine;

public class InfiniteLayoutGroupTestPanel : MonoBehaviour
{
    public void SetItemData(int index, GameObject go)
    {
        go.GetComponent<InfiniteLayoutGroupTestItem>().SetData(index + 1);
    }
}
