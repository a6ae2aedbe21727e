/*
 * Full-detail card that adds a right frame, a skill list and a life-story text to the big card,
 * with buttons to switch between the two panels. InitialCardInfo fills both panels, then opens the
 * skill panel when the first skill exists and the story panel otherwise. The right frame reuses
 * the left frame's camp sprite arrays and the card's quality sprites, indexed the same way as in
 * BigCard. SkillInfo runs an expand and collapse animation: one skill at a time slides the rows
 * below it down to reveal its text. _currentShowSkill tracks the open skill, with -1 meaning none
 * is open.
 */
using HeavyDutyInspector;
using UnityEngine;
using Holoville.HOTween;
using Common.Players;
using Common.Settings;
using Common.Players.Enums;
using UnityEngine.UI;

public class PerfectBigCard : BigCard 
{
	//UI
	[Background(ColorEnum.Green)]
	public FrameRight frameRight;
	[Comment("左半邊", CommentType.Info)]
	public GameObject UILeftPannel;
	[Comment("右半邊", CommentType.Info)]
	public GameObject UIRightPannel;
	[Comment("技能介面", CommentType.Info)]
	public GameObject UISkillPanel;
	[Comment("生平介面", CommentType.Info)]
	public GameObject UIStoryPanel;
	[Comment("技能按鈕", CommentType.Info)]
	public Button ShowSkillBtn;
	public GameObject SkillTab;
	[Comment("生平按鈕", CommentType.Info)]
	public Button ShowStoryBtn;
	public GameObject StoryTab;
	[Background(ColorEnum.Green)]
	public SkillInfo skillInfo;
	[Background(ColorEnum.Green)]
	public StoryInfo storyInfo;
	
	protected override void InitialCardInfo()
	{
		// Base setup fills the left side and abilities; SetSkill must run before InitialSkill,
		// since InitialSkill reads whether the first skill button was left active.
		base.InitialCardInfo();
		skillInfo.SetSkill(_info);
		storyInfo.SetStory(_info);
		if(skillInfo.InitialSkill())
		{
			OnSelectSkillPanel();
		}
		else
		{
			OnSelectStoryPanel();
		}
	}
	
	// 設置國家
	public override void SetCamp(PlayerCamp camp)
	{
		// The base call paints the left frame; the index is then worked out again with the same
		// mapping, with unmatched camps giving 0.
		base.SetCamp(camp);
		if(UICamp == null) return;
		int campIndex = 0;
		switch(camp)
		{
		case PlayerCamp.WEI: campIndex = 0; break;
		case PlayerCamp.SHU: campIndex = 1; break;
		case PlayerCamp.WU: campIndex = 2; break;
		case PlayerCamp.OTHER: campIndex = 3; break;
		case PlayerCamp.HAN: campIndex = 4; break;
		}
		// The right frame has no sprite arrays of its own and draws from frameLeft's, so both
		// sides share that order.
		SetImageSprite(frameRight.UICampFrameUp, frameLeft.UICampFrameUpSource[campIndex], false);
		SetImageSprite(frameRight.UICampFrameDown, frameLeft.UICampFrameDownSource[campIndex], false);
	}
	
	// 設置品質
	public override void SetQuality()
	{
		// Uses the same star-to-quality mapping as BigCard, so 5 stars gives index 3, applied here
		// to the right frame's icon and line.
		base.SetQuality();
		if(UIQuality == null) return;
		int qualityIndex = 0;
		switch(_info.Star)
		{
		case 1: qualityIndex = 0; break;
		case 2: qualityIndex = 1; break;
		case 3: case 4: qualityIndex = 2; break;
		case 5: case 6: qualityIndex = 3; break;
		case 7: qualityIndex = 4; break;
		}
		SetImageSprite(frameRight.UIQuality, UIQualitySource[qualityIndex], false);
		frameRight.SetQualityLine(qualityIndex);
	}
	
	// 選擇技能頁面
	public void OnSelectSkillPanel()
	{
		UISkillPanel.SetActive(true);
		UIStoryPanel.SetActive(false);
		// Both tabs are switched off before the chosen one is switched on, so the chosen tab goes
		// through a disable and an enable even if it was already showing.
		SkillTab.SetActive(false);
		StoryTab.SetActive(false);
		// Only the button for the other panel stays visible.
		ShowSkillBtn.gameObject.SetActive(false);
		ShowStoryBtn.gameObject.SetActive(true);
		SkillTab.SetActive(true);
	}
	
	// 選擇生平頁面
	public void OnSelectStoryPanel()
	{
		UISkillPanel.SetActive(false);
		UIStoryPanel.SetActive(true);
		SkillTab.SetActive(false);
		StoryTab.SetActive(false);
		ShowSkillBtn.gameObject.SetActive(true);
		ShowStoryBtn.gameObject.SetActive(false);
		StoryTab.SetActive(true);
	}
	
	// 顯示技能1
	public void OnSkill1()
	{
		// The buttons map to zero-based slots; pressing the open skill's button again collapses
		// it.
		skillInfo.ShowSkill(0);
	}
	
