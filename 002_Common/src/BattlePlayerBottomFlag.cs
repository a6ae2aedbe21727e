/*
 * Shows the home or away flag under a player; both start hidden until Refresh turns on exactly
 * one.
 */
using HeavyDutyInspector;
using UnityEngine;

public class BattlePlayerBottomFlag : MonoBehaviour
{
    [Comment("客隊旗標", CommentType.Info)]
    public GameObject AwayFlag;

    [Comment("主隊旗標", CommentType.Info)]
    public GameObject HomeFlag;

    private void Awake()
    {
        AwayFlag.SetActive(false);
        HomeFlag.SetActive(false);
    }

    public void Refresh(bool isHome)
    {
        AwayFlag.SetActive(!isHome);
        HomeFlag.SetActive(isHome);
    }
}
