/*
 * Variant of the activity hint that removes itself once the player reaches level 25. If the level
 * is crossed while it is shown, it first plays an animation for one second.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 主頁面活動建物提示(有的才會跑動畫)
/// </summary>
public class MainActiviryAnimaBuildingInfo : MainActiviryBuildingInfo
{
    public Animator _animaEffect;//播放的動畫

    private int LastLevel;

    protected override bool CheckCondition()
    {
        if(!Engine.Net.NetManager.IsConnectToServer())
            return false;

        base.CheckCondition();

        const int queryLevel = 25;
        // LastLevel 0 marks the first check. The level is only recorded, the object is destroyed
        // at once if the player is already at 25 or above, and returning false keeps the base
        // class from subscribing.
        if(LastLevel == 0)
        {
            LastLevel = Common.Data.Datas.UserData.Level;
            if(LastLevel >= queryLevel)
                GameObject.Destroy(this.gameObject);
            return false;
        }

        // 達到獎勵等級
        int level = Common.Data.Datas.UserData.Level;
        // The effect plays only on the crossing, for example from level 24 to 25.
        if(LastLevel < queryLevel && level >= queryLevel)
        {
            this.StartCoroutine(this.ShowEffect());
        }

        LastLevel = Common.Data.Datas.UserData.Level;

        return true;
    }

    public IEnumerator ShowEffect()
    {
        _animaEffect.Play("MainDailyTasks");
        yield return new WaitForSeconds(1f);
        GameObject.Destroy(this.gameObject);
    }
}
