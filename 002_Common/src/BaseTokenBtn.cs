/*
 * Base for the currency buttons in the card shop's side list. Each subclass gives its resource
 * type and update type. The button refreshes its balance on Start and whenever user data of that
 * type changes, and it reports a click up the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.Datas;
using UpdateUserData.Event;

public abstract class BaseTokenBtn : MonoBehaviour
{ 
    [HeavyDutyInspector.Comment("目前點數", HeavyDutyInspector.CommentType.Info)]
    public Text UIToken;

    [HeavyDutyInspector.Comment("選取框", HeavyDutyInspector.CommentType.Info)]
    public GameObject UISelectBlock;

    /// <summary>
    /// Reading Type or UpdateType on a class that does not override them throws. Start and the
    /// click handler both read them.
    /// </summary>
    public virtual ResourceItemType Type { get { throw new System.NotSupportedException("Type 必須要被 override"); } }

    public virtual UpdateUserDataType UpdateType { get { throw new System.NotSupportedException("UpdateType 必須要被 override"); } }

    void Start()
    {
        UpdateToken();
        // The callback registered here is removed in OnDestroy, so a destroyed button gets no
        // further updates.
        UserData.UserEvent.AddCallback(UpdateType, UpdateToken);
    }

    void OnDestroy()
    {
        UserData.UserEvent.RemoveCallback(UpdateType, UpdateToken);
    }

    /// <summary>
    /// Does nothing unless a subclass overrides it.
    /// </summary>
    public virtual void UpdateToken(object[] param = null) { }

    public void Select()
    {
        UISelectBlock.SetActive(true);
    }

    public void Reject()
    {
        UISelectBlock.SetActive(false);
    }

    public void OnSendChangeCardPack()
    {
        // Sends the button's Type to any parent that has OnSendChangeCardPackMessage. TokensScroll
        // has one. A parent without it is skipped with no error.
        SendMessageUpwards("OnSendChangeCardPackMessage", new object[1]{Type}, SendMessageOptions.DontRequireReceiver);
    }
}
