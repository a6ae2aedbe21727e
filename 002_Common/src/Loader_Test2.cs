/*
 * Scene behaviour whose Back method loads the Loader_Test scene by name.
 */
using UnityEngine;

public class Loader_Test2 : MonoBehaviour {

    public void Back()
    {
        Application.LoadLevel("Loader_Test");
    }
}
