/*
 * Drives the small player card UI from the card in _info: InitialCardInfo pushes camp, quality,
 * status, expectation, potential, type, name, level and born into their images and texts, and
 * ClearCardInfo resets the same widgets. Each setter maps an enum or star count to an index in a
 * sprite array assigned in the inspector, so those arrays must follow the orders the attributes
 * give. Status, expectation, potential and type icons are shown only for fielders or cards whose
 * TypeId is 0; other cards have them cleared. The card asks its base for BIG-size images.
 */
using UnityEngine;
using UnityEngine.UI;

using HeavyDutyInspector;
using Engine.Datas;
using Common.Players;
using Common.Players.Enums;
using Settings = Common.Settings.SBSettings;

/// <summary>
/// 小卡圖片
/// </summary>
public class SmallCard : MinCard
{
    [Comment("卡片強度 (0:鐵,1:銅,2:銀,3:金,4:彩)", CommentType.Info)]
    public Image UIQuality = null;
    /// <summary>
    /// Indexed 0 to 4 by star band in SetQuality, so it needs five sprites.
    /// </summary>
    public Sprite[] UIQualitySource;

    public Image UIQualityBg = null;
    /// <summary>
    /// Slot 0 is the gold background and slot 1 the silver one.
    /// </summary>
    public Sprite[] UIQualityBgSource;
    
    [Comment("卡片國家 (0魏,1蜀,2吳,3其他,4漢)", CommentType.Info)]
    public Image UICamp = null;
    public Sprite[] UICampSource;
    
    [Comment("卡片狀態 (0:極差,1:差,2:普通,3:佳,4:極佳)", CommentType.Info)]
    public Image UIStatus = null;
    public Sprite[] UIStatusSource;
    
    [Comment("卡片明日狀態 (0:上,1:平,2:下)", CommentType.Info)]
    public Image UIExpect = null;
    public Sprite[] UIExpectSource;
    
    [Comment("卡片成長率 (0:D,1:D+,2:C,3:C+,4:B,5B+,6:A,7:A+,8:S,9:?)", CommentType.Info)]
    public Image UIPotential = null;
    /// <summary>
    /// Needs ten entries: slots 0 to 8 follow the potential enum value minus one, and slot 9 is
    /// used when potential is NONE.
    /// </summary>
    public Sprite[] UIPotentialSource;
    
    [Comment("卡片球員類型 (0:投手,1:野手,2:肥料,3:轉生)", CommentType.Info)]
    public Image UIType = null;
    public Sprite[] UITypeSource;
    
    [Comment("卡片姓名", CommentType.Info)]
    public Text UIName = null;

    [Comment("卡片等級", CommentType.Info)]
    public Text UILevel = null;

    [Comment("卡片轉生次數", CommentType.Info)]
    public Text UIBorn = null;

    [Comment("34星特效", CommentType.Info)]
    public GameObject EffectStar34 = null;

    [Comment("56星特效", CommentType.Info)]
    public GameObject EffectStar56 = null;

    [Comment("先發遮罩(是否先發)", CommentType.Info)]
    public GameObject StarterMask = null;

    public override PlayerImageSize ImageSize { get { return PlayerImageSize.BIG; } }

    protected override void InitialCardInfo()
    {
        // Base setup runs first, then this card's own widgets are filled; the format strings
        // prefix level with "Lv." and born with "G".
        base.InitialCardInfo();
        SetCamp(_info.Camp);
        SetQuality();
        SetStatus(_info.Status);
        SetExpect(_info.Expect);
        SetPotential(_info.Potential);
        SetType(_info.Type);
        SetName(_info.Name, "{0}");
        SetLevel(_info.Level, "Lv.{0}");
        SetBorn(_info.Born, "G{0}");
    }

    protected override void ClearCardInfo()
    {
        base.ClearCardInfo();
        ClearCamp();
        ClearStatus();
        ClearQuality();
        ClearExpect();
        ClearPotential();
        ClearType();
        ClearName();
        ClearLevel();
        ClearBorn();
    }

