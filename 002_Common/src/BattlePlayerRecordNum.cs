/*
 * Row marker for the record table that shows either a number or one of three flags, never more
 * than one at a time.
 */
using HeavyDutyInspector;

using UnityEngine;
using UnityEngine.UI;

public class BattlePlayerRecordNum : MonoBehaviour {

    #region Inspector
    [Comment("棒次", CommentType.Info)]
    public Text TxNum;

    [Comment("勝旗標", CommentType.Info)]
    public GameObject WinFlag;

    [Comment("敗旗標", CommentType.Info)]
    public GameObject LoseFlag;

    [Comment("救援旗標", CommentType.Info)]
    public GameObject SaveFlag;
    #endregion

    #region Function
    public void Clear() {
        this.TxNum.gameObject.SetActive(false);
        this.WinFlag.SetActive(false);
        this.LoseFlag.SetActive(false);
        this.SaveFlag.SetActive(false);
    }

    /// <summary>
    /// The number text is written on every call but shown only for Num. Each flag shows only for
    /// its own type, so None hides everything.
    /// </summary>
    public void SetDatas(BattlePlayerRecord.TitleEnum type, int num = 0) {

        this.TxNum.text = num.ToString();
        this.TxNum.gameObject.SetActive(type == BattlePlayerRecord.TitleEnum.Num);

        this.WinFlag.SetActive(type == BattlePlayerRecord.TitleEnum.Win);
        this.LoseFlag.SetActive(type == BattlePlayerRecord.TitleEnum.Lose);
        this.SaveFlag.SetActive(type == BattlePlayerRecord.TitleEnum.Save);
    }
    #endregion
}
