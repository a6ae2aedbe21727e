using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 排行榜物件
/// </summary>
public class RanklistItem : MonoBehaviour
{
	#region 各種顯示物件宣告

	/// <summary>
	/// 顯示名次：
	/// </summary>
	public Text TxRank;

	/// <summary>
	/// 顯示名字
	/// </summary>
	public Text TxName;

	/// <summary>
	/// 顯示數值
	/// </summary>
	public Text TxNum;

	/// <summary>
	/// 查看按鈕
	/// </summary>
	public GameObject BtnWatch;

	/// <summary>
	/// 攻擊按鈕
	/// </summary>
	public GameObject BtnBattle;

	/// <summary>
	/// 查看圖片
	/// </summary>
	public GameObject ImgWatch;

	/// <summary>
	/// 攻擊圖片
	/// </summary>
	public GameObject ImgBattle;

	#endregion

	/// <summary>
	/// 初始化
	/// </summary>
	public void Initial()
	{
		// The battle button and image are optional, for rows that cannot be attacked. The watch
		// parts and texts must be assigned.
		if (BtnBattle != null)
		{
			BtnBattle.SetActive(false);
		}

		if (ImgBattle != null)
		{
			ImgBattle.SetActive(false);
		}

		BtnWatch.SetActive(false);
		ImgWatch.SetActive(false);

		// "-" marks an empty row, both after an error and before data arrives.
		TxRank.text = "-";
		TxName.text = "-";
		TxNum.text = "-";
	}

	/// <summary>
	/// 設定資料
	/// </summary>
	public void SetData(string rank, string name, string num)
	{
		// Filling a row makes its buttons visible again after Initial hid them.
		if (BtnBattle != null)
		{
			BtnBattle.SetActive(true);
		}

		if (ImgBattle != null)
		{
			ImgBattle.SetActive(true);
		}

		BtnWatch.SetActive(true);
		ImgWatch.SetActive(true);

		TxRank.text = rank;
		TxName.text = name;
		TxNum.text = num;
	}
}
