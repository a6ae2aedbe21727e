/*
 * Shows one donation-ranking entry (rank, name, donation and gap to the entry above), each written
 * through SetTextContent.
 */
using Common.Data;
using Common.Players.Enums;
using Common.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class CorpsDonateRankRow : BaseObj<DonateRankItem>
{
    [Comment("排名", CommentType.Info)]
    public Text UI_Rank;

    [Comment("名字", CommentType.Info)]
    public Text UI_Name;

    [Comment("貢獻", CommentType.Info)]
    public Text UI_Donate;

    [Comment("上一名差距", CommentType.Info)]
    public Text UI_Gap;

    protected override void InitialCardInfo()
    {
        // A null entry or a Rank of -1 marks an unranked slot, so all four fields show a dash
        // instead of keeping stale values.
        if (_info == null || _info.Rank == -1)
        {
            SetTextContent(UI_Rank, "-");
            SetTextContent(UI_Name, "-");
            SetTextContent(UI_Donate, "-");
            SetTextContent(UI_Gap, "-");
            return;
        }
        SetTextContent(UI_Rank, _info.Rank.ToString());
        SetTextContent(UI_Name, _info.Name);
        SetTextContent(UI_Donate, _info.Donate.ToString());
        SetTextContent(UI_Gap, _info.Gap.ToString());
    }
}
