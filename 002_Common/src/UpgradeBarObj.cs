/*
 * Fills one row of the level-up list with an icon, a name, a before-and-after text and a gain
 * value for one raised stat or resource. UpgradePanel creates each row from a template and calls
 * Initial with the id, the old and new values, and the row's order. Odd orders also show the
 * background, so alternate rows get a backdrop.
 */
using Common;
using Common.Data;
using UnityEngine;

using System;

public class UpgradeBarObj : MonoBehaviour
{
    [HeavyDutyInspector.Comment("能力提升圖式(0:卡片,1:強化極限,2:行動力,3:軍令,4:軍糧)", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Image UIUpImage;
    public Sprite[] UpImageSource;
    [HeavyDutyInspector.Comment("能力提升名稱", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text UIUpName;
    [HeavyDutyInspector.Comment("提升內容", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text UIUpContent;
    [HeavyDutyInspector.Comment("提升值", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text UIUpValue;
    [HeavyDutyInspector.Comment("背景", HeavyDutyInspector.CommentType.Info)]
    public GameObject BackGround;
    public void Initial(int upId, int oldValue, int newValue, int order)
    {
        bool IsUp = true;
        switch (upId)
        {
            case 23: //可擁有卡片上限
                UIUpImage.sprite = UpImageSource[0]; //卡片圖示
                UIUpName.text = Common.Settings.SBSettings.String[62].Msg; //卡片
                // Card capacity is shown as the base CardSlot plus the level bonus. For example,
                // CardSlot 50 with values 5 and 10 reads 55 → 60.
                UIUpContent.text = string.Format("{0} → {1}", Common.Data.Datas.UserData.CardSlot + oldValue, Common.Data.Datas.UserData.CardSlot + newValue);
                break;
            case 22://怒氣上限
                UIUpImage.sprite = UpImageSource[2]; //怒氣圖示
                UIUpName.text = Common.Settings.SBSettings.String[44].Msg;
                UIUpContent.text = string.Format("{0} → {1}", oldValue, newValue);
                break;
            case 26://軍令上限
                UIUpImage.sprite = UpImageSource[3]; //軍令圖示
                UIUpName.text = Common.Settings.SBSettings.String[43].Msg;
                UIUpContent.text = string.Format("{0} → {1}", oldValue, newValue);
                break;
            case 3://基礎功能-戰鬥解鎖或信件上限或武力商店上限
            case 4:
            case 5:
                // For ids 3 to 5 the sprite index is upId - 1, so they use slots 2, 3 and 4. These
                // rows show the new value as text and no gain.
                UIUpImage.sprite = UpImageSource[upId - 1]; //Other
                UIUpName.text = Common.Settings.SBSettings.Basic[upId].Name;
                UIUpContent.text = StringExtension.ExCombineString(Common.Settings.SBSettings.String[2102].Msg, newValue);// Ｙ級戰鬥解鎖
                IsUp = false;
                break;
        }
        // The gain is newValue minus oldValue, so 3 to 5 shows +2. An id with no case leaves the
        // icon, name and content as they were but still shows the gain.
        if (IsUp)
        { UIUpValue.text = "+" + (newValue - oldValue); }
        else
        { UIUpValue.text = string.Empty; }

        if (order % 2 == 1) { ShowBackGround(); }
    }

    public void ShowBackGround()
    {
        BackGround.SetActive(true);
    }
}
