/*
 * Base for on-field player animators: assigning Player fills the optional image, name and home or
 * away flag, and refreshes the stat effect animations.
 */
using Battle.Datas;
using Common.Players.Enums;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;

public abstract class BattlePlayerAC : BattleACBehaviour
{
    [Comment("球員圖片", CommentType.Info)]
    public RawImage ImgPlayer;
    [Comment("球員姓名", CommentType.Info)]
    public Text TxName;
    [Comment("旗標控制器", CommentType.Info)]
    public BattlePlayerBottomFlag BottomFlag;

    [Comment("技能特效控制器", CommentType.Info)]
    public BattlePlayerStatusEffectAC EffectAC;

    protected PlayerBattleDB _player;

    public PlayerBattleDB Player
    {
        get { return _player; }
        set
        {
            // Display parts update only when a different player is assigned; skill effects refresh
            // on every set.
            if (_player != value)
            {
                _player = value;
                // Each display part is optional and is skipped when not wired up.
                if (ImgPlayer != null)
                {
                    _player.AddPlayerImage(PlayerImageSize.GREAT, ImgPlayer);
                }
                if (TxName != null)
                {
                    TxName.text = _player.Name;
                }
                if (BottomFlag != null)
                {
                    BottomFlag.Refresh(_player.Team.IsHome);
                }
            }
            RefreshSkillEffects();
        }
    }

    public virtual void RefreshSkillEffects()
    {
        // Without a player nothing plays; with one, EffectAC must be assigned.
        if (_player != null)
            EffectAC.RefreshAnimations(_player.Status.SkillValue.Values);
    }
}
