/*
 * Claims Atari rewards one at a time. Each activation sends request 374, shows the chest name and
 * the first reward card, then reveals the animated window. Calling GetNextRewardOrClose again
 * claims the next reward, until a reply carries next events; after that, the following call
 * destroys the window.
 */
using Engine.Message;
using Engine.Net;
using Engine.Resource;
using System.Collections;
using UnityEngine;

public class AtariTreasureMsg : MonoBehaviour
{
    [HeavyDutyInspector.Comment("彈跳動畫", HeavyDutyInspector.CommentType.Info)]
    public Animator MainAnimator;

    [HeavyDutyInspector.Comment("寶鄉抬頭", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text TxTitle;

    [HeavyDutyInspector.Comment("獎勵容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject RewardContainer;

    private static readonly string[] TREASURE_NAME = { string.Empty, "鐵寶箱", "銅寶箱", "銀寶箱", "金寶箱" };
    private bool _hasNextReward;

    private void OnEnable()
    {
        // Reset on each enable, so a reused window always starts with a claim.
        _hasNextReward = true;
        GetNextRewardOrClose();
    }

    public void GetNextRewardOrClose()
    {
        if (_hasNextReward)
        {
            // Hidden while the request runs, and it stays hidden on an error status.
            MainAnimator.gameObject.SetActive(false);
            StartCoroutine(RequestRewards());
        }
        else
        {
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }

    private IEnumerator RequestRewards()
    {
        var req = new RID374Request();
        yield return NetManager.Send(req);

        switch (req.Status)
        {
            case StatusCode.解析完成:
                var result = req.Result;
                // Type indexes the name table, whose first entry is empty, so types 1 to 4 map to
                // the four chest names.
                TxTitle.text = TREASURE_NAME[(int)result.Type];
                RewardContainer.ExRemoveAllChildren();
                var rewards = ResourceManager.AddResourceItemsFromServer(result.Rewards);

                // Only the first reward gets a big card here.
                rewards[0].AddResourceBigCardObj(RewardContainer);

                if (result.NextEvents != null)
                {
                    // Next events mean this is the last claim. The local status goes back to Fight
                    // with the new events and four zeroed reward slots, and the next call closes
                    // the window.
                    _hasNextReward = false;
                    Common.Data.Datas.AtariData.StatusData.Events = result.NextEvents;
                    Common.Data.Datas.AtariData.StatusData.Rewards = new int[4];
                    Common.Data.Datas.AtariData.StatusData.Status = AtariStatus.Fight;
                }
                else
                {
                    _hasNextReward = true;
                }

                MainAnimator.gameObject.SetActive(true);
                AudioManagerEx.Play(8);
                break;

            case (int)AtariCode.REWARD_NOT_EXIST:
                MessageManager.YesMessage("無獎勵可領取");
                break;

            case (int)AtariCode.DATA_NOT_EXIST:
                MessageManager.YesMessage("資料錯誤");
                break;
        }
    }
}
