/*
 * Fills the fixed set of list rows from the current page of the shared page data; rows past the
 * page's row count are cleared and hidden.
 */
using Common.Data;
using HeavyDutyInspector;
using UnityEngine;
using Cyrevio.UI;

public class CorpsListsRightPanel : MonoBehaviour 
{
	public TabButtonGroup Group;

    [Comment("球團Row 共六個", CommentType.Info)]
	public CorpsListsRightItem[] listItem;

    [Comment("切換頁數物件座標", CommentType.Info)]
    public GameObject SelectPagePosition;

	/// <summary>
	/// Show this instance.
	/// </summary>
	public void Show()
	{
        int page = Datas.CorpsData.PageListData.CurrentPage;
        // Pages is indexed by the current page number itself, not by a zero-based position.
        CorpsPage pagestruct = Datas.CorpsData.PageListData.Pages[page];
            
		for (int i = 0; i < listItem.Length; i++)
		{
            if (i < pagestruct.Rows.Length)
            {
                listItem[i].UpdateUI(pagestruct.Rows[i].LStruct);
            }
            else
            {
                listItem[i].UpdateUI();
            }
		}
	}

    public void UpdateList()
    {
    }

	public void Hide()
	{
	}
}