	// 顯示技能2
	public void OnSkill2()
	{
		skillInfo.ShowSkill(1);
	}
	
	// 顯示技能3
	public void OnSkill3()
	{
		skillInfo.ShowSkill(2);
	}
	
	[System.Serializable]
	public class FrameRight
	{
		// UI
		[Comment("卡片強度 (0:鐵,1:銅,2:銀,3:金,4:彩)", CommentType.Info)]
		public Image UIQuality;
		[Comment("國家(上) (0魏,1蜀,2吳,3其他,4漢)", CommentType.Info)]
		public Image UICampFrameUp;
		[Comment("國家(下)", CommentType.Info)]
		public Image UICampFrameDown;
		[Comment("品質線(0:鐵,1:銅,2:銀,3:金,4:彩)", CommentType.Info)]
		public GameObject[] UIQualityLine;
	
		// 設置品質線表現
		public void SetQualityLine(int index)
		{
			if(index >= UIQualityLine.Length || index < 0) return;	// Out of range
			for(int i = 0; i < UIQualityLine.Length; i++)
			{
				if(UIQualityLine[i] == null) continue;
				if(i == index) continue;
				UIQualityLine[i].SetActive(false);
			}
			if(UIQualityLine[index] != null) UIQualityLine[index].SetActive(true);
		}
	}
	
	[System.Serializable]
	public class SkillInfo
	{
		[Comment("技能1按鈕", CommentType.Info)]
		public GameObject[] UISkill;
		[Comment("技能1內容", CommentType.Info)]
		public Text[] UISkillContent;
		[Comment("技能1顯示物件", CommentType.Info)]
		public GameObject[] UISkillObj;
		[Comment("技能開Icon資源(1主, 2被, 3開)", CommentType.Info)]
		public Sprite[] UISkillOpenIconSource;
		[Comment("技能關Icon資源(1主, 2被, 3開)", CommentType.Info)]
		public Sprite[] UISkillCloseIconSource;
		
		/// <summary>
		/// Index of the expanded skill, or -1 when every skill is collapsed.
		/// </summary>
		private int _currentShowSkill = -1;
		
		// 設置技能
		public void SetSkill(PlayerBase playerInfo)
		{
			// Skill order 1 to 3 picks the button and text slot one lower, so UISkill and
			// UISkillContent each need three entries.
			SetSkillBtn(playerInfo.Skill1, 1, playerInfo.Born);
			SetSkillBtn(playerInfo.Skill2, 2, playerInfo.Born);
			SetSkillBtn(playerInfo.Skill3, 3, playerInfo.Born);
			UISkillContent[0].text = SBSettings.StringSkill.GetDescription(playerInfo.Skill1, 1, playerInfo.Born);
			UISkillContent[1].text = SBSettings.StringSkill.GetDescription(playerInfo.Skill2, 2, playerInfo.Born);
			UISkillContent[2].text = SBSettings.StringSkill.GetDescription(playerInfo.Skill3, 3, playerInfo.Born);
		}
		
		// 依據ID設定開關技能按鈕
		private void SetSkillBtn(int skillID, int skillOeder, int playerBorn)
		{
			// Each button needs children named glv, name and Skill_icon.
			Text skillGlv = UISkill[skillOeder - 1].transform.FindChild("glv").GetComponent<Text>();
			Text skillName = UISkill[skillOeder - 1].transform.FindChild("name").GetComponent<Text>();
			Image skillIcon = UISkill[skillOeder - 1].transform.FindChild("Skill_icon").GetComponent<Image>();
			// The generation needed to unlock a skill is stored at constant 21 plus its order, so
			// orders 1, 2 and 3 read constants 22, 23 and 24.
			int needBorn = SBSettings.Const[21 + skillOeder].Value.IntValue;
			// A skill with no text entry hides its button and sets nothing else.
			if(SBSettings.StringSkill[skillID] == null)
			{
				UISkill[skillOeder - 1].SetActive(false);
				return;
			}
			UISkill[skillOeder - 1].SetActive(true);
			skillName.text = SBSettings.StringSkill[skillID].Name;
			// The label shows the unlock generation; a requirement of 3 reads G3.
			skillGlv.text = "G" + needBorn;
			// Unlocked skills get the open icon and a colour by type, and a type outside the three
			// cases keeps the old icon and colour. Locked skills get the closed icon and grey
			// text.
			if(playerBorn >= needBorn)
			{
				switch((PlayerSkillType)SBSettings.Skill[skillID].Type)
				{
				case PlayerSkillType.DIRECT:
					skillIcon.sprite = UISkillOpenIconSource[0];
					skillName.color = ColorEx.GetColorFromRGB(141, 44, 0);
					break;
				case PlayerSkillType.INDIRECT:
					skillIcon.sprite = UISkillOpenIconSource[1];
					skillName.color = ColorEx.GetColorFromRGB(35, 84, 36);
					break;
				case PlayerSkillType.OPEN:
					skillIcon.sprite = UISkillOpenIconSource[2];
					skillName.color = ColorEx.GetColorFromRGB(11, 46, 81);
					break;
				}
			}
			else
			{
				switch((PlayerSkillType)SBSettings.Skill[skillID].Type)
				{
				case PlayerSkillType.DIRECT:
					skillIcon.sprite = UISkillCloseIconSource[0];
					break;
				case PlayerSkillType.INDIRECT:
					skillIcon.sprite = UISkillCloseIconSource[1];
					break;
				case PlayerSkillType.OPEN:
					skillIcon.sprite = UISkillCloseIconSource[2];
					break;
				}
				skillName.color = ColorEx.GetColorFromRGB(53, 53, 53);
			}
		}
		
