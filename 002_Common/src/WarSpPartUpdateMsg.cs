/*
 * Replaces the base update sequence for SP parts. When the update opens an SP part, it moves the
 * camera there, adds the building and pauses after each step, then removes its own stage.
 */
using System.Collections;
using UnityEngine;

using Engine.Utility;


/// <summary>
/// SP據點更新訊息
/// </summary>
public class WarSpPartUpdateMsg : WarUpdateMsg
{
	
	protected override SID Sid{
		get{
			return SID.WarSpPartUpdateMsg;
		}
	}

	/// <summary>
	/// Because ShowStage is overridden, the base class's flag and next-sub-level handling does not
	/// run here.
	/// </summary>
	public override IEnumerator ShowStage( SID fromSid , params object[] param ){
		float afterMoveDelayTime = 0.8f;
		float afterAddSPDelayTime = 0.8f;


		//單元資料
		WarMapUpdateStruct UpdateData = (WarMapUpdateStruct) param[ 0 ];


		#region 執行動畫

		//判斷是否有開啟SP模式
        if( UpdateData.OpenSpPartLevel != -1 )
        {
            //移動鏡頭
            yield return CoroutineEx.StartCoroutine( _warMap.MoveToSpPartPos(UpdateData.OpenSpPartLevel) );

            //延遲時間
            yield return new WaitForSeconds( afterMoveDelayTime );

            //開啟SPPart
            _warMap.AddBuilding(UpdateData.OpenSpPartLevel, true);

            //延遲時間
            yield return new WaitForSeconds( afterAddSPDelayTime );

        }
		//移除本畫面
		CoroutineEx.StartCoroutine( Engine.Stage.StageManager.RemoveStage(Sid) );

		#endregion
	}
}
