/*
 * Sets the pitcher and fielder tab buttons from the record tab's InPitcherMode when shown, exactly
 * one on; nothing changes without a current record.
 */
using UnityEngine;

public class SeasonRecordButtonGroup : MonoBehaviour
{
	public Cyrevio.UI.TabButton BtnPitcher ;
	public Cyrevio.UI.TabButton BtnFielder ;
	
	void OnEnable()
	{
		if( Common.Data.Datas.SeasonData.CurrentRecord == null ) { return; }

		BtnPitcher.IsOn = Common.Data.Datas.SeasonData.CurrentRecord.Type4.InPitcherMode.Value ;
		BtnFielder.IsOn = !Common.Data.Datas.SeasonData.CurrentRecord.Type4.InPitcherMode.Value ;
	}
}
