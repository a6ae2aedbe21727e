/*
 * Shows a reward summary with a title, text and a scrolling row of reward icons. The static Show
 * sets a shared _isOpened flag and adds the stage. It then yields every frame until OnClose clears
 * the flag, so a caller that yields on Show resumes only after the panel is closed. ShowStage
 * fills the texts, toggles the placeholder groups by reward count, and merges the rewards into
 * _rewards. The icon row is an InfiniteLayoutGroup: OnEnable empties it and fills it again after a
 * delay, and SetRewardData draws each cell.
 */
using System.Collections;
using System.Collections.Generic;
using Engine.Stage;
using Engine;
using UnityEngine.UI;
using UnityEngine;
using Engine.Utility;
/// <summary>
/// 自定義你的提示視窗內容
/// </summary>
public class FinishAndGetRewardPanel : BaseStage
{
    #region Inspector變數
    /// <summary>
    /// 抬頭
    /// </summary>
    [HeavyDutyInspector.Comment("抬頭", HeavyDutyInspector.CommentType.Info)]
    public Image ImgTitle;
    /// <summary>
    /// 內文
    /// </summary>
    [HeavyDutyInspector.Comment("內文", HeavyDutyInspector.CommentType.Info)]
    public Text TxContent;
    /// <summary>
    /// 獎勵的容器
    /// </summary>
    [HeavyDutyInspector.Comment("獎勵Content", HeavyDutyInspector.CommentType.Info)]
    public InfiniteLayoutGroup RewardsContent;
    /// <summary>
    /// 無獲得物品時顯示的東西
    /// </summary>
    [HeavyDutyInspector.Comment("無獲得任何物品提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject NothingFlag;

    /// <summary>
    /// 獲得物品數量小於5個時，要隱藏的東西
    /// </summary>
    [HeavyDutyInspector.Comment("獲得的物品數量<5時要隱藏的GameObjects", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] HideWhenItemCountLess5;
    /// <summary>
    /// 獲得物品數量小於1時時，要隱藏的東西
    /// </summary>
    [HeavyDutyInspector.Comment("無獲得任何物品時要隱藏的GameObjects", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] HideWhenNothing;
    #endregion

    private IResourceItem[] _rewards;

    /// <summary>
    /// Static, so it is one flag shared by every Show call. Any OnClose releases all waiting
    /// callers.
    /// </summary>
    private static bool _isOpened = false;
    /// <summary>
    /// 顯示此獎勵視窗
    /// </summary>
    /// <param name="title">抬頭圖片</param>
    /// <param name="content">文字說明</param>
    /// <param name="rewards">獎勵列表</param>
    /// <returns>協程</returns>
    public static IEnumerator Show(Sprite title, string content, List<IResourceItem> rewards)
    {
        _isOpened = true;
        
        CoroutineEx.StartCoroutine(StageManager.AddStage(SID.FinishAndGetRewardPanel, title, content, rewards));
        while (_isOpened)
            yield return null;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        Sprite title = (Sprite)param[0];
        string content = (string)param[1];
        List<IResourceItem> rewards = (List<IResourceItem>)param[2];

        ImgTitle.sprite = title;
        TxContent.text = content;
        // Counts the list before merging. Both visibility tests below use this raw count.
        int count = rewards.Count;

        NothingFlag.SetActive(count == 0);

        HideWhenNothing.ForEach(go => go.SetActive(count > 0));
        // Requires more than 5 items, so with exactly 5 these objects stay hidden.
        HideWhenItemCountLess5.ForEach(go => go.SetActive(count > 5));

        _rewards = SBResource.MergerItems(rewards);
        MainControl.LogScreen(SID.FinishAndGetRewardPanel.ToString());
        yield break;
    }

    void OnEnable()
    {
        // The row is emptied on enable so it does not show the previous rewards during the delay.
        RewardsContent.ChildCount = 0;
        StartCoroutine(DelayResetRewardsContent());
    }

    IEnumerator DelayResetRewardsContent()
    {
        yield return new WaitForSeconds(0.5f);
        // Reads _rewards from ShowStage, so ShowStage must have run within the 0.5 s delay.
        RewardsContent.ChildCount = _rewards.Length;
        // Waits a frame so the layout can update its size before the scroll offset is computed.
        yield return null;
        RectTransform rect = RewardsContent.transform as RectTransform;
        Vector2 pos = rect.anchoredPosition;
        // Shifts the row by the parent's sizeDelta.x minus its own. For example, row 800 and
        // parent 600 give x = -200.
        pos.x = -rect.sizeDelta.x + (rect.parent as RectTransform).sizeDelta.x;
        rect.anchoredPosition = pos;
    }

    /// <summary>
    /// 呼叫關閉此獎勵視窗
    /// </summary>
    public void OnClose()
    {
        _isOpened = false;
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.FinishAndGetRewardPanel));
    }

    public void SetRewardData(int index, GameObject go)
    {
        // Clears the cell before adding, so repeated calls for the same cell leave a single icon.
        go.ExRemoveAllChildren();
        _rewards[index].AddResourceIconObj(go);
    }
}
