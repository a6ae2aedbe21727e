/*
 * Test view that shows the index it is given as text.
 */
using UnityEngine;
using UnityEngine.UI;


public class InfiniteLayoutGroupTestItem : MonoBehaviour
{
    public Text text;

    public void SetData(int index)
    {
        text.text = index.ToString();
    }
}