    public virtual void SetCamp(PlayerCamp camp)
    {
        if (UICamp == null)
        {
            return;
        }
        // A camp outside the five cases keeps index 0 and shows the first camp sprite.
        int index = 0;
        switch (camp)
        {
            case PlayerCamp.WEI:
                index = 0;
                break;
            case PlayerCamp.SHU:
                index = 1;
                break;
            case PlayerCamp.WU:
                index = 2;
                break;
            case PlayerCamp.OTHER:
                index = 3;
                break;
            case PlayerCamp.HAN:
                index = 4;
                break;
            default:
                break;
        }
        SetImageSprite(UICamp, UICampSource[index]);
    }

    public virtual void ClearCamp()
    {
        ClearUI(UICamp);
    }

    public virtual void SetQuality()
    {
        if (UIQuality == null)
        {
            return;
        }
        int index = 0;
        // Both star effects are hidden first so that reusing a card does not keep an effect from
        // its earlier data; the matching band then turns one back on.
        EffectStar34.SetActive (false);
        EffectStar56.SetActive(false);
        // Stars map to bands: 1→0, 2→1, 3–4→2, 5–6→3, 7→4; any other count falls back to 0.
        switch (_info.Star)
        {
            case 1:
                index = 0;
                break;
            case 2:
                index = 1;
                break;
            case 3:
            case 4:
                index = 2;
                // The 3–4 star effect needs a non-EXP card whose potential is at least A or is
                // NONE.
                EffectStar34.SetActive (_info.Type != PlayerType.EXP && (_info.Potential >= PlayerPotential.A || _info.Potential == PlayerPotential.NONE));
                break;
            case 5:
            case 6:
                index = 3;
				EffectStar56.SetActive (_info.Type != PlayerType.EXP);
                break;
            case 7:
                index = 4;
                break;
            default:
                break;
        }
        SetImageSprite(UIQuality, UIQualitySource[index]);

        // Only gold and silver quality have a background; any other quality hides the background
        // object.
        if (_info.Quality == PlayerQuality.GOLD)
        {
            SetImageSprite(UIQualityBg, UIQualityBgSource[0], false);
        }
        else if (_info.Quality == PlayerQuality.SILVER)
        {
            SetImageSprite(UIQualityBg, UIQualityBgSource[1], false);
        }
        else
        {
            UIQualityBg.gameObject.SetActive(false);
        }

    }

    public virtual void ClearQuality()
    {
        ClearUI(UIQuality);
    }

    public virtual void SetStatus(PlayerStatus status)
    {
        if (UIStatus == null)
        {
            return;
        }

        // Status is shown only for fielders or TypeId 0; every other card falls through to a
        // cleared sprite with its parent hidden.
        if (_info.Type == PlayerType.FIELDER || _info.TypeId == 0)
        {
            switch (status)
            {
                // NONE leaves the switch and so ends in the hidden state below.
                case PlayerStatus.NONE:
                    break;
                case PlayerStatus.VERY_BAD:
                case PlayerStatus.BAD:
                case PlayerStatus.NORMAL:
                case PlayerStatus.GOOD:
                case PlayerStatus.VERY_GOOD:
                    // Sprite index is the enum value minus one; for example, a status whose value
                    // is 1 uses slot 0.
                    SetImageSprite(UIStatus, UIStatusSource[(int)status - 1]);
                    UIStatus.transform.parent.gameObject.SetActive(true);
                    return;
            }
        }
        SetImageSprite(UIStatus, null);
        UIStatus.transform.parent.gameObject.SetActive(false);
    }

    public virtual void ClearStatus()
    {
        ClearUI(UIStatus);
    }

