/*
 * Displays one ad row. SetData fills the banner image, title, body and time text from an ad record
 * and keeps that record. OnClick hands the kept record to ActivityController.RunAdAction, and does
 * nothing until data has been set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ActivityAdRow : MonoBehaviour
{
    private const string AD_PATH = "images/banner/{0}";
    private const string TIME_STRING = "活動時間：{0}";

    [HeavyDutyInspector.Comment("圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage ImgAd;

    [HeavyDutyInspector.Comment("抬頭", HeavyDutyInspector.CommentType.Info)]
    public Text TxTitle;

    [HeavyDutyInspector.Comment("內文", HeavyDutyInspector.CommentType.Info)]
    public Text TxContent;

    [HeavyDutyInspector.Comment("活動時間", HeavyDutyInspector.CommentType.Info)]
    public Text TxTime;

    private RID90Result.AdStruct _data;

    public void SetData(RID90Result.AdStruct data)
    {
        // This is a reference comparison, so passing the same record again skips reloading the
        // banner texture and text.
        if (_data == data)
        {
            return;
        }

        _data = data;
        ImgAd.ExSetTexture(string.Format(AD_PATH, data.Pic), 1);
        TxTitle.text = data.Title;
        TxContent.text = data.Content;
        TxTime.text = string.Format(TIME_STRING, data.ActivityTime);
    }

    public void OnClick()
    {
        if (_data == null)
        {
            return;
        }

        ActivityController.RunAdAction(_data);
    }
}
