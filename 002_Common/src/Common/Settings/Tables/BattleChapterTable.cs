using System;

using UnityEngine;

using Common.Settings.Tables;

namespace Common.Settings.Tables
{
	/// <summary>
	/// 關卡章節
	/// </summary>
	public class BattleChapterTable : TableBase<BattleChapterTable.Row>
	{
		/// <summary>
		/// 總共有幾章
		/// </summary>
		public int ChapterCount { get { return _data.Count; } }

		public class Row : TableRowBase
		{
			/// <summary>
			/// 關卡名稱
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
			///  等級開放	0.一開始開等級開為零則為冒險開始關卡
			/// </summary>
			public int Level
			{
				get { return _data["level"].IntValue; }
			}

			/// <summary>
			/// 依編號取得關卡節點
			/// 
			/// 節點共有0~7
			/// 0章節啟動節點
			/// 奇數是戰鬥
			/// 偶數是對話
			/// 
			/// 節點數 = 章節數 * 1 + 關卡數 * 2 + 1
			/// </summary>
			/// <param name="index">節點編號</param>
			/// <returns></returns>
			public BattlePartTable.Row GetSectionRow(int index)
			{
				// For example, index 3 reads column "part_3" and treats its value as a BattlePart
				// row id.
				int rowId = _data["part_" + index].IntValue;
				return SBSettings.BattlePart[rowId];
			}

			/// <summary>
			/// 省略部份路徑的關卡地圖上章節連結的圖片名稱
			/// </summary>
			public string Pic
			{
				get { return string.Format("images/door/chapter_img/{0}.jpg", PicName); }
			}

			public string PicName
			{
				get
				{
					string picPath = _data["pic"].StringValue;
					return string.Format("chapter_{0}", picPath);
				}
			}

			public string Bg
			{
				get
				{
					string picPath = _data["bg"].StringValue;
					// The format uses placeholder {1}, not {0}, so the value is placed according
					// to how ExCombineString numbers its arguments.
					return "images/door/chapter_bg_img/chapter_bg_{1}.jpg".ExCombineString(picPath);
				}
			}
		}
	}
}
