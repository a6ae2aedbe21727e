/*
 * Shows the daily activity points, the reward ladder and the task list, and claims ladder rewards.
 * Start fills each reward slot with the first item and point threshold of the matching activity
 * reward row. processProgress resets the slots, and GoToGetActivityData then fetches the score,
 * ladder and task counts with request 214. setActivityData and updateGetStatus turn those values
 * into the bar, the slot states and the remaining points. GoToGetRewardsData claims one reward
 * with request 215, advances the ladder locally and publishes to MainControl's ActivityReward
 * whether another reward can be claimed.
 */
using UnityEngine;
using System.Collections;
using Engine.Resource;
using Common.Settings;
using Common.Settings.Tables;
using System.Collections.Generic;
using UnityEngine.UI;
using Common.Event;
using static Common.Data.Datas;
using Engine.Net;
using Engine.Audio;
using Engine.Utility;
using Main;

public class MainActivityProgress : MonoBehaviour
{
    public MainActivityRewardItem[] Rewards;
    public Text[] TextPoints;
    public Text Text_point;
    public Text Text_need;
    public GameObject Btn_getRewards;

    private int nowLadder;
    private int nowPoint;
    private bool isGet;

    private Common.Settings.Tables.RewardTable.Row[] activitySetting;

    public InfiniteLayoutGroup RowContent;
    //獎勵
    public GameObject Bar;
    Json _rowdatas;

    private void Start()
    {
        // Without loaded settings nothing is set up, and activitySetting stays null.
        if(!Engine.Settings.SettingsManager.IsLoaded)
          return;

        activitySetting = SBSettings.Reward.GetActivityRewardRows();

        Btn_getRewards.SetActive(false);

        // Rewards, TextPoints and the activity reward rows are indexed together, so the rows and
        // TextPoints need at least Rewards.Length entries.
        for (int i = 0; i < Rewards.Length; i++ )
        {
            IResourceItem item = activitySetting[i].Items[0];
            var point = activitySetting[i].Param;
            TextPoints[i].text = point.ToString();
            Rewards[i].SetData(item);
        }
    }

    public void SetRowData(int index, GameObject go)
    {
        // Task entries are read one position ahead: row 0 reads entry 1, row 1 reads entry 2.
        Json data = _rowdatas[index + 1];
        go.GetComponent<MainActivityTargetItem>().SetData(index, (int)data);
    }

    public void processProgress()
    {
        // Claimed marks are cleared before the request so stale states do not show while it is
        // pending.
        this.clearAllitem();
        this.StartCoroutine(this.GoToGetActivityData());
    }

    private void clearAllitem()
    {
        for(int i = 0; i < Rewards.Length; i++)
        {
            Rewards[i].setGotReward(false);
        }
    }

    /// <summary>
    /// 活動獎勵進度請求
    /// </summary>
    /// <returns></returns>
    private IEnumerator GoToGetActivityData()//啟動任務清單
    {
        RID214Request req = new RID214Request();
        yield return NetManager.Send(req);
        if(req.Result == null)
        {
            DebugEx.LogError("rid214 is NULL");
            yield break;
        }

        if(req.Status == NetStatus.SUCCESS)
        {
            // score is the point total, ladder is the number of slots already claimed, and a
            // reward value of 1 means a reward can be claimed now.
            nowPoint = (int)req.Result["score"];
            nowLadder = (int)req.Result["ladder"];
            int getStatus = (int)req.Result["reward"];

            isGet = false;
            if(getStatus == 1)
            {
                isGet = true;
            }

            this.setActivityData();

            _rowdatas = req.Result["item"];

            // Rows are created only after a 0.3 second wait, with one row per task entry.
            yield return new WaitForSeconds(0.3f);
            RowContent.ChildCount = _rowdatas.Count;
        }
        else
        {
            //alert
            CommonMessage.createOkUI(Common.Settings.SBSettings.String[16190].Msg);
        }
    }

    Json debugItemData
    {
        get
        {
            var json = new Json();
            json["1"] = (Json)0;
            json["2"] = (Json)0;
            json["3"] = (Json)0;
            json["4"] = (Json)0;
            json["5"] = (Json)0;
            json["6"] = (Json)0;
            json["7"] = (Json)0;
            return json;
        }
    }

    /// <summary>
    /// 設置活動獎勵進度
    /// </summary>
    void setActivityData()
    {
        // Points are out of 100: for example, 45 points gives a fill of 0.45.
        float progress = ( nowPoint / 100.0f); // 表示積分/100滿
        Bar.GetComponent<Image>().fillAmount = progress;
        this.updateGetStatus();
        Text_point.text = nowPoint.ToString();
        Btn_getRewards.SetActive(isGet);

        //控制進度
        if(!isGet)
        {
            Text_need.text = this.getNextActivityScore().ToString();
        }
    }


