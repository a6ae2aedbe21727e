/*
 * Extends the small card with four ability numbers and a decorated left frame. The frame's camp
 * and quality pieces are painted with the same index as the card's main camp and quality icons.
 * SetCamp and SetQuality each turn the card's data into one index from 0 to 4 and apply it to
 * every sprite array, so each array must hold its five sprites in the same order. SetType chooses
 * between a growth badge and a material badge from the card's own type. FrameLeft holds the frame
 * images and shows the line for the chosen quality while hiding the rest.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Players;
using Common.Players.Enums;

public class BigCard : SmallCard 
{
	// UI
	[Comment("卡片技巧", CommentType.Info)]
	public Text UIContact;
	[Comment("卡片力量", CommentType.Info)]
	public Text UIPower;
	[Comment("卡片敏捷", CommentType.Info)]
	public Text UIAgility;
	[Comment("卡片精神", CommentType.Info)]
	public Text UIMental;
	[Comment("成長", CommentType.Info)]
	public GameObject UIGrowUp;
	[Comment("素材", CommentType.Info)]
	public GameObject UIMaterial;
	[Background(ColorEnum.Green)]
	public FrameLeft frameLeft;
	
	// 圖片大小
	public override PlayerImageSize ImageSize
	{
		get { return PlayerImageSize.GREAT; }
	}
	
	// 設置卡片資訊
	protected override void InitialCardInfo()
	{
		// SetAbility reads _info directly, so the card must have its data before this override
		// runs.
		base.InitialCardInfo();
		SetAbility();
	}
	
	// 設置能力值
	public void SetAbility()
	{
		SetTextContent(UIContact, _info.Contact.ToString());
		SetTextContent(UIPower, _info.Power.ToString());
		SetTextContent(UIAgility, _info.Agility.ToString());
		SetTextContent(UIMental, _info.Mental.ToString());
	}
	
	// 設置國家
	public override void SetCamp(PlayerCamp camp)
	{
		// Without UICamp the whole method returns, so the left frame's camp pieces are also left
		// as they were.
		if(UICamp == null) return;
		// A camp not listed below keeps index 0, the first sprite of every array; SHU gives 1 and
		// HAN gives 4, so each source array needs at least five entries.
		int campIndex = 0;
		switch(camp)
		{
		case PlayerCamp.WEI: campIndex = 0; break;
		case PlayerCamp.SHU: campIndex = 1; break;
		case PlayerCamp.WU: campIndex = 2; break;
		case PlayerCamp.OTHER: campIndex = 3; break;
		case PlayerCamp.HAN: campIndex = 4; break;
		}
		SetImageSprite(UICamp, UICampSource[campIndex], true);
		SetImageSprite(frameLeft.UICampFrameUp, frameLeft.UICampFrameUpSource[campIndex], false);
		SetImageSprite(frameLeft.UICampFrameDown, frameLeft.UICampFrameDownSource[campIndex], false);
		SetImageSprite(frameLeft.UICampFrameLeft, frameLeft.UICampFrameLeftSource[campIndex], false);
		SetImageSprite(frameLeft.UICampFrameLeftDown, frameLeft.UICampFrameLeftDownSource[campIndex], false);
	}
	
	// 清除國家
	public override void ClearCamp()
	{
		// Only the main camp icon is cleared; the left frame's camp sprites keep whatever SetCamp
		// last gave them.
		ClearUI(UICamp);
	}
	
	// 設置品質
	public override void SetQuality()
	{
		if(UIQuality == null) return;
		// Star ratings fold into five quality steps: 1 gives 0, 2 gives 1, 3 or 4 give 2, 5 or 6
		// give 3, and 7 gives 4. Any other star value, such as 0 or 8, stays at 0. A 6-star card
		// therefore uses index 3 for the icon, the line and every frame piece.
		int qualityIndex = 0;
		switch(_info.Star)
		{
		case 1: qualityIndex = 0; break;
		case 2: qualityIndex = 1; break;
		case 3: case 4: qualityIndex = 2; break;
		case 5: case 6: qualityIndex = 3; break;
		case 7: qualityIndex = 4; break;
		}
		
		SetImageSprite(UIQuality, UIQualitySource[qualityIndex], false);
		frameLeft.SetQualityLine(qualityIndex);
		SetImageSprite(frameLeft.UIQualityFrameLeftDown, frameLeft.UIQualityFrameLeftDownSource[qualityIndex], false);
		SetImageSprite(frameLeft.UIQualityFrameDown1, frameLeft.UIQualityFrameDownSource[qualityIndex], false);
		SetImageSprite(frameLeft.UIQualityFrameDown2, frameLeft.UIQualityFrameDownSource[qualityIndex], false);
		SetImageSprite(frameLeft.UIQualityFrameLeftUp, frameLeft.UIQualityFrameLeftUpSource[qualityIndex], false);
		SetImageSprite(frameLeft.UIQualityCampBlock, frameLeft.UIQualityCampBlockSource[qualityIndex], false);
	}
	
	// 清除品質
	public override void ClearQuality()
	{
		// As with ClearCamp, only the icon is cleared; frame sprites and quality lines stay as
		// they were.
		ClearUI(UIQuality);
	}
	
	// 設置守備位置
	public override void SetType(PlayerType type)
	{
		if(UIType == null) return;
		// The branch is chosen by the card's own type, not by the argument; the argument only
		// picks the icon when the card is a fielder or has type 0.
		if(_info.Type == PlayerType.FIELDER || _info.Type == 0)
		{
			// A type other than PITCHER or FIELDER matches no case and leaves the previous icon in
			// place.
			switch(type)
			{
			case PlayerType.PITCHER:
				SetImageSprite(UIType, UITypeSource[0], true);
				break;
			case PlayerType.FIELDER:
				SetImageSprite(UIType, UITypeSource[1], true);
				break;
			}
			// Both badge objects are used without a check, so they must be assigned whenever
			// UIType is.
			UIGrowUp.SetActive(true);
			UIMaterial.SetActive(false);		
		}
		else
		{
			// Any other card type gets no type icon and shows the material badge instead of the
			// growth badge.
			SetImageSprite(UIType, null, true);
			UIGrowUp.SetActive(false);
			UIMaterial.SetActive(true);
		}
	}
	
	[System.Serializable]
	public class FrameLeft
	{
		// UI
		[Comment("國家(上) (0魏,1蜀,2吳,3其他,4漢)", CommentType.Info)]
		public Image UICampFrameUp;
		public Sprite[] UICampFrameUpSource;
		[Comment("國家(下)", CommentType.Info)]
		public Image UICampFrameDown;
		public Sprite[] UICampFrameDownSource;
		[Comment("國家(左)", CommentType.Info)]
		public Image UICampFrameLeft;
		public Sprite[] UICampFrameLeftSource;
		[Comment("國家(左下)", CommentType.Info)]
		public Image UICampFrameLeftDown;
		public Sprite[] UICampFrameLeftDownSource;
		
		[Comment("品質(左下) (0:鐵,1:銅,2:銀,3:金,4:彩)", CommentType.Info)]
		public Image UIQualityFrameLeftDown;
		public Sprite[] UIQualityFrameLeftDownSource;
		[Comment("品質(下1)", CommentType.Info)]
		public Image UIQualityFrameDown1;
		[Comment("品質(下2)", CommentType.Info)]
		public Image UIQualityFrameDown2;
		public Sprite[] UIQualityFrameDownSource;
		[Comment("品質(左上)", CommentType.Info)]
		public Image UIQualityFrameLeftUp;
		public Sprite[] UIQualityFrameLeftUpSource;
		[Comment("品質(國別框)", CommentType.Info)]
		public Image UIQualityCampBlock;
		public Sprite[] UIQualityCampBlockSource;
		[Comment("品質線(0:鐵,1:銅,2:銀,3:金,4:彩)", CommentType.Info)]
		public GameObject[] UIQualityLine;
		
		// 設置品質線表現
		public void SetQualityLine(int index)
		{
			// An index outside the array leaves every line as it was.
			if(index >= UIQualityLine.Length || index < 0) return;	// Out of range
			for(int i = 0; i < UIQualityLine.Length; i++)
			{
				// Empty slots are skipped, so a line array with gaps still works; if the chosen
				// slot is empty, all other lines end hidden and none shows.
				if(UIQualityLine[i] == null) continue;
				if(i == index) continue;
				UIQualityLine[i].SetActive(false);
			}
			if(UIQualityLine[index] != null) UIQualityLine[index].SetActive(true);
		}
	}
}
