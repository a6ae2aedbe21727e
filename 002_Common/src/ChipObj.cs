/*
 * Card for one set of card fragments. It fills a small card, the name, a "count / needed" line and
 * the fragment kind icon from a ChipDB. It switches the background and the exchange buttons on
 * CanChange, and reports an exchange press to its parents.
 */
using UnityEngine;
using UnityEngine.UI;
using Common.Chip;
using Common.Chip.Enums;

public class ChipObj : BaseObj<ChipDB>
{
    [HeavyDutyInspector.Comment("要實例的卡片", HeavyDutyInspector.CommentType.Info)]
    public GameObject UICardSource;

    [HeavyDutyInspector.Comment("兌換鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIChangeBtn;

    [HeavyDutyInspector.Comment("不能兌換鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UICantChangeBtn;

    [HeavyDutyInspector.Comment("碎片名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIChipName;

    [HeavyDutyInspector.Comment("碎片種類(0:銀,1:金,2:獸銀,3:獸金)", HeavyDutyInspector.CommentType.Info)]
    public Image UIChipKind;

    public Sprite[] UIChipKindSource;

    [HeavyDutyInspector.Comment("目前碎片資訊", HeavyDutyInspector.CommentType.Info)]
    public Text UIChipCountInfo;

    [HeavyDutyInspector.Comment("背景1(0:灰,1:紅)", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] UIBackground;

    public SmallCard UICard { get; private set; }
    
    void Awake()
    {
        // Reuses a CardInfo child under card/card_position if one exists, and only creates it from
        // UICardSource when none does. With no card_position, UICard stays null and the later
        // setup and clear calls would use it.
        Transform cardTrans = transform.FindChild("card/card_position");
        if (cardTrans != null && cardTrans.FindChild("CardInfo") == null)
        {
            UICard = cardTrans.gameObject.ExAddChild(UICardSource, "CardInfo").GetComponent<SmallCard>();
        }
        else if (cardTrans != null)
        {
            UICard = cardTrans.FindChild("CardInfo").GetComponent<SmallCard>();
        }
    }

    /// <summary>
    /// The info must be filled before the status, and both read _info.
    /// </summary>
    protected override void InitialCardInfo()
    {
        InitialChipInfo();
        InitialChipStatus();
    }

    protected override void ClearCardInfo()
    {
        UICard.Clear();
        ClearUI(UIChipName);
        ClearUI(UIChipCountInfo);
        ClearUI(UIChipKind);
    }

    protected void InitialChipInfo()
    {
        UICard.ResetCard(_info);
        SetTextContent(UIChipName, _info.Name);
        // For example, 7 fragments held and 10 needed shows "7 / 10".
        SetTextContent(UIChipCountInfo, string.Format("{0} / {1}", _info.Count, _info.Chip));
        SetChipKind(_info.Kind);
    }

    /// <summary>
    /// Sprite index 0 is silver, 1 gold, 2 DUCK silver and 3 DUCK gold. NONE falls back to index 0,
    /// so UIChipKindSource needs at least four sprites.
    /// </summary>
    public void SetChipKind(ChipKind kind)
    {
        if(null == UIChipKind)
        {
            return;
        }
        int sourceIndex = 0;
        switch (kind)
        {
            case ChipKind.SILVER:
                sourceIndex = 0;
                break;
            case ChipKind.GOLD:
                sourceIndex = 1;
                break;
            case ChipKind.GOD_MONSTER_SILVER:
                sourceIndex = 2;
                break;
            case ChipKind.GOD_MONSTER_GOLD:
                sourceIndex = 3;
                break;
        }
        SetImageSprite(UIChipKind, UIChipKindSource[sourceIndex], true);
    }

    /// <summary>
    /// Does nothing unless exactly two backgrounds are set. Index 1 and the exchange button show
    /// when the fragments can be exchanged, and index 0 and the disabled button show otherwise.
    /// </summary>
    public void InitialChipStatus()
    {
        if(null == UIBackground)
        {
            return;
        }
        if(2 != UIBackground.Length)
        {
            return;
        }
        if(_info.CanChange())
        {
            UIBackground[0].SetActive(false);
            UIBackground[1].SetActive(true);
            UIChangeBtn.SetActive(true);
            UICantChangeBtn.SetActive(false);
        }
        else
        {
            UIBackground[0].SetActive(true);
            UIBackground[1].SetActive(false);
            UIChangeBtn.SetActive(false);
            UICantChangeBtn.SetActive(true);
        }
    }

    public void OnSendChangeChip()
    {
		if(null == _info)
		{
			return;
		}
        // Passes the ChipDB to any parent that has OnSendChangeChipMessage.
        SendMessageUpwards("OnSendChangeChipMessage", new object[] {_info}, SendMessageOptions.DontRequireReceiver);
    }
}
