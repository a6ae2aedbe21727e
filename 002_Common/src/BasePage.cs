/*
 * Base UI page whose show and hide toggle its own GameObject; subclasses may override this.
 */
using UnityEngine;

public class BasePage : MonoBehaviour
{
    public virtual void SetActive(bool value)
    {
        gameObject.SetActive(value);
    }
}
