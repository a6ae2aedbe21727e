using UnityEngine;
using Engine.Resource;
using Engine.Audio;
using Main;
using HeavyDutyInspector;

/// <summary>
/// One reward slot with an icon and three status panels. Each state setter first hides UnDone and
/// DoneUnGet and then shows its own panel. hideRewardStatus never touches GotItPanel, so only
/// setGotReward and SetData change it.
/// </summary>
public class MainActivityRewardItem : MonoBehaviour
{
    [Comment("獎勵項目", CommentType.Info)]
    public GameObject RewardItem;
    [Comment("已領取", CommentType.Info)]
    public GameObject GotItPanel;
    [Comment("未完成", CommentType.Info)]
    public GameObject UnDone;
    [Comment("完成未領取", CommentType.Info)]
    public GameObject DoneUnGet;

    public void SetData(IResourceItem item = null, bool hasGot = false)
    {
        // A null item leaves RewardItem unchanged; otherwise the icon is added and scaled to 90
        // percent.
        if(item != null)
        {
            RewardItem.SetActive(true);
            item.AddResourceIconObj(RewardItem).transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
        }

        GotItPanel.SetActive(hasGot);

    }

    public void setGotReward(bool value)
    {
        hideRewardStatus();
        GotItPanel.SetActive(value);
    }

    public void setUnDone(bool value)
    {
        hideRewardStatus();
        UnDone.SetActive(value);
    }

    public void setDoneUnGet(bool value)
    {
        hideRewardStatus();
        DoneUnGet.SetActive(value);
    }

    public void hideRewardStatus()
    {
        UnDone.SetActive(false);
        DoneUnGet.SetActive(false);
    }
}
