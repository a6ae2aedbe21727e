/*
 * Builds the column of currency buttons in the card shop and tracks which currency is selected.
 * When a button reports a click, it highlights that button, sets CardPackController.NowItemType
 * and asks the controller to switch the mall page only if the currency changed.
 */
using static Common.Data.Datas;
using System.Collections.Generic;
using UnityEngine;

public class TokensScroll : MonoBehaviour
{
    [HeavyDutyInspector.Comment("滑動軸", HeavyDutyInspector.CommentType.Info)]
    public RectTransform Content;

    [HeavyDutyInspector.Comment("元寶鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject GoldTokenBtn;
    
    [HeavyDutyInspector.Comment("戰旗鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject WarFlagTokenBtn;

    [HeavyDutyInspector.Comment("菁英幣鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject EliteTokenBtn;

    [HeavyDutyInspector.Comment("金球鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject Jade1TokenBtn;

    [HeavyDutyInspector.Comment("銀球鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject Jade2TokenBtn;

    [HeavyDutyInspector.Comment("銅球鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject Jade3TokenBtn;

    [HeavyDutyInspector.Comment("鐵球鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject Jade4TokenBtn;

    private CardPackController _cardPackController;
    private IList<BaseTokenBtn> _tokenBtns;
    private ResourceItemType _currentType = ResourceItemType.NONE;
    
    /// <summary>
    /// The currentType argument is not used, so nothing is selected until a click or
    /// IntoCardPackMessageExceptUpdatePage.
    /// </summary>
    public void Initial(CardPackController controller, bool isShowWarFlag, ResourceItemType currentType)
    {
        _cardPackController = controller;
        CreateTokenBtns(isShowWarFlag);
    }

    private void CreateTokenBtns(bool isShowWarFlag)
    {
        _tokenBtns = new List<BaseTokenBtn>();

        // The gold button is added under this object, not under Content, so it stays out of the
        // scrolling list and its layout.
        _tokenBtns.Add(gameObject.ExAddChild(this.GoldTokenBtn).GetComponent<BaseTokenBtn>());

        IList<GameObject> tokens = new List<GameObject>
        {
            Jade1TokenBtn,
            Jade2TokenBtn,
            Jade3TokenBtn,
            Jade4TokenBtn,
            EliteTokenBtn
        };

        if (isShowWarFlag)
        {
            // The war-flag button goes first when it is shown.
            tokens.Insert(0, WarFlagTokenBtn);
        }

        float orgPosY = -82;

        for (int i = 0; i < tokens.Count; i++)
        {
            GameObject token = Content.gameObject.ExAddChild(tokens[i]);
            // Rows sit 152 apart from -82. With the war flag shown, the six rows run from -82 down
            // to -842.
            token.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, orgPosY - 152 * i, 0);
            _tokenBtns.Add(token.GetComponent<BaseTokenBtn>());
        }

        // The height is 150 per row, so six rows give 900.
        Content.sizeDelta = new Vector2(0, 150 * tokens.Count);
    }

    /// <summary>
    /// Re-picking the current type does nothing. Otherwise it sets the static NowItemType and gives
    /// the highlight to the button whose Type matches.
    /// </summary>
    private void ChangeBtn(ResourceItemType type)
    {
        if (_currentType == type)
        {
            return;
        }

        _currentType = type;
        CardPackController.NowItemType = type;
        foreach (var token in _tokenBtns)
        {
            if (token.Type == _currentType)
            {
                token.Select();
            }
            else
            {
                token.Reject();
            }
        }
    }

	public void OnSendChangeCardPackMessage(object[] param)
    {
        // The change check must come before ChangeBtn, which overwrites _currentType.
        bool isChange = _currentType != (ResourceItemType)param[0];
        ChangeBtn((ResourceItemType)param[0]);
		if(isChange)
        {
            _cardPackController.ChangeMallType(_currentType);
        }
    }

    /// <summary>
    /// Moves the highlight and NowItemType without asking the controller to reload the page.
    /// </summary>
    public void IntoCardPackMessageExceptUpdatePage(ResourceItemType pageType)
    {
        ChangeBtn(pageType);
    }
}
