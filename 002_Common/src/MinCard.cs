/*
 * Compact card that shows only portrait, stars and total ability, and redraws itself when a
 * player-update event names its player. Clicks and long presses are passed up to its parents.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Players.Enums;
using Common.Players;
using static Common.Data.Datas;

public class MinCard : PlayerCardIcon 
{
	// UI
	[Comment("卡片總戰力", CommentType.Info)]
	public Text UITotalAbility;
	
	// 圖片大小
	public override PlayerImageSize ImageSize
	{
		get { return PlayerImageSize.MID; }
	}
	
	void Start()
	{
		// Registered in Start and removed in OnDestroy so that a destroyed card stops receiving
		// update events.
		PlayerData.PlayerEvent.AddCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_INFO, OnUpdateInfo);
	}
	
	void OnDestroy()
	{
		PlayerData.PlayerEvent.RemoveCallback(UpdatePlayerData.Event.UpdatePlayerDataType.UPDATE_INFO, OnUpdateInfo);
	}
	
	protected void OnUpdateInfo(object[] param)
	{
		// The first event argument is the updated player; only the card showing that player is
		// reset.
		PlayerDB playerDB = (PlayerDB)param[0];
		if(playerDB.PlayerId.Equals(PlayerID))
		{
			ResetCard(playerDB);
		}
	}
	
	// 設置卡片資訊
	protected override void InitialCardInfo()
	{
		SetPlayerImage();
		SetStar(_info.Star);
		SetTotalAbility(_info.TotalAbility);
	}
	
	// 清空卡片資訊
	protected override void ClearCardInfo()
	{
		ClearPlayerImage();
		ClearStar();
		ClearTotalAbility();
	}
	
	// 設置卡片總戰力
	public virtual void SetTotalAbility(int totalAbility)
	{	
		SetTextContent(UITotalAbility, totalAbility.ToString());
	}
	
	// 清空卡片總戰力
	public virtual void ClearTotalAbility()
	{
		ClearUI(UITotalAbility);
	}
	
	// 傳送卡片資訊
	public virtual void OnSendClick()
	{
		if(_info == null) return;
		// Sends this card to handlers on its ancestors; with no receiver nothing happens, and an
		// empty card sends nothing.
		SendMessageUpwards("OnSendClickCardMessage", new object[]{this}, SendMessageOptions.DontRequireReceiver);
	}
	
	// 傳送卡片資訊
	public virtual void OnSendLongPress()
	{
		if(_info == null) return;
		SendMessageUpwards("OnSendLongPressCardMessage", new object[]{this}, SendMessageOptions.DontRequireReceiver);
	}
}
