/*
 * Switches the enhance panel's buttons and prompts between display states. Each state method sets
 * the visibility of all five referenced objects, so calling any one of them fully replaces what
 * the previous call showed.
 */
using UnityEngine;
using LinqTools;
using UnityEngine.UI;
using HeavyDutyInspector;
using Common.Players;

public class EnhanceBtnInfoObj : MonoBehaviour 
{
	[Comment("強化鈕", CommentType.Info)]	
	public SpendResourceButton BuyBtn ;
	[Comment("前往進化鈕", CommentType.Info)]	
	public Button GoToEvBtn ;
	[Comment("自動吃肥料鈕", CommentType.Info)]	
	public Button AutoEatBtn;
	[Comment("滿等提示", CommentType.Info)]	
	public GameObject MaxPrompt;	
	[Comment("轉生上限提示", CommentType.Info)]	
	public GameObject MaxBorn;	
	

	
	// 初始化
	public void OnInitial()
	{
		BuyBtn.gameObject.SetActive( true );
		BuyBtn.interactable = false;
		// Shows cost 0 with a plain "{0}" format until a food is chosen.
		BuyBtn.SetCost( 0, "{0}" );
		GoToEvBtn.gameObject.SetActive( false );
		AutoEatBtn.gameObject.SetActive( false );
		MaxBorn.gameObject.SetActive( false );
		MaxPrompt.SetActive(false);
	}

	// 已經滿等
    public void OnMaxLevel( PlayerDB eater )
    {
		BuyBtn.gameObject.SetActive( false );
		GoToEvBtn.gameObject.SetActive( true );
		AutoEatBtn.gameObject.SetActive( false );

        // 是否到達轉生滿了
        bool IsMaxBorn = eater.Born >= Common.Settings.SBSettings.Const.GetEvolutionMaxBornLv( eater.QualityId );
		GoToEvBtn.interactable = !IsMaxBorn;
		MaxBorn.gameObject.SetActive( IsMaxBorn );
		MaxPrompt.SetActive(!IsMaxBorn);		
    }

	// 已經選定食物
	public void OnSelectFood(int cost)
	{
        BuyBtn.gameObject.SetActive(true);		
        BuyBtn.interactable = true;
		GoToEvBtn.gameObject.SetActive( false );
		AutoEatBtn.gameObject.SetActive( false );
		MaxPrompt.SetActive(false);
        BuyBtn.SetCost(cost, "{0}");
		MaxBorn.gameObject.SetActive( false );
    }

	// 尚未選擇食物
	public void OnNoSelectFood(bool canAutoEat = true)
	{
		// When auto-eat is available only AutoEatBtn shows; otherwise BuyBtn shows but cannot be
		// pressed.
		BuyBtn.gameObject.SetActive( !canAutoEat );
		if(!canAutoEat)
		{
			BuyBtn.interactable = false;
		}		
		GoToEvBtn.gameObject.SetActive( false );
		AutoEatBtn.gameObject.SetActive( canAutoEat );
		MaxBorn.gameObject.SetActive( false );
		MaxPrompt.SetActive(false);
	}
	
	
}
