/*
 * Fills one invite-reward row from the InviteRewardData in _info. It draws the configured reward
 * icons into the slot objects, then sets the condition text and the visible parts from the
 * IsCanReceive and IsAchieved flags. The button handler sends the entry's Id up the hierarchy as a
 * message, so a parent component carries out the claim.
 */
using System;
using Common.Settings;
using Engine.Datas;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using static Common.Data.Datas;

public class InviteRewardItems : BaseObj<InviteRewardData>
{
    [HeavyDutyInspector.Comment("獎勵", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] rewards; 
    [HeavyDutyInspector.Comment("獎勵條件", HeavyDutyInspector.CommentType.Info)]
    public Text UICondition;

    protected override void InitialCardInfo()
    {
        // Rewards beyond the number of slots are skipped, and slots beyond the reward count keep
        // their old children.
        var rewardItem = SBSettings.InviteReward[_info.Id].Items;
        for (var i = 0; i < rewardItem.Length; i++)
        {
            if (i < rewards.Length)
            {
                rewards[i].transform.ExRemoveAllChildren();
                rewardItem[i].AddResourceIconObj(rewards[i]);
            }
        }

        // There are three states. Claimable shows one fixed string. Not yet reached appends
        // progress formatted with NowPeople and NeedPeople, for example 3 of 5. Reached but not
        // claimable shows Tip alone.
        if (_info.IsCanReceive)
        {
            SetTextContent(UICondition, string.Format(SBSettings.String[5609].Msg));
        }
        else if(!_info.IsAchieved)
        {
            SetTextContent(UICondition, _info.Tip + string.Format(SBSettings.String[5610].Msg, _info.NowPeople, _info.NeedPeople));
        }
        else
        {
            SetTextContent(UICondition, _info.Tip);
        }

        transform.ExBindGameObject("ReceiveLabel").SetActive(_info.IsCanReceive);
        transform.ExBindGameObject("Button_Enter").SetActive(_info.IsCanReceive);
        transform.ExBindGameObject("Frame").SetActive(_info.IsCanReceive);
        transform.ExBindGameObject("InviteRewardItems").SetActive(!_info.IsCanReceive);
        transform.ExBindGameObject("AchieveLabel").SetActive(_info.IsAchieved && !_info.IsCanReceive);
        transform.ExBindGameObject("ConditionMask").SetActive((_info.IsAchieved && !_info.IsCanReceive) ? true : false);
    }

    public void OnSendReceiveInviteReward()
    {
        SendMessageUpwards("OnSendReceiveInviteRewardMessage", 
            new object[] { _info.Id}, SendMessageOptions.DontRequireReceiver);
    }
}
