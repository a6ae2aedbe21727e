/*
 * Top bar for the elite scene. A static instance lets pages switch the title between elite and
 * record without holding a reference, and the static calls do nothing when no bar exists. The back
 * and home buttons go to EliteController.Back and BackHome, and the teach button does nothing
 * here.
 */
using UnityEngine;

public class EliteTopBar : TopBar
{

    [HeavyDutyInspector.Comment("菁英盃抬頭", HeavyDutyInspector.CommentType.Info)]
    public GameObject TitleElite;
    [HeavyDutyInspector.Comment("記錄抬頭", HeavyDutyInspector.CommentType.Info)]
    public GameObject TitleRecord;

    static EliteTopBar _instance;

    protected override void Awake()
    {
        _instance = this;
        base.Awake();
    }

    void OnDestroy()
    {
        // Cleared so that later static calls are ignored instead of reaching a destroyed bar.
        _instance = null;
    }

    public static void ShowEliteTitle()
    {
        if (_instance == null)
        {
            return;
        }

        // Exactly one of the two titles is active after each call.
        _instance.TitleElite.SetActive(true);
        _instance.TitleRecord.SetActive(false);
    }

    public static void ShowRecordTitle()
    {
        if (_instance == null)
        {
            return;
        }

        _instance.TitleElite.SetActive(false);
        _instance.TitleRecord.SetActive(true);
    }

    #region TopBar callback
    public override void OnSendTopBarBackMessage()
    {
        EliteController.Back();
    }

    public override void OnSendTopBarHomeMessage()
    {
        EliteController.BackHome();
    }

    /// <summary>
    /// Left empty so the teach button has no effect in this scene.
    /// </summary>
    public override void OnSendTopBarTeachMessage()
    {

    }
    #endregion
}