		// 開關技能
		public void ShowSkill(int index)
		{
			if(_currentShowSkill != index)
			{
				// With another skill open, every row slides back to 0 over 0.2 seconds. Only the
				// last row's completion carries the new index, so the new skill opens once that
				// collapse ends. Until then _currentShowSkill still names the old skill.
				if(_currentShowSkill != -1)
				{
					for(int i = 0; i < UISkillObj.Length; i++)
					{
						TweenParms parms = new TweenParms().Prop("anchoredPosition", new Vector2(0, 0)).Ease(EaseType.EaseInOutQuad);
						if(i == UISkillObj.Length - 1)
							parms.OnComplete(OnHideComplete, UISkillContent[i].gameObject, UISkillObj[i], index);
						else
							parms.OnComplete(OnHideComplete, UISkillContent[i].gameObject, UISkillObj[i], -1);
						RectTransform rect = UISkillObj[i].GetComponent<RectTransform>();
						HOTween.To(rect, 0.2f, parms);
					}
				}
				else
				{
					ShowTargetSkill(index);
				}
			}
			else
			{
				// Pressing the open skill again collapses all rows and marks none as open right
				// away.
				for(int i = 0; i < UISkillObj.Length; i++)
				{
					TweenParms parms = new TweenParms().Prop("anchoredPosition", new Vector2(0, 0)).Ease(EaseType.EaseInOutQuad)
																			.OnComplete(OnHideComplete, UISkillContent[i].gameObject, UISkillObj[i], -1);
					RectTransform rect = UISkillObj[i].GetComponent<RectTransform>();
					HOTween.To(rect, 0.2f, parms);
				}
				_currentShowSkill = -1;
			}
		}
		
		private void ShowTargetSkill(int index)
		{
			// Opening a skill turns on its text and the mask and image on its parent, then slides
			// that row and every later row to -200 over 0.3 seconds. For index 1 of three rows,
			// rows 1 and 2 move and row 0 stays.
			_currentShowSkill = index;
			UISkillContent[_currentShowSkill].gameObject.SetActive(true);
			UISkillObj[_currentShowSkill].transform.parent.GetComponent<Mask>().enabled = true;
			UISkillObj[_currentShowSkill].transform.parent.GetComponent<Image>().enabled = true;
			for(int i = index; i < UISkillObj.Length; i++)
			{
				RectTransform rect = UISkillObj[i].GetComponent<RectTransform>();
				HOTween.To(rect, 0.3f, new TweenParms().Prop("anchoredPosition", new Vector2(0, -200)).Ease(EaseType.EaseInOutQuad));
			}
		}
		
		public bool InitialSkill()
		{
			// A hidden first button means skill 1 does not exist, and the caller falls back to the
			// story panel.
			if(!UISkill[0].activeSelf) return false;
			// Skill 0 starts open with no animation: every row is placed at -200, and only the
			// first row's text, mask and image are enabled.
			_currentShowSkill = 0;
			for(int i = 0; i < UISkillObj.Length; i++)
			{
				UISkillContent[i].gameObject.SetActive(i == _currentShowSkill);
				UISkillObj[i].transform.parent.GetComponent<Mask>().enabled = (i == _currentShowSkill);
				UISkillObj[i].transform.parent.GetComponent<Image>().enabled = (i == _currentShowSkill);
				RectTransform rect = UISkillObj[i].GetComponent<RectTransform>();
				rect.anchoredPosition = new Vector2(0, -200);
			}
			return true;
		}
		
		private void OnHideComplete(TweenEvent data)
		{
			// The parameters are the text object, the row, and the skill to open next, or -1 for
			// none.
			if((object[])data.parms != null)
			{
				((GameObject)((object[])data.parms)[0]).gameObject.SetActive(false);
				((GameObject)((object[])data.parms)[1]).transform.parent.GetComponent<Mask>().enabled = false;
				((GameObject)((object[])data.parms)[1]).transform.parent.GetComponent<Image>().enabled = false;
				int index = (int)((object[])data.parms)[2];
				if(index != -1)
				{
					ShowTargetSkill(index);
				}
			}
		}
	}
	
	[System.Serializable]
	public class StoryInfo
	{
		[Comment("生平", CommentType.Info)]
		public Text UIStory;
		
		// 設置生平
		public void SetStory(PlayerBase playerInfo)
		{
			// The story text is looked up by the card id.
			UIStory.text = SBSettings.StringPlayers.GetStory(playerInfo.CardId);
		}
	}
}
