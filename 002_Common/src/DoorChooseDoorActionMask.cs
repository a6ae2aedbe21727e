/*
 * Empty component: Start and Update have no body.
 */
using UnityEngine;

public class DoorChooseDoorActionMask : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
