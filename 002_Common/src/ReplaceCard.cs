/*
 * Card variant that shows the card's details with a text star count and three skill buttons. Each
 * button is drawn open or locked by comparing the card's generation with constants 22, 23 and 24.
 * Pressing a skill sends its description up the hierarchy. Clearing the card hides the star text
 * and all three buttons on top of the base clearing.
 */
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Players.Enums;
using Common.Settings;

public class ReplaceCard : SmallCard 
{
	// UI
	[Comment("卡片強度(文字版)", CommentType.Info)]
	public Text UIStarText;
	[Comment("技能1按鈕", CommentType.Info)]
	public GameObject UISkill1;
	[Comment("技能2按鈕", CommentType.Info)]
	public GameObject UISkill2;
	[Comment("技能3按鈕", CommentType.Info)]
	public GameObject UISkill3;
	[Comment("技能開Icon資源(1主, 2被, 3開)", CommentType.Info)]
	public Sprite[] UISkillOpenIconSource;
	[Comment("技能關Icon資源(1主, 2被, 3開)", CommentType.Info)]
	public Sprite[] UISkillCloseIconSource;
	
	// 圖片大小
	public override PlayerImageSize ImageSize
	{
		get { return PlayerImageSize.GREAT; }
	}

	// 設置卡片資訊
	protected override void InitialCardInfo()
	{
		// Base setup is not called; every field this card shows is set here, with the star count
		// shown as text.
		SetPlayerImage();
		SetCamp(_info.Camp);
		SetStatus(_info.Status);
		SetExpect(_info.Expect);
		SetPotential(_info.Potential);
		SetName(_info.Name, "{0}");
		SetLevel(_info.Level, "{0}");
		SetBorn(_info.Born, "G{0}");
		SetTotalAbility(_info.TotalAbility);
		SetStarText(_info.Star);
		SetSkill();
	}
	
	public void SetStarText(int num)
	{
		if(UIStarText == null) return;
		// For example, 5 stars shows 5★.
		SetTextContent(UIStarText, num + "★");
	}
	
	public void SetSkill()
	{
		// Skills are drawn only when all three buttons are assigned.
		if(UISkill1 != null && UISkill2 != null && UISkill3 != null)
		{
			// A skill is open once the card's Born reaches that slot's constant; these are the
			// same constants the full card uses for orders 1 to 3.
			OpenSkill(_info.Skill1, UISkill1,(_info.Born >= SBSettings.Const[22].Value.IntValue)?true:false);
			OpenSkill(_info.Skill2, UISkill2,(_info.Born >= SBSettings.Const[23].Value.IntValue)?true:false);
			OpenSkill(_info.Skill3, UISkill3,(_info.Born >= SBSettings.Const[24].Value.IntValue)?true:false);
		}
	}
	
	public void OpenSkill(int skillID, GameObject uiSkill, bool isOpen)
	{
		// This layout names the label child Text, unlike the full card's name child, and has no
		// generation label.
		Text skillName = uiSkill.transform.FindChild("Text").GetComponent<Text>();
		Image skillIcon = uiSkill.transform.FindChild("Skill_icon").GetComponent<Image>();
		// A skill with no text entry hides its button.
		if(SBSettings.StringSkill[skillID] == null)
		{
			uiSkill.SetActive(false);
			return;
		}
		uiSkill.SetActive(true);
		skillName.text = SBSettings.StringSkill[skillID].Name;
		if(isOpen)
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
			// Locked skills get a grey name whatever their type.
			skillName.color = ColorEx.GetColorFromRGB(53, 53, 53);
		}
	}
	
	// 傳送卡片資訊
	public void OnSendSkill1Down()
	{
		if(_info == null) return;
		// The description lookup passes the skill's order and the card's Born, the same way the
		// full card builds its skill texts.
		SendMessageUpwards("OnSendSkillDownMessage", new object[]{SBSettings.StringSkill.GetDescription(_info.Skill1, 1, _info.Born)}, SendMessageOptions.DontRequireReceiver);
	}
	
	// 傳送卡片資訊
	public void OnSendSkill2Down()
	{
		if(_info == null) return;
		SendMessageUpwards("OnSendSkillDownMessage", new object[]{SBSettings.StringSkill.GetDescription(_info.Skill2, 2, _info.Born)}, SendMessageOptions.DontRequireReceiver);
	}
	
	// 傳送卡片資訊
	public void OnSendSkill3Down()
	{
		if(_info == null) return;
		SendMessageUpwards("OnSendSkillDownMessage", new object[]{SBSettings.StringSkill.GetDescription(_info.Skill3, 3, _info.Born)}, SendMessageOptions.DontRequireReceiver);
	}
	
	// 清空卡片資訊
	protected override void ClearCardInfo()
	{
		base.ClearCardInfo();
		// These are used without a check, so unlike SetSkill this needs the star text and all
		// three buttons assigned.
		UIStarText.gameObject.SetActive(false);
		UISkill1.SetActive(false);
		UISkill2.SetActive(false);
		UISkill3.SetActive(false);
	}
}
