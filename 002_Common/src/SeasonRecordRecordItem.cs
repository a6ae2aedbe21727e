/*
 * One stat line with a title, tooltip and values; the short SetData blanks the values, and the
 * long one colours each value against a band around the average.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonRecordRecordItem : MonoBehaviour
{
	[HeavyDutyInspector.Comment("抬頭", HeavyDutyInspector.CommentType.Info)]
	public Text TxTitle ;
	[HeavyDutyInspector.Comment("數值", HeavyDutyInspector.CommentType.Info)]
	public Text[] TxValue ;

	private static readonly Color HighValueColor = new Color32(180, 75, 75, 255) ;
	private static readonly Color LowValueColor = new Color32(50, 160, 58, 255) ;
	private static readonly Color NormalValueColor = new Color32(255, 255, 255, 255) ;

	public void SetData(string title, string titleTip)
	{
		TxTitle.text = title ;
		TxTitle.GetComponent<NormalTipButton>().TipString = titleTip ;
		TxValue.ForEach( t => t.text = string.Empty ) ;
	}

	public void SetData(string title, string titleTip, float[] values, string format, float averageValue, bool highValueBetter, int highValuePercent)
	{
		TxTitle.text = title ;
		TxTitle.GetComponent<NormalTipButton>().TipString = titleTip ;

		// The band is average plus or minus highValuePercent percent: average 4 at 25 gives 5 and
		// 3. Values at or beyond either edge are coloured, HighValueColor on the better side; a
		// percent of zero or less leaves every value white. values needs at least TxValue.Length
		// entries.
		var maxValue = averageValue * ((100+highValuePercent)/100f) ;
		var minValue = averageValue * ((100-highValuePercent)/100f) ;
		for( int i = 0 ; i < TxValue.Length ; i++ )
		{
			var color = NormalValueColor ;
			
			var value = values[i] ;
			if( highValuePercent > 0 )
			{
				if( value >= maxValue )
				{
					color = highValueBetter ? HighValueColor : LowValueColor ;
				}
				else if( value <= minValue )
				{
					color = highValueBetter ? LowValueColor : HighValueColor ;
				}
			}
			
			TxValue[i].color = color ;
			TxValue[i].text = value.ToString(format) ;
		}
	}
}
