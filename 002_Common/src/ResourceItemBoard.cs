/*
 * A board panel that hosts a resource's icon, a title, a name and a red or black background chosen
 * by ResourceItemBoardStruc. Initialize sets the icon first, then stores the data and applies
 * title and colour, then sets the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResourceItemBoard : MonoBehaviour
{

    #region Public Static

    public static string PrefabeURL = "ResourceItem/Board/ResourceItemBoard";

    #endregion


    /// <summary>
    /// 面板標題
    /// </summary>
    [HeavyDutyInspector.Comment("面板標題", HeavyDutyInspector.CommentType.Info)]
    public Text UITitle;
    /// <summary>
    /// Icon圖
    /// </summary>
    [HeavyDutyInspector.Comment("Icon圖", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIIcon;
    /// <summary>
    /// 物品名稱
    /// </summary>
    [HeavyDutyInspector.Comment("物品名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIName;

    /// <summary>
    /// Kept so that SetTitle can write a new title back. SetTitle therefore needs SetData to have
    /// run first.
    /// </summary>
    protected ResourceItemBoardStruc _data;

    #region Functions

    public void Initialize(IResourceItem res, ResourceItemBoardStruc data)
    {
        SetResourceItem(res);
        SetData(data);

        if (UIName == null) { return; }
        UIName.text = res.ResourceName;
    }

    public void SetResourceItem(IResourceItem res)
    {
        // Old icons are destroyed first so that each call leaves a single icon child. Unity
        // destroys them at the end of the frame.
        foreach (Transform child in UIIcon.transform)
        {
            Destroy(child.gameObject);
        }
        // Any item type whose AddResourceIconObj throws, such as CardSet, cannot be shown on a
        // board.
        GameObject obj = res.AddResourceIconObj(UIIcon);
    }

    public void SetData(ResourceItemBoardStruc data)
    {
        _data = data;
        SetTitle(_data.Title);
        SetType(_data.Type);
    }

    public void SetType(BoardItemType type)
    {
        // Each background is active only for its own type, so any other type value hides both.
        transform.FindChild("img/bg_red").gameObject.SetActive(type == BoardItemType.RED);
        transform.FindChild("img/bg_black").gameObject.SetActive(type == BoardItemType.BLACK);
    }

    public void SetTitle(string title)
    {
        _data.Title = title;
        if (UITitle == null) { return; }
        UITitle.text = _data.Title;
    }

    #endregion
}
public class ResourceItemBoardStruc
{
    public BoardItemType Type;
    public string Title = string.Empty;

    /// <summary>
    /// Type defaults to RED when it is not given.
    /// </summary>
    public ResourceItemBoardStruc(string title, BoardItemType type = BoardItemType.RED)
    {
        Title = title;
        Type = type;
    }
}
