/*
 * One selectable gender figure. Show and Hide snap it to the front or back pose, and the Move and
 * Idle methods play named Animator states.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Engine.Utility;

/// <summary>
/// 選男女
/// </summary>
public class CreateRoleObj : MonoBehaviour
{
    [Comment("角色圖", CommentType.Info)]
    public RawImage UIImage;
    [Comment("光環", CommentType.Info)]
    public RawImage UILight;
    [Comment("箭頭", CommentType.Info)]
    public Image UIPoint;
    [Comment("動畫", CommentType.Info)]
    public Animator animator;

    public void Show()
    {
        // Front pose uses full colour, a visible halo and arrow, and full size at the centre-left
        // position.
        UIImage.color = Color.white;
        UILight.color = ColorEx.GetColorFromRGB(255, 255, 255, 255);
        UIPoint.enabled = true;
        transform.localPosition = new Vector3(-146, -60);
        transform.localScale = Vector3.one;
    }
    public void Hide()
    {
        // Back pose greys the figure, sets the halo alpha to 0, turns off the arrow, scales to 0.7
        // and moves further left.
        UIImage.color = ColorEx.GetColorFromRGB(112, 112, 112);
        UILight.color = ColorEx.GetColorFromRGB(255, 255, 255, 0);
        UIPoint.enabled = false;
        transform.localPosition = new Vector3(-460, -66);
        transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
    }

    public void MoveIn(){ animator.Play("Role_Forth"); }
    public void MoveOut(){ animator.Play("Role_Later"); }
    public void MoveInL(){ animator.Play("Role_Forth@L"); }
    public void MoveOutL(){ animator.Play("Role_Later@L"); }
    public void Idle(){ animator.Play("Role_Idle"); }
    public void IdleHide() { animator.Play("Role_Idle_hide"); }
}
