/*
 * Base sequence for war map update messages. It hides the attack flag, runs the subclass's
 * ShowUpdateAnimation with the same parameters, and opens the next sub-level's building if the
 * update names one. It then shows the flag again and removes its own stage by Sid.
 */
using System.Collections;
using UnityEngine;

using Engine;
using Engine.Utility;

/// <summary>
/// 據點更新訊息
/// 戰爭地圖更新訊息
/// </summary>
public abstract class WarUpdateMsg : BaseStage
{
	protected WarMap _warMap;
	
	//取得Sid
	protected virtual SID Sid{
		get{
			// Subclasses must override Sid; otherwise ShowStage throws here when it reaches the
			// stage removal.
			throw new System.NotImplementedException("繼承WarUpdateMsg必須覆寫Sid");
		}
	}

	#region BaseStage
	public override void AwakeStage()
	{
		_warMap = Engine.Stage.StageManager.GetStage(SID.WarMap) as WarMap;
		if (_warMap == null)
		{
			DebugEx.LogError("WarUpdateMsg : WarMap is Not Find");
			return;
		}
	}

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        float afterUpdateNextPartDelayTime = 0.5f;

        //先隱藏交戰點上的旗子
        _warMap.HideAttackFlag();

        //單元資料
        WarMapUpdateStruct UpdateData = (WarMapUpdateStruct)param[0];

        // param[0] must be a WarMapUpdateStruct. Subclasses may read further entries, such as the
        // skip flag.
        yield return CoroutineEx.StartCoroutine(ShowUpdateAnimation(param));

        #region 開啟下一個交戰點

        //判斷是否有開啟下一個交戰點
        if (UpdateData.OpenNextSubLevel != -1)
        {
            DebugEx.Log("War動畫 : 有開啟下一據點");

            GameObject nextSubLevel = _warMap.GetBuildingPoint(UpdateData.OpenNextSubLevel);
            // The 0.5 second pause happens only when the building point exists.
            if (nextSubLevel != null)
            {
                BuildingObj buildingObj = nextSubLevel.GetComponentInChildren<BuildingObj>();
                if (buildingObj != null)
                {
                    buildingObj.Open();
                }

                //延遲時間
                yield return new WaitForSeconds(afterUpdateNextPartDelayTime);
            }
        }

		//開啟旗子動畫
		_warMap.ShowAttackFlag();
		//移除本畫面
		CoroutineEx.StartCoroutine( Engine.Stage.StageManager.RemoveStage(Sid) );
		#endregion

	}

	public virtual IEnumerator ShowUpdateAnimation( params object[] param ){
		yield break;
	}
	#endregion

}
