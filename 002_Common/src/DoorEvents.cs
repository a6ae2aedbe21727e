/*
 * Plays the animation for a door event and grants its items. Only the first item chooses the
 * animation. A player card of EXP type uses the reward popup, other player cards use the sage
 * popup, and every other type uses the reward popup. All items are granted and the sound is played
 * before the animation coroutine starts, so granting does not wait for the popup to close.
 */
using static Common.Data.Datas;
using Engine.Datas;
using Engine.Resource;
using HeavyDutyInspector;
using UnityEngine;
using System.Collections;

public class DoorEvents : MonoBehaviour
{
    [Comment("獎勵事件", CommentType.Info)]
    public DoorEventsGetRewards GetRewards;

    [Comment("賢者事件", CommentType.Info)]
    public DoorEventsGetPlayers GetPlayers;

    private void Awake()
    {
        GetRewards.SetActive(false);
        GetPlayers.SetActive(false);
    }

    public IEnumerator ShowEvents(IResourceItem[] items, bool autoMode)
    {
        DebugEx.Log("事件獎勵:", items.ExJoin(","));

        IEnumerator eventRoutine = null;
        float playSpeed = autoMode ? DoorChooseDoor.AUTO_SPEED : DoorChooseDoor.NORMAL_SPEED;
        // items must have at least one element. Any later items are granted but are not shown.
        IResourceItem item = items[0];
        switch (item.ResourceType)
        {
            case ResourceItemType.PLAYER_CARD:
                var player = item as Common.Players.PlayerDB;
                if (player.Type == Common.Players.Enums.PlayerType.EXP)
                {
                    eventRoutine = GetRewards.ShowGetReward(item, playSpeed);
                }
                else
                {
                    eventRoutine = GetPlayers.ShowGetPlayer(player, playSpeed);    
                }
                break;
            default:
                eventRoutine = GetRewards.ShowGetReward(item, playSpeed);
                break;
        }
        ResourceManager.AddResourceItems(items);

        AudioManagerEx.Play(AudioID.GetAndPay);

        yield return StartCoroutine(eventRoutine);
    }
}
