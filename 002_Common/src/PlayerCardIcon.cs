/*
 * Card icon for a player. On init it asks the PlayerBase to put its image of size ImageSize into
 * UIImage and picks a star sprite, and on clear it empties both. Subclasses can change the image
 * size or override the image and star steps.
 */
using UnityEngine;
using Common.Players;
using UnityEngine.UI;
using Common.Players.Enums;

public class PlayerCardIcon : BaseObj<PlayerBase>
{
    /// <summary>
    /// 卡片圖式
    /// </summary>
    [HeavyDutyInspector.Comment("卡片圖式", HeavyDutyInspector.CommentType.Info)]
    public RawImage UIImage;
    /// <summary>
    /// 卡片星星 (0:一星,1:二星,2:三星,3:四星......)
    /// </summary>
    [HeavyDutyInspector.Comment("卡片星星 (0:一星,1:二星,2:三星,3:四星......)", HeavyDutyInspector.CommentType.Info)]
    public Image UIStar;
    public Sprite[] UIStarSource;

    #region Properties

    public virtual PlayerImageSize ImageSize
    {
        get { return PlayerImageSize.MID; }
    }

    public PlayerBase PlayerInfo
    {
        get { return _info; }
    }

    public string PlayerID
    {
        get
        {
            // Returns an empty id before any player is set, so callers get a string instead of a
            // null reference.
            if (_info == null)
            {
                return string.Empty;
            }
            return _info.PlayerId;
        }
    }

    #endregion 

    #region override methods

    protected override void InitialCardInfo()
    {
        SetPlayerImage();
        SetStar(_info.Star);
    }

    protected override void ClearCardInfo()
    {
        ClearPlayerImage();
        ClearStar();
    }

    public virtual void SetPlayerImage()
    {
        // The player object fills UIImage itself, so a subclass that returns another ImageSize
        // gets that size here.
        _info.AddPlayerImage(ImageSize, UIImage);
    }

    public virtual void ClearPlayerImage()
    {
        ClearTexture(UIImage);
    }

    public virtual void SetStar(int num)
    {
        if (UIStar == null) { return; }
        // Turns the star count into a sprite index starting at 0. Out-of-range counts use the
        // first sprite, so 5 stars with 4 sprites gives index 0.
        int index = num - 1;
        if (index < 0 || index >= UIStarSource.Length) { index = 0; }
        SetImageSprite(UIStar, UIStarSource[index]);
    }

    public virtual void ClearStar()
    {
        ClearUI(UIStar);
    }

    public void ShowTip()
    {
        // 顯示Tip
        TipManager.ShowTip(Tip.TipID.ItemTip, _info.Name, new Vector3(transform.position.x, transform.position.y + 80f, 0), null);
    }

    public void HideTip()
    {

    }
    #endregion
}
