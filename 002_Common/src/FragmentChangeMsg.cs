/*
 * Confirmation dialog that exchanges chips for a card, reading the selected ChipDB from the
 * FragmentController stage. Each show resets the card preview and fills the owned and needed chip
 * icons and counts. Silver and gold chips can be topped up with universal chips of the same tier,
 * so their layout shows the universal panel. God-monster chips have no universal part, so that
 * panel is hidden and the normal panel shifted down. The computed _usedChipNum and
 * _usedUniversalChipNum are what OnEnter passes to FragmentController.OnChange, while OnCancel
 * calls OnCancelChange.
 */
using Common.Chip;
using Common.Chip.Enums;
using static Common.Data.Datas;
using Common.Settings;
using Engine.Stage;
using HeavyDutyInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FragmentChangeMsg : BaseStage
{
    [Comment("兌換按鈕", CommentType.Info)]
    public Button ChangeBtn;

    /// <summary>
    /// Index order must match the indices read in SetPlayerChipInfo (0, 1) and
    /// SetGodMonsterChipInfo (2, 3).
    /// </summary>
    [Comment("碎片種類(0:銀,1:金,2:獸銀,3:獸金)", CommentType.Info)]
    public Sprite[] ChipKindSource;

    [Comment("萬用碎片種類(0:銀,1:金)", CommentType.Info)]
    public Sprite[] UniversalChipKindSource;

    [Comment("武將碎片資訊介面", CommentType.Info)]
    public GameObject NormalChipInfoPanel;

    [Comment("萬用碎片資訊介面", CommentType.Info)]
    public GameObject UniversalChipInfoPanel;

    [Comment("擁有碎片", CommentType.Info)]
    public Image HaveChip;

    [Comment("持有碎片數量", CommentType.Info)]
    public Text HaveChipNum;

    [Comment("持有碎片說明", CommentType.Info)]
    public Text HaveChipInfo;

    [Comment("擁有萬用碎片", CommentType.Info)]
    public Image HaveUniversalChip;

    [Comment("持有萬用碎片數量", CommentType.Info)]
    public Text HaveUniversalChipNum;

    [Comment("持有萬用碎片說明", CommentType.Info)]
    public Text HaveUniversalChipInfo;

    [Comment("需要碎片", CommentType.Info)]
    public Image NeedChip;

    [Comment("需要碎片說明", CommentType.Info)]
    public Text NeedChipInfo;

    [Comment("需要萬用碎片", CommentType.Info)]
    public Image NeedUniversalChip;

    [Comment("需要萬用碎片說明", CommentType.Info)]
    public Text NeedUniversalChipInfo;

    [Comment("兌換訊息", CommentType.Info)]
    public Text ChangeInfo;

    /// <summary>
    /// Looked up in AwakeStage; if it is missing, AwakeStage returns early and skips the other
    /// checks, the card lookup, positioning and deactivation.
    /// </summary>
    private FragmentController _fragmentController;

    private SmallCard _Card;

    /// <summary>
    /// Set by the Set*ChipInfo methods during ShowStage and read by OnEnter, so they hold the
    /// amounts of the last shown chip.
    /// </summary>
    private int _usedChipNum;

    private int _usedUniversalChipNum;

    //------------------------------------------------------------------------------------------
    // Function
    //------------------------------------------------------------------------------------------  
    #region Function

    public override void AwakeStage()
    {
        base.AwakeStage();

        _fragmentController = (FragmentController)StageManager.GetStage(SID.FragmentController);
        if (_fragmentController == null)
        {
            DebugEx.LogError("FragmentChangeMsg : FragmentController is Not Find");
            return;
        }
        if (NormalChipInfoPanel == null)
        {
            DebugEx.LogError("FragmentChangeMsg : NormalChipInfoPanel is Not Find");
        }
        if (UniversalChipInfoPanel == null)
        {
            DebugEx.LogError("FragmentChangeMsg : UniversalChipInfoPanel is Not Find");
        }
        if (ChangeBtn == null)
        {
            DebugEx.LogError("FragmentChangeMsg : ChangeBtn is Not Find");
        }
        if (HaveChip == null)
        {
            DebugEx.LogError("FragmentChangeMsg : HaveChip is Not Find");
        }
        if (HaveChipInfo == null)
        {
            DebugEx.LogError("FragmentChangeMsg : HaveChipInfo is Not Find");
        }
        if (HaveChipNum == null)
        {
            DebugEx.LogError("FragmentChangeMsg : HaveChipNum is Not Find");
        }
        if (HaveUniversalChip == null)
        {
            DebugEx.LogError("FragmentChangeMsg : HaveUniversalChip is Not Find");
        }
        if (HaveUniversalChipInfo == null)
        {
            DebugEx.LogError("FragmentChangeMsg : HaveUniversalChipInfo is Not Find");
        }
        if (HaveUniversalChipNum == null)
        {
            DebugEx.LogError("FragmentChangeMsg : HaveUniversalChipNum is Not Find");
        }
        if (NeedChip == null)
        {
            DebugEx.LogError("FragmentChangeMsg : NeedChip is Not Find");
        }
        if (NeedChipInfo == null)
        {
            DebugEx.LogError("FragmentChangeMsg : NeedChipInfo is Not Find");
        }
        if (NeedUniversalChip == null)
        {
            DebugEx.LogError("FragmentChangeMsg : NeedUniversalChip is Not Find");
        }
        if (NeedUniversalChipInfo == null)
        {
            DebugEx.LogError("FragmentChangeMsg : NeedUniversalChipInfo is Not Find");
        }
        if (ChangeInfo == null)
        {
            DebugEx.LogError("FragmentChangeMsg : ChangeInfo is Not Find");
        }

        // The preview card is found under the child path card0/card_position and must be a
        // SmallCard.
        _Card = (SmallCard)CardEditor.Method.CardEditorMethod.GetCardComponent(transform.ExBindTransform("card0/card_position"));
        if (_Card == null)
        {
            DebugEx.LogError("FragmentChangeMsg : _Card is Not Find");
        }

        transform.localPosition = Vector3.zero;

        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Contents are rebuilt on every show from the controller's current SelectChipInfo.
        UpdateInfo();

        gameObject.SetActive(true);

        yield break;
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    private void UpdateInfo()
    {
        _Card.ResetCard(_fragmentController.SelectChipInfo);
        ResetChipInfo(_fragmentController.SelectChipInfo);
    }


    private void ResetChipInfo(ChipDB data)
    {
        // Kinds outside these four leave the previous panel contents in place; CanChange alone
        // decides the button state and the prompt text.
        switch (data.Kind)
        {
            case ChipKind.SILVER:
            case ChipKind.GOLD:
                SetPlayerChipInfo(data);
                break;
            case ChipKind.GOD_MONSTER_SILVER:
            case ChipKind.GOD_MONSTER_GOLD:
                SetGodMonsterChipInfo(data);
                break;
        }

        if (data.CanChange())
        {
            ChangeBtn.interactable = true;
            ChangeInfo.text = "是否要用以下資源兌換?";
        }
        else
        {
            ChangeBtn.interactable = false;
            ChangeInfo.text = "碎片不足，無法兌換";
        }
    }

    private void SetPlayerChipInfo(ChipDB data)
    {
        Sprite chipSprite = null;
        Sprite universalChipSprite = null;
        int universalChipNum = 0;
        string universalName = string.Empty;
        switch (data.Kind)
        {
            case ChipKind.SILVER:
                chipSprite = ChipKindSource[0];
                universalChipSprite = UniversalChipKindSource[0];
                // Owned universal chips of the matching tier; gold uses ChipData.GoldCount.
                universalChipNum = ChipData.SilverCount;
                universalName = SBSettings.String[60002].Msg;
                break;
            case ChipKind.GOLD:
                chipSprite = ChipKindSource[1];
                universalChipSprite = UniversalChipKindSource[1];
                universalChipNum = ChipData.GoldCount;
                universalName = SBSettings.String[60001].Msg;
                break;
        }

        SetChipText(HaveChipNum, data.Count.ToString());
        SetChipText(HaveUniversalChipNum, universalChipNum.ToString());
        SetChipText(HaveChipInfo, data.ChipName);
        SetChipText(HaveUniversalChipInfo, universalName);
        SetChipImageSprite(HaveChip, chipSprite);
        SetChipImageSprite(HaveUniversalChip, universalChipSprite);


        SetChipImageSprite(NeedChip, chipSprite);
        SetChipImageSprite(NeedUniversalChip, universalChipSprite);
        if (data.CanChange())
        {
            // Uses owned chips up to data.Chip and covers the rest with universal chips: with Chip
            // 10 and Count 7 this gives 7 and 3, and with Count 12 it gives 10 and 0.
            _usedChipNum = data.Count;
            if (_usedChipNum > data.Chip)
            {
                _usedChipNum = data.Chip;
            }
            _usedUniversalChipNum = data.Chip - _usedChipNum;

            SetChipText(NeedChipInfo, string.Format("{0}x{1}", data.ChipName, _usedChipNum));
            SetChipText(NeedUniversalChipInfo, string.Format("{0}x{1}", universalName, _usedUniversalChipNum));
        }
        else
        {
            _usedChipNum = data.Count;
            // Universal use is capped by both UniChip and what is owned; with Chip 10, Count 4, 5
            // owned and UniChip 3, it uses 3 and still needs 3.
            if (universalChipNum >= data.UniChip)
            {
                _usedUniversalChipNum = data.UniChip;
            }
            else
            {
                _usedUniversalChipNum = universalChipNum;
            }

            int needChipNum = data.Chip - _usedChipNum - _usedUniversalChipNum;

            SetChipText(NeedChipInfo, string.Format(SBSettings.String[60005].Msg, data.ChipName, _usedChipNum) + string.Format(SBSettings.String[60006].Msg, needChipNum));
            SetChipText(NeedUniversalChipInfo, string.Format(SBSettings.String[60005].Msg, universalName,   _usedUniversalChipNum));
        }

        // Normal panel at the origin with the universal panel visible, the opposite of the
        // god-monster layout.
        NormalChipInfoPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        UniversalChipInfoPanel.SetActive(true);
    }

    private void SetGodMonsterChipInfo(ChipDB data)
    {
        Sprite chipSprite = null;
        switch (data.Kind)
        {
            case ChipKind.GOD_MONSTER_SILVER:
                chipSprite = ChipKindSource[2];
                break;
            case ChipKind.GOD_MONSTER_GOLD:
                chipSprite = ChipKindSource[3];
                break;
        }

        SetChipText(HaveChipNum, data.Count.ToString());
        SetChipText(HaveUniversalChipNum, string.Empty);
        SetChipText(HaveChipInfo, data.ChipName);
        SetChipText(HaveUniversalChipInfo, string.Empty);
        SetChipImageSprite(HaveChip, chipSprite);
        SetChipImageSprite(HaveUniversalChip, null);

        SetChipImageSprite(NeedChip, chipSprite);
        SetChipImageSprite(NeedUniversalChip, null);
        if (data.CanChange())
        {
            // Capped at data.Chip, with no universal chips involved.
            _usedChipNum = data.Count;
            if (_usedChipNum > data.Chip)
            {
                _usedChipNum = data.Chip;
            }
            _usedUniversalChipNum = 0;

            SetChipText(NeedChipInfo, string.Format("{0}x{1}", data.ChipName, _usedChipNum));
            SetChipText(NeedUniversalChipInfo, string.Empty);
        }
        else
        {
            _usedChipNum = data.Count;
            _usedUniversalChipNum = 0;

            // The shortfall is just data.Chip minus Count, as no universal chips count here; Chip
            // 10 and Count 6 show 4 still needed, in red rich text.
            int needChipNum = data.Chip - _usedChipNum - _usedUniversalChipNum;

            SetChipText(NeedChipInfo, string.Format("{0}x{1}<color=#F53939>(尚須{2})</color>", data.ChipName, _usedChipNum, needChipNum));
            SetChipText(NeedUniversalChipInfo, string.Empty);
        }

        // Moves the normal panel down 23 units and hides the universal panel, which has nothing to
        // show.
        NormalChipInfoPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -23f);
        UniversalChipInfoPanel.SetActive(false);
    }

    private void SetChipText(Text text, string str)
    {
        // A null or empty string hides the text object, which is how the unused universal labels
        // disappear.
        if (!str.ExIsNullOrEmpty())
        {
            text.text = str;
            text.gameObject.SetActive(true);
        }
        else
        {
            text.gameObject.SetActive(false);
        }
    }
    private void SetChipImageSprite(Image image, Sprite sprite)
    {
        // A null sprite hides the image; otherwise SetNativeSize resizes it to the sprite's pixel
        // size.
        if (sprite != null)
        {
            image.sprite = sprite;
            image.SetNativeSize();
            image.gameObject.SetActive(true);
        }
        else
        {
            image.gameObject.SetActive(false);
        }
    }

    #endregion

    public void OnEnter()
    {
        // Forwards the amounts computed at show time, so the counts are not re-read at the moment
        // of confirmation.
        _fragmentController.OnChange(_usedChipNum, _usedUniversalChipNum);
    }

    public void OnCancel()
    {
        _fragmentController.OnCancelChange();
    }

    //卡片長按
    void OnSendLongPressCardMessage(object[] param)
    {
        // A long press opens the big card panel with a one-element list holding the pressed card's
        // CardId.
        IList<int> cideList = new List<int>() { ((MinCard)param[0]).Info.CardId };
        CoroutineEx.StartCoroutine(BigCardPanel.ShowByCId(cideList, cideList[0]));
    }

}
