/*
 * Fills the section header and card slots. On each current-section change it sets the chapter
 * label, the "chapter-section" label and the section name. It also passes each slot its card id
 * from settings and its collected flag. The cards are created once in Awake, one per entry in
 * CardsPoints. A long-press message builds a PlayerBase list from all shown cards and opens the
 * big card panel at the pressed card.
 */
using UnityEngine;
using UnityEngine.UI;
using HeavyDutyInspector;
using System.Collections.Generic;
using Common.Players;
using Common.Players.Enums;

public class DoorChooseDoorSectionMenu : MonoBehaviour
{
    #region inspector

    [Comment("章數", CommentType.Info)]
    public Text TxChapterNum;

    [Comment("章-節", CommentType.Info)]
    public Text TxChapterSectionNum;

    [Comment("小節名稱", CommentType.Info)]
    public Text TxSectionName;

    [Comment("卡片資源", CommentType.Info)]
    public GameObject CardSource;

    [Comment("卡片位置", CommentType.Info)]
    public GameObject[] CardsPoints;

    #endregion

    #region filed

    private DoorSectionCard[] _cards;
    private static readonly  int CARD_COUNT = 4;

    #endregion

    void Awake()
    {
        // HasCollect holds MAX_COLLECT_COUNT (4) entries, so the index lookups below expect at
        // most that many points.
        _cards = new DoorSectionCard[CardsPoints.Length];

        for (var i = 0; i < CardsPoints.Length; i++)
        {
            var card = CardsPoints[i].ExAddChild(CardSource);
            _cards[i] = card.GetComponent<DoorSectionCard>();
        }
    }

    void OnEnable()
    {
        // 當小節資料進入呼叫
        DoorNewData.CurrentSection.AddListener(this, sectionData =>
        {
            if (sectionData == null)
                return;

            var sectionSettings = sectionData.Settings;

            // The 0-based indices are shown 1-based: chapter index 2 with section index 0 gives
            // "第3章" and "3-1".
            TxChapterNum.text = "第{1}章".ExCombineString(sectionData.ChapterIndex + 1);
            TxChapterSectionNum.text = "{1}-{2}".ExCombineString(sectionData.ChapterIndex + 1, sectionData.SectionIndex + 1);
            TxSectionName.text = sectionSettings.Name;

            for (var i = 0; i < _cards.Length; i++)
            {
                // Settings number cards from 1, so slot i reads GetCard(i + 1) and HasCollect[i].
                _cards[i].SetData(sectionSettings.GetCard(i + 1), sectionData.HasCollect[i]);
            }

        });
    }

    void OnDisable()
    {
        DoorNewData.CurrentSection.RemoveAllListeners(this);
    }

    /// <summary>
    /// Reapplies the current section's cards, so collected flags changed in place (as SetCollect
    /// does) show without a section change.
    /// </summary>
    public void RefreshCollects()
    {
        var sectionData = DoorNewData.CurrentSection.Value;
        var sectionSettings = sectionData.Settings;

        for (var i = 0; i < _cards.Length; i++)
        {
            _cards[i].SetData(sectionSettings.GetCard(i + 1), sectionData.HasCollect[i]);
        }
    }

    public void OnSendLongPressCardMessage(object[] param)
    {
        // The card id is parsed from the string form of the first parameter.
        int senderCardId = int.Parse(param[0].ToString());
        PlayerBase senderPlayerBase = null;

        IList<PlayerBase> playerList = new List<PlayerBase>();
        for (int i = 0; i < _cards.Length; ++i)
        {
            var playerBase = new PlayerBase(_cards[i].CardID);
            playerList.Add(playerBase);
            // If no shown card matches the id, senderPlayerBase stays null when passed to the
            // panel.
            if (playerBase.CardId == senderCardId)
            {
                senderPlayerBase = playerBase;
            }
        }
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByPlayerBase(playerList, senderPlayerBase));
    }
}
