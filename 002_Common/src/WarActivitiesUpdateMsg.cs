/*
 * Plays the activity-point part of a war map update. Inside the base class's update sequence, it
 * finds the building at the updated sub-level and runs that building's update animation, waiting
 * for it unless skip mode is on.
 */
using System.Collections;
using UnityEngine;

using Engine.Utility;


/// <summary>
/// 活動據點更新訊息
/// </summary>
public class WarActivitiesUpdateMsg : WarUpdateMsg
{
	protected override SID Sid{
		get{
			return SID.WarActivitiesUpdateMsg;
		}
	}

	public override IEnumerator ShowUpdateAnimation( params object[] param ){
		WarMapUpdateStruct UpdateData = ( WarMapUpdateStruct ) param[ 0 ];
		bool bSkipMode = (bool) param[ 1 ];

		#region 執行動畫
		//由 CurrentLevel & CurrentSubLevel 取得目前層交戰點
		GameObject subLevel = _warMap.GetBuildingPoint( UpdateData.SubLevelIndex );
		if( subLevel == null ){ yield break; }

		BuildingObj buildingObj = subLevel.GetComponentInChildren<BuildingObj>();
		if( buildingObj == null ){ yield break; }


		DebugEx.Log("動畫 : 更新活動據點狀態" );

		// In skip mode the building update is started but not awaited, so the base sequence goes
		// straight on to opening the next sub-level.
		if (bSkipMode){
			CoroutineEx.StartCoroutine(buildingObj.UpdateBuilding( UpdateData ));
		}else{
			float afterUpdatePartDelayTime = 0.5f;
			yield return CoroutineEx.StartCoroutine( buildingObj.UpdateBuilding( UpdateData ) );
			yield return new WaitForSeconds(afterUpdatePartDelayTime);
		}
		#endregion
	}
}
