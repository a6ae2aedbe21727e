using Engine.Utility;

/// <summary>
/// The rest of the rank list: showing the records RID 323 returned.
/// </summary>
public partial class RanklistController
{
	/// <summary>
	/// Shows the player's own record and the current page's records. The list is keyed by rank,
	/// so row i of page p shows rank p * MAX_PAGE_NUM + 1 + i; a rank the list lacks blanks its
	/// row. Each record is [rank, aid, name, value], the value shown through checkStr.
	/// </summary>
	private void SetRankListInfo()
	{
		SetRankItem(UserRankList, _myRankData);

		int start = pageSelector.currectPage * MAX_PAGE_NUM + 1;
		for (int i = 0; i < MAX_PAGE_NUM; i++)
		{
			SetRankItem(RankListItems[i], _rankDataList[start + i]);
		}
	}

	private void SetRankItem(RanklistItem item, Json record)
	{
		if (record == null)
		{
			item.Initial();
			return;
		}
		item.SetData((string)record[0], (string)record[2], checkStr(record[3]));
	}
}
