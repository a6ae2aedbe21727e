/*
 * Shows a monthly sign-in book as four pages of seven days, next to a daily reward and a
 * consecutive-login reward. The static Show coroutine can first ask for fresh login data, then
 * opens the stage and waits until HideStage sets the shared _cancel flag, so a caller yielding on
 * it resumes only after that. AwakeStage builds seven day items once, and ShowStage redraws them
 * for the right page. When a reward is pending, GetReward claims it after a pause. Otherwise it is
 * granted on hide.
 */
using Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Engine;
using Engine.Audio;
using Engine.Datas;
using Engine.Resource;
using Common.Settings;
using static Common.Data.Datas;

public class LoginRewardPanel : BaseStage
{
    /// <summary>
    /// Days per page. Days are 1-based, so page p shows days p*7+1 through p*7+7.
    /// </summary>
    private const int MaxItemInOnePage = 7;
    
    [HeavyDutyInspector.Comment("第幾週文字顯示", HeavyDutyInspector.CommentType.Info)]
    public Text UIWeek;
    
    [HeavyDutyInspector.Comment("獎勵提示", HeavyDutyInspector.CommentType.Info)]
    public Text UIRewardTip;
    
    [HeavyDutyInspector.Comment("簽到簿獎勵物件容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIItemContainer;
    
    [HeavyDutyInspector.Comment("獎勵面板資源", HeavyDutyInspector.CommentType.Info)]
    public GameObject LoginAward;
    
    [HeavyDutyInspector.Comment("下週按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UINextWeek;
    
    [HeavyDutyInspector.Comment("上週按鈕", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIPrevWeek;
    
    [HeavyDutyInspector.Comment("週選擇頁顯示", HeavyDutyInspector.CommentType.Info)]
    public GameObject UISelectedWeek;
    
    [HeavyDutyInspector.Comment("蓋章音效", HeavyDutyInspector.CommentType.Info)]
    public AudioClip OnStempEffect;

    [HeavyDutyInspector.Comment("副官圖片", HeavyDutyInspector.CommentType.Info)]
    public RawImage Adviser;

    [HeavyDutyInspector.Comment("每日登入物件容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject UITodayItemContainer;

    [HeavyDutyInspector.Comment("每日登入獎勵名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UITodayName;

    [HeavyDutyInspector.Comment("每日登入已領取動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject UITodayEffect;

    [HeavyDutyInspector.Comment("連續登入物件容器", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIKeepItemContainer;

    [HeavyDutyInspector.Comment("連續登入獎勵名稱", HeavyDutyInspector.CommentType.Info)]
    public Text UIKeepName;

    [HeavyDutyInspector.Comment("連續登入已領取動畫", HeavyDutyInspector.CommentType.Info)]
    public GameObject UIKeepEffect;
    
    /// <summary>
    /// The seven day items created in AwakeStage and reused for every page. UpdateWeekRewardItem
    /// indexes 0 to 6, so these must exist before ShowStage.
    /// </summary>
    private IList<GameObject> RewardItem = new List<GameObject>();
    
    private int _nowPage = 0;
    
    /// <summary>
    /// Static so that the static Show coroutine can read it. It is reset to false before Show's
    /// wait loop and set to true by HideStage.
    /// </summary>
    private static bool _cancel = false;

    public static IEnumerator Show()
    {
        // When ReceiveReward is set, it is cleared first, and the login data request is awaited
        // before Day and Month are checked.
        if (AllBuildStatus.ReceiveReward.Value)
        {
            AllBuildStatus.ReceiveReward.Value = false;
            yield return CoroutineEx.StartCoroutine(MainControl.Instance.AskLgoinReward());
        }

        // A Day or Month of zero or less counts as no data: a message is queued and the panel is
        // not opened.
        if (Common.Data.Datas.LoginRewardData.Day <= 0 || Common.Data.Datas.LoginRewardData.Month <= 0)
        {
            var data = new Engine.Message.MessageData(
                MID.MessageYes, SBSettings.String[60505].Msg);
            Engine.Message.MessageManager.AddMessage(data);
            
            yield break;
        }
        NetLoadMaskObj.Instance.ShowAlphaMask();
        yield return CoroutineEx.StartCoroutine(Engine.Stage.StageManager.AddStageAsync(SID.LoginRewardPanel));
        NetLoadMaskObj.Instance.HideMask();
        _cancel = false;
        // Polls once per frame. The loop ends only when HideStage sets _cancel.
        while (!_cancel)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    public override void AwakeStage()
    {
        CreateRewardItem();
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        UpdateUI();
        // A pending reward is claimed automatically, one second after the page has been drawn with
        // that day selected.
        if (Common.Data.Datas.LoginRewardData.CanGetReward)
        {
            yield return new WaitForSeconds(1);
            yield return StartCoroutine(GetReward());
        }
    }

    public override void EndStage()
    {
        for (var i = 0; i < RewardItem.Count; i++)
        {
            Object.Destroy(RewardItem[i]);
        }
        RewardItem.Clear();
    }

    public override IEnumerator HideStage()
    {
        _cancel = true;
        // Reward is still set only if the panel closes before GetReward has run, for example
        // during the one-second wait, so the reward is granted on close. SetRewardGotAlready
        // clears it, so after a finished claim this branch is skipped.
        if (Common.Data.Datas.LoginRewardData.Reward != null)
        {
            SetRewardGotAlready();

        }
        Engine.Stage.StageManager.DestoryStage(SID.LoginRewardPanel);
        StopCoroutine(GetReward());
        yield break;
    }

    public void OnClose()
    {
        CoroutineEx.StartCoroutine(Engine.Stage.StageManager.HideStage(SID.LoginRewardPanel));
    }

    private void CreateRewardItem()
    {
        var day = 0;
        // Day / 7 gives the page, for example day 9 gives page 1. UpdateWeekReward sets the page
        // again when the stage is shown.
        _nowPage = Common.Data.Datas.LoginRewardData.Day / MaxItemInOnePage;

        for (int i = 0; i < MaxItemInOnePage; i++)
        {
            day = _nowPage * MaxItemInOnePage + i + 1;
            // Only the seventh slot (i = 6) is drawn at full scale; the others use 0.9.
            var go = (i % MaxItemInOnePage) == 6;
            var item = UIItemContainer.gameObject.ExAddChild(LoginAward);
            // Slots are 132 units apart, so x runs from -400 for the first slot to 392 for the
            // seventh.
            item.transform.localPosition = new Vector3(-400 + 132 * i, -158, 0);
            item.transform.localScale = new Vector3(go ? 1 : 0.9f, go ? 1 : 0.9f, 1);
            item.SetActive(true);
            RewardItem.Add(item);
        }
        StartCoroutine(createAssistantImg());
    }

    private IEnumerator createAssistantImg()
    {
        string key = SBSettings.Adviser[UserData.Assistant].PicPath;
        TextureDataRequest req = new TextureDataRequest(key, 1);
        yield return CoroutineEx.StartCoroutine(
            DatasManager.Load(req, StorageType.WeakSave));
        
        Adviser.texture = (Texture)req.MainData;
    }
    
    private void UpdateSingleRewardItem(GameObject obj, int day)
    {
        // The month selects a sub-table, and the per-day reward id for this day is looked up in
        // it.
        var currentID = SBSettings.SignInReward[Common.Data.Datas.LoginRewardData.Month].SubId;
        // Every seventh day (7, 14, 21, 28) is drawn as a card board without an arrow, and it
        // glows while unclaimed.
        var go = (day % MaxItemInOnePage == 0);

        var loginRewardData = new LoginRewardData
        {
            Data = new ResourceItemBoardStruc(string.Format(SBSettings.String[60502].Msg, day),
                go ? BoardItemType.BOARD_CARD : BoardItemType.BOARD_MONEY),
            RewardId = SBSettings.SubSignInReward[currentID].DayRewardID(day),
            ShowArrow = !go,
            Selected = false
        };

        // Example with Day 9. If the reward can be taken, days 1 to 8 are received and day 9 is
        // selected. If it was already taken, days 1 to 9 are received and day 10 is selected.
        if (day < Common.Data.Datas.LoginRewardData.Day)
        {
            loginRewardData.Received = true;
        }
        else if (day == Common.Data.Datas.LoginRewardData.Day)
        {
            loginRewardData.Selected = Common.Data.Datas.LoginRewardData.CanGetReward;
            loginRewardData.Received = !Common.Data.Datas.LoginRewardData.CanGetReward;
        }
        else if (day == Common.Data.Datas.LoginRewardData.Day + 1 && !Common.Data.Datas.LoginRewardData.CanGetReward)
        {
            loginRewardData.Selected = true;
            loginRewardData.Received = false;
        }
        else
        {
            loginRewardData.Received = false;
        }

        loginRewardData.ShowLightEffect = go && !loginRewardData.Received;

        var item = obj.GetComponent<LoginRewardItem>();
        item.ResetCard(loginRewardData);
        item.Initialize();
    }

    private void UpdateWeekRewardItem(int page)
    {
        for (int i = 0; i < MaxItemInOnePage; i++)
        {
            UpdateSingleRewardItem(RewardItem[i], (page * MaxItemInOnePage) + i + 1);
        }
    }

    private void UpdateUI()
    {
        UpdateWeekReward();
        UpdateTip();
        UpdateUpReward(SBSettings.SignInReward[Common.Data.Datas.LoginRewardData.Month].TodayLoginReward, 
            UITodayItemContainer, UITodayName);
        UpdateUpReward(SBSettings.SignInReward[Common.Data.Datas.LoginRewardData.Month].KeepLoginReward, 
            UIKeepItemContainer, UIKeepName);
    }

    private void UpdateWeekReward()
    {
        // After a claim on a week's last day, Day / 7 moves on to the next page so the next
        // selectable day shows; for example, Day 14 claimed gives page 2 with day 15. Day 28 is
        // excluded because page 3 is the last. Otherwise (Day - 1) / 7 keeps the page that holds
        // Day; for example, Day 14 unclaimed gives 13 / 7 = 1.
        if (!Common.Data.Datas.LoginRewardData.CanGetReward && Common.Data.Datas.LoginRewardData.Day % MaxItemInOnePage == 0 && Common.Data.Datas.LoginRewardData.Day != 28)
        {
            UpdateToWeek(Common.Data.Datas.LoginRewardData.Day / MaxItemInOnePage);
        }
        else
        {
            UpdateToWeek((Common.Data.Datas.LoginRewardData.Day - 1) / MaxItemInOnePage);
        }
    }

    private void UpdateToWeek(int week)
    {
        string weekText = string.Empty;
        // Only weeks 0 to 3 get a label. Any other value leaves the week text empty.
        if(week == 0)
        {
            weekText = "一";
        }
        else if(week == 1)
        {
            weekText = "二";
        }
        else if(week == 2)
        {
            weekText = "三";
        }
        else if(week == 3)
        {
            weekText = "四";
        }

        _nowPage = week;

        // The previous and next buttons are hidden on the first and last page. The page marker
        // moves 40 units per page, from -80 on page 0 to 40 on page 3.
        UIPrevWeek.SetActive(week != 0);
        UINextWeek.SetActive(week != 3);
        UISelectedWeek.transform.localPosition = new Vector3(-80 + 40 * _nowPage, 2, 0);
        UIWeek.text = string.Format(SBSettings.String[60501].Msg, weekText);

        UpdateWeekRewardItem(_nowPage);
    }

    private void UpdateUpReward(int rewardId, GameObject container, Text nameText)
    {
        // Only the first item of the reward package is shown. Its background image and its Bar and
        // Num children are hidden, and the count appears in the name text instead.
        var items = SBResource.GetResoureItemsFromPackage(rewardId);
        var iconobj = items[0].AddResourceIconObj(container);
        iconobj.GetComponent<Image>().enabled = false;
        if (iconobj.transform.Find("Bar") != null)
        {
            iconobj.transform.Find("Bar").gameObject.SetActive(false);
        }
        if (iconobj.transform.Find("Num") != null)
        {
            iconobj.transform.Find("Num").gameObject.SetActive(false);
        }


        nameText.text = items[0].ResourceName + " <color=#ffd88c>X" + items[0].Count + "</color>";

        // Once today's reward is taken, the collected effect is shown on the daily reward. It is
        // shown on the consecutive reward only when IsKeepLogin is set. Both start their Animator
        // in the Empty state.
        if (!Common.Data.Datas.LoginRewardData.CanGetReward)
        {
            if (container == UITodayItemContainer)
            {
                var animator = UITodayEffect.GetComponent<Animator>();
                animator.Play("Empty");
                UITodayEffect.SetActive(true);
            }
            else if (container == UIKeepItemContainer && Common.Data.Datas.LoginRewardData.IsKeepLogin)
            {
                var animator = UIKeepEffect.GetComponent<Animator>();
                animator.Play("Empty");
                UIKeepEffect.SetActive(true);
            }
        }

    }

    private void UpdateTip()
    {
        var tipId = Common.Data.Datas.LoginRewardData.CanGetReward ? 60503 : 60504;
        UIRewardTip.text = SBSettings.String[tipId].Msg;
    }

    private IEnumerator GetReward()
    {
        var animator = UITodayEffect.GetComponent<Animator>();
        animator.Play("LoginAward_Receive");
        UITodayEffect.SetActive(true);

        if (Common.Data.Datas.LoginRewardData.IsKeepLogin)
        {
            animator = UIKeepEffect.GetComponent<Animator>();
            animator.Play("LoginAward_Receive");
            UIKeepEffect.SetActive(true);
        }

        // (Day - 1) % 7 gives today's slot on its page; for example, Day 10 gives slot 2, the
        // third item.
        var todayItem = RewardItem[(Common.Data.Datas.LoginRewardData.Day - 1) % MaxItemInOnePage].GetComponent<LoginRewardItem>();
        todayItem.SetReceive(true, true);
        todayItem.SetMask(true);
        todayItem.SetLightEffect(false);

        AudioManager.Play(OnStempEffect, AudioKind.SOUND);
        // Granting and clearing the flag come before UpdateTip and UpdateWeekReward, so both read
        // CanGetReward as false. That can move the view to the next page.
        SetRewardGotAlready();
        UpdateTip();
        UpdateWeekReward();
        yield return new WaitForSeconds(.5f);
    }


    public void SetRewardGotAlready()
    {
        // Adds the pending reward to the player's resources, then clears the can-get flag and the
        // stored reward. After this, the Reward check in HideStage is false.
        ResourceManager.AddResourceItems(Common.Data.Datas.LoginRewardData.Reward);
        Common.Data.Datas.LoginRewardData.SetCanGet(false);
        Common.Data.Datas.LoginRewardData.SetReward(null);
    }

    public void OnNextWeek()
    {
        // Paging is held to pages 0 to 3, and the click sound plays even at either end.
        if (_nowPage < 3)
        {
            _nowPage++;
            UpdateToWeek(_nowPage);
        }
        AudioManagerEx.Play(AudioID.Click1);
    }

    public void OnPrevWeek()
    {
        if (_nowPage > 0)
        {
            _nowPage--;
            UpdateToWeek(_nowPage);
        }
        AudioManagerEx.Play(AudioID.Click1);
    }
}
