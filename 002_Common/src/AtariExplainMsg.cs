/*
 * Help window that destroys its own object when closed.
 */
using UnityEngine;

public class AtariExplainMsg : MonoBehaviour
{
    public void OnClose()
    {
        Destroy(gameObject);
    }
}