    /// <summary>
    /// 設置活動獎勵領取狀態
    /// </summary>
    void updateGetStatus()
    {
        // Slots below nowLadder are marked claimed. Of the reached but unclaimed slots, only the
        // first shows as claimable and the rest have their status hidden; slots not yet reached
        // show as undone. With thresholds 20, 40, 60, 80 and 100, 65 points and ladder 1: slot 0
        // is claimed, slot 1 claimable, slot 2 hidden, and slots 3 and 4 undone.
        bool isDoneUnGetOnce = false;
        for (var i = 0; i < Rewards.Length; i++ )
        {
            if(i < nowLadder)
            {
                Rewards[i].setGotReward(true);
            }
            else
            {
                var point = activitySetting[i].Param;
                if(nowPoint >= point)
                {
                    // 只顯示一個可領獎，其餘都設未完成
                    if(!isDoneUnGetOnce)
                    {
                        isDoneUnGetOnce = true;
                        Rewards[i].setDoneUnGet(true);
                    }
                    else
                    {
                        Rewards[i].hideRewardStatus();
                    }
                }
                else
                {
                    Rewards[i].setUnDone(true);
                }
            }
        }
    }

    /// <summary>
    /// 獎勵進度探 描述文字下降
    /// </summary>
    int getNextActivityScore()
    {
        // Returns the points still needed for the next unclaimed slot, floored at 0, or 0 when
        // every slot is claimed. For example, threshold 40 with 25 points gives 15.
        int result = 0;
        if(nowLadder < Rewards.Length)
        {
            result = activitySetting[nowLadder].Param - nowPoint;
            if(result < 0)
                result = 0;
        }
        return result;
    }

    /// <summary>
    /// 取得每日任務活動總積分
    /// </summary>
    /// <returns></returns>
    int getTotalActivityScore()
    {
        // Sums base points times finish count for each task index up to the task entry count, so
        // it needs _rowdatas from a completed request.
        int score = 0;
        for (int i = 0, max = this._rowdatas.Count; i < max; i++)
        {
            score += Common.Settings.SBSettings.Reward.ActivityBasePoint(i)*Common.Settings.SBSettings.Reward.ActivityFinishTimes(i);
        }
        return score;
    }

    public void clickGetReward ()
    {
        AudioManagerEx.Play(AudioID.Click1);
        this.StartCoroutine(this.GoToGetRewardsData());
    }

    /// <summary>
    /// 領取獎勵
    /// </summary>
    /// <returns></returns>
    private IEnumerator GoToGetRewardsData()
    {
        RID215Request req = new RID215Request(Main.MainRewardType.ACTIVITY);
        yield return NetManager.Send(req);
        if(req.Result == null)
        {
            DebugEx.LogError("rid215 is NULL");
            yield break;
        }

        if(req.Status == NetStatus.SUCCESS)
        {
            Engine.Resource.ResourceManager.AddResourceItemsFromServer(req.Result["get"]);
            // Below the last slot, the claimed slot is marked and the ladder advances. Claiming
            // the last slot takes the else branch, which marks every slot claimed. With 5 slots,
            // ladder 3 moves to 4, and a claim at ladder 4 completes the ladder.
            if(nowLadder + 1 < this.Rewards.Length)
            {
                Rewards[nowLadder].setGotReward(true);
                ++nowLadder;
                int nextPoint = activitySetting[nowLadder].Param;
                // Another reward can be claimed at once when the points already reach the next
                // threshold.
                if(nowPoint >= nextPoint)
                {
                    isGet = true;
                }
                else
                {
                    isGet = false;
                    Text_need.text = this.getNextActivityScore().ToString();
                }

                // Publishing isGet updates ActivityReward listeners such as the building hint
                // effect.
                MainControl.Instance.ActivityReward.Value = isGet;
                Btn_getRewards.SetActive(isGet);
                this.updateGetStatus();
            }
            else // 已經完成
            {
                this.isGet = false;
                // Points are set to 100 so the bar shows full and updateGetStatus marks every slot
                // as claimed.
                nowPoint = 100;
                nowLadder = Rewards.Length;
                this.setActivityData();
                MainControl.Instance.ActivityReward.Value = false;
            }
        }
        else
        {
            int error;
            // Each known failure status maps to its own message id; any other status shows 16190.
            switch(req.Status)
            {
                case NetStatus.ACTIVITY_NO_ENOUGH_REWARD_POINT:
                    error = 16043;
                    break;
                case NetStatus.ACTIVITY_REWARD_IS_INVALID:
                    error = 16044;
                    break;
                case NetStatus.ACTIVITY_IS_GOT_REWARD:
                    error = 16045;
                    break;
                case NetStatus.ACTIVITY_REWARD_IS_FULL:
                    error = 16068;
                    break;
                default:
                    error = 16190;
                    break;
            }

            CommonMessage.createOkUI(Common.Settings.SBSettings.String[error].Msg);
        }
    }
}
