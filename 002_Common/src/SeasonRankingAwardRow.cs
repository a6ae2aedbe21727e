/*
 * Fills one reward row with a background sprite, a color, a title and item icons.
 */
using Common.Data;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using Engine.Settings;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public class SeasonRankingAwardRow : MonoBehaviour
{
    [Comment("背景圖")]
    public Image BgImg;

    [Comment("背景顏色")]
    public Image BgColor;

    [Comment("獎勵抬頭")]
    public Text TxTitle;

    [Comment("獎勵列表")]
    public GameObject[] ItemContainers;

    public void SetData(Sprite bg, Color bgColor, string title, IResourceItem[] items)
    {
        BgImg.sprite = bg;
        BgColor.color = bgColor;
        TxTitle.text = title;
        // Every container is emptied first, then item i's icon goes into container i. There must
        // be no more items than containers, and leftover containers stay empty.
        for (int i = 0; i < ItemContainers.Length; i++)
            ItemContainers[i].transform.ExRemoveAllChildren();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].AddResourceIconObj(ItemContainers[i]);
        }
    }
}
