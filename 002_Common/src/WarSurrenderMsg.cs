/*
 * Base for the recruit-captive dialog. ShowStage builds up to three capture cards from the first
 * Json and the gold and silver costs from the second, then waits until Cancel is set by OnCancel
 * or HideStage. Each buy button first checks for card space for all captures. The gold button asks
 * for confirmation and then sends a RID193 request with type 2; the silver button sends type 1
 * directly. A successful reply updates each card by its position, applies the payment, announces
 * the captive update and disables both buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Engine;
using Engine.Net;
using Engine.Utility;
using Engine.Message;
using Engine.Resource;

using Common.Settings;
using static Common.Data.Datas;
using Common.Players;




/// <summary>
/// 收服武將訊息
/// </summary>
public abstract class WarSurrenderMsg : BaseStage
{
	
	#region Data

	protected WarController _warController;
	/// <summary>
	/// Holds one card transform per capture entry, in the same order as the server's result list.
	/// OnResult indexes it by that position.
	/// </summary>
	protected IList<Transform> _captures;


	[HeavyDutyInspector.Comment("要實例的捕獲資訊", HeavyDutyInspector.CommentType.Info)]
	public GameObject CaptureInfoSource;


	[HeavyDutyInspector.Comment("標題", HeavyDutyInspector.CommentType.Info)]
	public UnityEngine.UI.Text UITitle;


	[HeavyDutyInspector.Comment("元寶花費", HeavyDutyInspector.CommentType.Info)]
	public SpendResourceButton UIGold;

	[HeavyDutyInspector.Comment("銀幣花費", HeavyDutyInspector.CommentType.Info)]
	public SpendResourceButton UIMoney;

	[HeavyDutyInspector.Comment("收買按鈕", HeavyDutyInspector.CommentType.Info)]
	public GrayButtonWithChildren UIGoldBuyBtn;

	[HeavyDutyInspector.Comment("遊說按鈕", HeavyDutyInspector.CommentType.Info)]
	public GrayButtonWithChildren UIMoneyBuyBtn;


	/// <summary>
	/// 配置在 國家 1/ 城市 2/ 大廳 3
	/// </summary>
	protected int Place { get; set; }

	/// <summary>
	/// 取消
	/// </summary>
	protected bool Cancel { get; set; }

	#endregion


	#region BaseState

	public override void AwakeStage()
	{
		_warController = Engine.Stage.StageManager.GetStage(SID.WarController) as WarController;
		if (_warController == null)
		{
			DebugEx.LogError("WarSurrenderMsg : WarController is Not Find");
			return;
		}
	}

	public override IEnumerator ShowStage(SID fromSid, params object[] param)
	{
		// param[0] holds the capture entries and param[1] the two costs. The cards are built
		// before the wait starts.
		InitialCaptureInfo(param[0] as Json);
		InitialCost(param[1] as Json);
		Cancel = false;
		do
		{
			yield return new WaitForEndOfFrame();
		} while (!Cancel);
		yield break;
	}

	public override void EndStage()
	{
	}

	public override IEnumerator HideStage()
	{
		Cancel = true;
		yield break;
	}

	#endregion


	#region Function

	private void InitialCaptureInfo(Json data)
	{
        // More than three entries log a warning and build no cards, leaving _captures as it was.
        if (data.Count > 3)
        {
            DebugEx.LogWarning("超過三個捕獲內容");
            return;
        }

        bool isShowOldNew = false;

		_captures = new List<Transform>();
		for (int i = 0; i < data.Count; i++)
		{
			Transform capture = gameObject.ExAddChild(CaptureInfoSource).transform;
			CaptureInfo capInfo = capture.ExBindComponent<CaptureInfo>();
			capInfo.ResetCard(data[i]);
			capInfo.ShowCage = (Place == 2);

			_captures.Add(capture);
            // If any entry has key 2, all cards are lifted 40 units up.
            if (data[i].ContainsKey(2))
                isShowOldNew = true;
            
		}

		if (_captures.Count > 0)
		{
            float yPos = isShowOldNew ? 40f : 0f;
			// Cards are spread symmetrically: one at x 0, two at ±170, and three at -250, 0 and
			// 250.
			switch (_captures.Count)
			{
				case 1:
					_captures[0].transform.localPosition = new Vector3(0, yPos, 0);
					break;

				case 2:
					_captures[0].transform.localPosition = new Vector3(-170, yPos, 0);
					_captures[1].transform.localPosition = new Vector3(170, yPos, 0);
					break;

				case 3:
					_captures[0].transform.localPosition = new Vector3(-250, yPos, 0);
					_captures[1].transform.localPosition = new Vector3(0, yPos, 0);
					_captures[2].transform.localPosition = new Vector3(250, yPos, 0);
					break;
			}
		}
	}




	//初始化球貨消耗顯示
	private void InitialCost( Json data ){
		// Index 0 holds the gold cost and index 1 the silver cost.
		UIGold.SetCost( data[ 0 ].IntValue , "{0}" );
		UIMoney.SetCost( data[ 1 ].IntValue , "{0}" ); 
	}


	/// <summary>
	/// Called after every successful reply; subclasses can override it.
	/// </summary>
	protected virtual void DisableBtns()
	{
		UIGoldBuyBtn.EnableButton = false;
		UIMoneyBuyBtn.EnableButton = false;
	}

	#endregion

	#region Event

	public void OnGoldBuy()
	{
		var msgdata = new MessageData(MID.MessageConfirmYesNo, SBSettings.String[17415].Msg);
		msgdata.AddCallback(MessageEventType.ENTER, x =>
		{
			CoroutineEx.StartCoroutine(GoldBuy());
		});
		MessageManager.AddMessage(msgdata);
	}

	private IEnumerator GoldBuy()
	{
        // The request is sent only if the card bag has room for every capture. Type 2 is the gold
        // purchase.
        if (UserData.CheckPacketNum(_captures.Count))
            yield return CoroutineEx.StartCoroutine(Surrender(2, Place));
	}


	public void OnMoneyBuy()
	{
		// The silver purchase is sent without a confirm box.
		CoroutineEx.StartCoroutine(MoneyBuy());
	}

	private IEnumerator MoneyBuy()
	{
        if (UserData.CheckPacketNum(_captures.Count))
            yield return CoroutineEx.StartCoroutine(Surrender(1, Place));
	}

	public void OnCancel()
	{
		Cancel = true;
	}

	#endregion

	#region Rid193

	protected IEnumerator Surrender(int type, int place)
	{
		DebugEx.Log("SendRID193 : 招降武將");
		
		var req = new RID193Request(type, place);
		yield return NetManager.Send(req);
		// A null Result ends the routine after logging, with no error message shown.
		if (req.Result == null)
		{
			DebugEx.LogError("rid193 is NULL");
			yield break;
		}

		DebugEx.Log("收到rid193回傳資料: status:", req.Status, "data:", req.Result.ToString());
		

        if (req.Status == 0)
        {
            OnResult(req.Result);
            ResourceManager.AddResourceItemsFromServer(req.Result["pay"]);
            WarData.WarEvent.DispatchCallback(UpdateWarDataType.CAPTIVE_UPDATE);      // 等球員設定完成再發出UPDATE
        }
		
        else
        {
			string error = string.Empty;
			// Statuses 11 to 15 have fixed error texts; any other failing status shows an empty
			// text.
			switch (req.Status)
			{
				case 11:
					error = "招降不合法";
					break;
				case 12:
					error = "無人可招降";
					break;
				case 13:
					error = "已達卡片上限";
					break;
				case 14:
					error = "金錢不足";
					break;
				case 15:
					error = "球員不存在";
					break;
			}
			MainControl.ShowNetErrorMsg(error);
		}
	}

	private void OnResult(Json result)
	{
		Json playerData = result["result"];

        DebugEx.LogWarning(playerData.ToString());
		// Entry i belongs to card i. "0" marks a failed recruit; anything else is a server
		// resource list whose first item is the recruited player shown on the card.
		for (int i = 0; i < playerData.Count; i++)
		{
			CaptureInfo cap = _captures[i].ExBindComponent<CaptureInfo>();
			if (!playerData[i].StringValue.Equals("0"))
			{
				var temp = ResourceManager.AddResourceItemsFromServer(playerData[i]);
                StartCoroutine(CommonAnimation.ShowEffectSuccess(cap.gameObject));
                    cap.ResetCaptureCard((PlayerBase)temp[0]);
			}
			else
            {
                StartCoroutine(CommonAnimation.ShowEffectFailSurrender(cap.gameObject));
			}

            // Every card loses its cage after the result, whether the recruit worked or not.
            cap.ShowCage = false;
		}

		DisableBtns();
	}
	#endregion
}
