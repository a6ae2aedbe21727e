using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 玩家資訊
/// </summary>
public class RanklistPlayerInfo : MonoBehaviour
{
	/// <summary>
	/// 等級
	/// </summary>
	public Text Level;

	/// <summary>
	/// 玩家名稱
	/// </summary>
	public Text UserName;

	/// <summary>
	/// 區段實力
	/// </summary>
	public Text Total;

	/// <summary>
	/// 玩家頭像
	/// </summary>
	public RawImage PlayerImage;

	/// <summary>
	/// 設定玩家資值
	/// </summary>
	public void SetUserData()
	{
		Level.text = "Lv." + Common.Data.Datas.UserData.Level.ToString();
		UserName.text = Common.Data.Datas.UserData.NickName.ToString();

        // The portrait is the user's captain, drawn at the large size.
        var player = new Common.Players.PlayerBase(Common.Data.Datas.UserData.Captain);
        player.AddPlayerImage(Common.Players.Enums.PlayerImageSize.GREAT, PlayerImage);
	}

	/// <summary>
	/// 設定目前所有人的實力
	/// </summary>
	/// <param name="value"></param>
	public void SetTotal(int value)
	{
		Total.text = value.ToString();
	}
}
