/*
 * Plays the background animation as a coroutine. Show activates the object, sets the animator
 * speed by mode and waits until Hide clears the flag and deactivates the object.
 */
using System.Collections;
using UnityEngine;
using Engine.Utility;

public class DoorChooseDoorBgAni : BasePage
{
    private bool _wait;

    public IEnumerator Show(bool autoMode)
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().speed = autoMode ? DoorChooseDoor.AUTO_SPEED : DoorChooseDoor.NORMAL_SPEED;

        _wait = true;

        while (_wait)
        {
            yield return null;
        }
    }

    public void Hide()
    {
        _wait = false;
        gameObject.SetActive(false);
    }
}