    public virtual void SetExpect(PlayerExpect expect)
    {
        if (UIExpect == null)
        {
            return;
        }

        if (_info.Type == PlayerType.FIELDER || _info.TypeId == 0)
        {
            switch (expect)
            {
                case PlayerExpect.NONE:
                    break;
                case PlayerExpect.UP:
                case PlayerExpect.STAY:
                case PlayerExpect.DOWN:
                    // Same value-minus-one indexing as status, over the three expectation values.
                    SetImageSprite(UIExpect, UIExpectSource[(int)expect - 1]);
                    UIExpect.transform.parent.gameObject.SetActive(true);
                    return;
            }
        }
        SetImageSprite(UIExpect, null);
        UIExpect.transform.parent.gameObject.SetActive(false);
    }

    public virtual void ClearExpect()
    {
        ClearUI(UIExpect);
    }

    public virtual void SetPotential(PlayerPotential potential)
    {
        if (UIPotential == null)
        {
            return;
        }

        if (_info.Type == PlayerType.FIELDER || _info.TypeId == 0)
        {
            switch (potential)
            {
                case PlayerPotential.NONE:
                    // A card with no potential gets the dedicated last sprite instead of being
                    // cleared.
                    SetImageSprite(UIPotential, UIPotentialSource[9]);
                    return;
                case PlayerPotential.D:
                case PlayerPotential.D_PLUS:
                case PlayerPotential.C:
                case PlayerPotential.C_PLUS:
                case PlayerPotential.B:
                case PlayerPotential.B_PLUS:
                case PlayerPotential.A:
                case PlayerPotential.A_PLUS:
                case PlayerPotential.S:
                    SetImageSprite(UIPotential, UIPotentialSource[(int)potential - 1]);
                    return;
            }
        }
        SetImageSprite(UIPotential, null);
    }

    public virtual void ClearPotential()
    {
        ClearUI(UIPotential);
    }

    public virtual void SetType(PlayerType type)
    {
        if (UIType == null)
        {
            return;
        }

        if (_info.Type == PlayerType.FIELDER || _info.TypeId == 0)
        {
            // After the same gate as status, pitcher maps to slot 0 and fielder to slot 1; any
            // other type clears the sprite.
            switch (type)
            {
                case PlayerType.PITCHER:
                    SetImageSprite(UIType, UITypeSource[0]);
                    return;
                case PlayerType.FIELDER:
                    SetImageSprite(UIType, UITypeSource[1]);
                    return;
            }
        }
        SetImageSprite(UIType, null);
    }

    public virtual void ClearType()
    {
        ClearUI(UIType);
    }

    public virtual void SetName(string name, string format = "{0}")
    {
        SetTextContent(UIName, string.Format(format, name));
    }

    public virtual void ClearName()
    {
        ClearUI(UIName);
    }
    
    public virtual void SetLevel(int level, string format = "{0}")
    {
        SetTextContent(UILevel, string.Format(format, level.ToString()));
        // The colour is decided from _info.Level and _info.Born, not from the level argument: the
        // text turns green when the card is at its generation's level cap and white otherwise.
        SetTextColor(UILevel, _info.Level == Settings.Const.GetMaxBornLevel(_info.Born) ?
            ColorEx.GetColorFromRGB(0, 255, 33, 255) : Color.white
        );
    }

    public virtual void ClearLevel()
    {
        ClearUI(UILevel);
    }

    public virtual void SetBorn(int born, string format = "{0}")
    {
        SetTextContent(UIBorn, string.Format(format, born.ToString()));
    }

    public virtual void ClearBorn()
    {
        ClearUI(UIBorn);
    }

    public void SetStarterMask(string post)
    {
        if (StarterMask == null)
        {
            return;
        }

        // An empty post hides the mask; otherwise the child named "Text" receives the label and
        // the mask is shown.
        if (post.ExIsNullOrEmpty())
        {
            StarterMask.SetActive(false);
            return;
        }
        StarterMask.transform.ExBindComponent<Text>("Text").text = post;
        StarterMask.SetActive(true);
    }
}
