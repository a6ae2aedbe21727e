/*
 * Base for top-bar widgets. Each subclass reports its TopBarObj key, and TopBar calls Initial,
 * ResetObj and Delect on it around a stage.
 */
using UnityEngine;

public abstract class BaseTopBarObj : MonoBehaviour
{
    public virtual TopBarObj Type { get { throw new System.NotImplementedException("繼承BaseTopBarObj必須覆寫Type"); } }

    public virtual void Initial() { }
    public virtual void Delect() { }
    public virtual void ResetObj() { }
}
