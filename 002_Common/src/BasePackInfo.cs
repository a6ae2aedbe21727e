/*
 * Base card for a mall pack. On setup it shows the player's balance in the pack's currency and the
 * pack's remaining shelf time, then makes itself visible; clearing hides it. Subclasses pick their
 * sprites and then call this setup last.
 */
using UnityEngine.UI;

public class BasePackInfo : BaseObj<Common.Mall.MallDB>
{
    [HeavyDutyInspector.Comment("下架時間", HeavyDutyInspector.CommentType.Info)]
    public Text UIShelves;

    [HeavyDutyInspector.Comment("目前點數", HeavyDutyInspector.CommentType.Info)]
    public Text UIToken;

    /// <summary>
    /// Runs on the BaseObj setup hook; _info is the pack record it works from.
    /// </summary>
    protected override void InitialCardInfo()
    {
        UpdatePackToken(_info.Currency);
        UpdatePackTime();
        this.gameObject.SetActive(true);
    }

    protected override void ClearCardInfo()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Updates for other currencies are ignored, so any balance change can be sent to every pack
    /// card. Currencies not in the switch show 0.
    /// </summary>
    public virtual void UpdatePackToken(ResourceItemType type)
    {
        if(null == _info)
        {
            return;
        }
        if(_info.Currency != type)
        {
            return;
        }
        int count = 0;
        switch(_info.Currency)
        {
            case ResourceItemType.GOLD:
                count = Common.Data.Datas.UserData.Gold;
                break;
            case ResourceItemType.JADE1:
                count = Common.Data.Datas.UserData.Jade1;
                break;
            case ResourceItemType.JADE2:
                count = Common.Data.Datas.UserData.Jade2;
                break;
            case ResourceItemType.JADE3:
                count = Common.Data.Datas.UserData.Jade3;
                break;
            case ResourceItemType.JADE4:
                count = Common.Data.Datas.UserData.Jade4;
                break;
            case ResourceItemType.WAR_FLAG:
                count = Common.Data.Datas.UserData.WarFlag;
                break;
            case ResourceItemType.ELITE_TOKEN:
                count = Common.Data.Datas.UserData.EliteToken;
                break;
        }
        SetTextContent(UIToken, count.ToString());
    }

    /// <summary>
    /// When Shelves is above 0, a remaining time under 24 hours shows as a countdown, and a longer
    /// one shows the takedown date. For example, 90000 seconds gives 25 hours, so the date form is
    /// used. Shelves of 0 or less shows string entry 17618.
    /// </summary>
    public virtual void UpdatePackTime()
    {
        if(null == _info)
        {
            return;
        }

        if(_info.Shelves > 0)
        {
            if(_info.ShelvesRemainTime / 3600 < 24)
            {
                SetTextContent(UIShelves, string.Format(Common.Settings.SBSettings.String[17615].Msg, _info.ShelvesRemainTime.ExFormatTime()));
            }
            else
            {
                // Turns the Shelves integer into a date, whose month, day and hour fill the text.
                System.DateTime day = DateTimeEx.GetDateByInt(_info.Shelves);
                SetTextContent(UIShelves, string.Format(Common.Settings.SBSettings.String[17617].Msg, day.Month, day.Day, day.Hour));
            }
        }
        else
        {
            SetTextContent(UIShelves, Common.Settings.SBSettings.String[17618].Msg);
        }
    }

    /// <summary>
    /// Replaces the shelf text with string entry 17610.
    /// </summary>
    public virtual void Shelves()
    {
        SetTextContent(UIShelves, Common.Settings.SBSettings.String[17610].Msg);
    }
}
