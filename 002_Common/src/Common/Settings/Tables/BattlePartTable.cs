/*
 * Battle part rows: the name is a string id resolved through SBSettings.String, and numeric fields
 * are read as stored. GetConversationRow picks a conversation field by node index and resolves it
 * through SBSettings.Converstaion.
 */
using System;

using UnityEngine;

using Common.Settings.Tables;

namespace Common.Settings.Tables
{
	/// <summary>
	/// 戰役關卡
	/// </summary>
	public class BattlePartTable : TableBase<BattlePartTable.Row>
	{
		public new class Row : TableRowBase
		{
			/// <summary>
			/// 名稱
			/// </summary>
			public string Name
			{
				get
				{
					int stringId = _data["name"].IntValue;
					return SBSettings.String[stringId].Msg;
				}
			}

			/// <summary>
			/// 執行消耗能量
			/// </summary>
			public int Energy
			{
				get { return _data["energy"].IntValue; }
			}

			/// <summary>
			/// 掉落金錢
			/// </summary>
			public int Money
			{
				get { return _data["money"].IntValue; }
			}

			/// <summary>
			/// 掉落經驗值
			/// </summary>
			public int Exp
			{
				get { return _data["exp"].IntValue; }
			}


			/// <summary>
			/// 掉落板片
			/// </summary>
			public int GetCard(int index)
			{
				return _data["card_" + index].IntValue;
			}

			/// <summary>
			/// 挑戰失敗獎勵
			/// </summary>
			public int Reward1
			{
				get
				{
					var reward = _data[" reward_1"].IntValue;
					return reward;
				}
			}

			/// <summary>
			/// 挑戰成功獎勵
			/// </summary>
			public int Reward2
			{
				get
				{
					var reward = _data[" reward_2"].IntValue;
					return reward;
				}
			}

			/// <summary>
			/// 進入關卡對話
			/// </summary>
			/// <param name="index"></param>
			/// <returns></returns>
			public ConversationTable.Row GetConversationRow(int index)
			{
				// Indices 4, 8 and 12 read plot_4, plot_8 and plot_12, index 15 reads read_15, and
				// every other index reads plot. For example, GetConversationRow(8) takes its
				// conversation id from plot_8, while GetConversationRow(3) takes it from plot.
				string str = "plot";
				if (index == (4) || (index == 8) || (index == 12))
				{
					str = str + "_" + index;
				}
				else if (index == (15))
				{
					str = "read_15";
				}
				return SBSettings.Converstaion[_data[str].IntValue];
			}
		}
	}
}
