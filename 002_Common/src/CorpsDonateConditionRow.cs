/*
 * Fills a donation-condition row from an int array of at least four entries; a shorter or null
 * array leaves the texts and Donate unchanged.
 */
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class CorpsDonateConditionRow : BaseObj<int[]>
{
    [Comment("條件", CommentType.Info)]
    public Text UI_Condition;

    [Comment("貢獻", CommentType.Info)]
    public Text UI_Donate;

    public float Donate { get; private set; }

    protected override void InitialCardInfo()
    {
        if (_info != null && _info.Length >= 4)
        {
            UI_Condition.text = SBSettings.CorpsDefinition[_info[0]].StrName.ExCombineString(_info[1]);
            var upper = _info[2];
            var per = SBSettings.CorpsDonate[_info[3]].Contribute;
            // Rounds down to whole contribution steps: upper 1000 and per 20 give 1000/20/10 = 5,
            // so Donate = 5 * 20 = 100.
            Donate = Mathf.Floor((upper/per/10))*(per);
            UI_Donate.text = SBSettings.CorpsDefinition[419].StrName.ExCombineString(Donate);
        }
    }
}
