/*
 * Holds the data and behaviour behind a baseball battle screen and the card collection book.
 * TeamInfo builds one side's pitcher, batting-order and fielding arrays from a nested Json record,
 * and tracks the current pitcher, current hitter and score. The speed and pause components cycle a
 * value, show the matching flag object and push the value to the animation routine, the ball or
 * the game controller. BookController is the collection stage: it creates a BookTop bar, opens
 * BookMainController's camp and quality progress screen, and routes a selection to
 * BookCardController's card grid and flip-able big card. CardPackContent lists a pack's
 * probability entries, and each CardPackContentObj rebuilds its small card when reset.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using HeavyDutyInspector;
using Engine.Stage;
using Engine.Resource;
using Common.Players;
using Common.Players.Enums;
using Common.Settings;
using static Common.Data.Datas;
using Battle.Datas;
using Engine.Utility;

namespace Battle.Datas
{
	/// <summary>
	/// One team's roster and batting state for a battle, built once from the team's Json record;
	/// the indexes start at the first pitcher and the first hitter.
	/// </summary>
	public class TeamInfo
	{
		/// <summary>
		/// Kept so that TeamId, TeamName and LogoId read from _data[1][1] on every access instead
		/// of being copied.
		/// </summary>
		private Json _data;
		private PlayerStatusData.SkillData _startValue = new PlayerStatusData.SkillData();
		public PlayerStatusData.SkillData StartValue { get { return _startValue; } }

		/// <summary>
		/// Pitchers come from _data[2][1], hitters from _data[3][1], and the captain's card id from
		/// _data[1][1][3]; each member entry is handed to PlayerBattleDB as is.
		/// </summary>
		public TeamInfo(Json data, bool isHome)
		{
			_data = data;
            IsHome = isHome;
			CurrentPitcherIndex = 0;
			CurrentHitterIndex = 0;

			//投手列表初始化 2-0-0-Member table-屬性
			Json member = _data[2][1];
			int memberCount = member.Count;
			Pitchers = new PlayerBattleDB[memberCount];
			for (int i = 0; i < memberCount; ++i)
			{
				DebugEx.Log(member[i].ToString());
				Pitchers[i] = new PlayerBattleDB(this, member[i]);
				DebugEx.Log("建立投手:", Pitchers[i].CardId, Pitchers[i].Name, Pitchers[i].TotalAbility);
			}

			//野手列表初始化 2-0-0-Member table-屬性
			member = _data[3][1];
			// The same hitter objects fill two arrays: Hitters in Json (batting) order and
			// Fielders by field position.
			memberCount = member.Count;
			Hitters = new PlayerBattleDB[memberCount];
			Fielders = new PlayerBattleDB[memberCount];
			for (int i = 0; i < memberCount; ++i)
			{
				DebugEx.Log(member[i].ToString());
				PlayerBattleDB db = new PlayerBattleDB(this, member[i]);
				DebugEx.Log("建立野手:", db.CardId, db.Name, db.TotalAbility);
				Hitters[i] = db;
				// FieldIndex is 1-based and must lie in 1..memberCount, so a player with
				// FieldIndex 1 lands in Fielders[0]; a value outside that range throws here.
				Fielders[db.FieldIndex - 1] = db;
			}

			//隊長
			Captain = new Common.Players.PlayerBase(_data[1][1][3].IntValue);
		}

		public bool IsHome { get; private set; }

		//隊伍id
		public string TeamId { get { return _data[1][1][0].StringValue; } }

		//隊伍名字
		public string TeamName { get { return _data[1][1][1].StringValue; } }

		//logoid
		public int LogoId { get { return _data[1][1][2].IntValue; } }

		//隊長
		public Common.Players.PlayerBase Captain { get; private set; }

		//先發投手列表
		public PlayerBattleDB[] Pitchers { get; private set; }

		//先發野手列表
		public PlayerBattleDB[] Hitters { get; private set; }

        public PlayerBattleDB[] Fielders { get; private set; }

        //當前投手
		public int CurrentPitcherIndex { get; private set; }
		/// <summary>
		/// No range check: CurrentPitcherIndex must stay within Pitchers, which NextPitcher relies
		/// on its caller to keep.
		/// </summary>
		public PlayerBattleDB CurrentPitcher { get { return Pitchers[CurrentPitcherIndex]; } }

		//打擊順位
		public int CurrentHitterIndex { get; private set; }
		public PlayerBattleDB CurrentHitter { get { return Hitters[CurrentHitterIndex]; } }
		public PlayerBattleDB NextHitter
		{
			get
			{
				// Wraps to the top of the order, e.g. with 9 hitters and CurrentHitterIndex 8, (8
				// + 1) % 9 = 0, so the first hitter is next.
				return Hitters[(CurrentHitterIndex + 1) % Hitters.Length]; 
			}
		}

		public bool NextChangeHitter { get; set; }

		public int Score { get; set; }

		/// <summary>
		/// Takes a 1-based pitcher number; NextPitcher(2) selects Pitchers[1], and an index of 0
		/// leaves -1, which makes CurrentPitcher throw.
		/// </summary>
		public void NextPitcher(int index)
		{
			CurrentPitcherIndex = index - 1;	// 下面一個Index = 指定投手.CurrentIndex + 1 加1是因為index從1開始算起
		}

		/// <summary>
		/// Advances the batting order only while NextChangeHitter is set; the flag is not cleared
		/// here, so it stays set until a caller resets it.
		/// </summary>
		public void ChangeNextHitter()
		{
			if (NextChangeHitter)
			{
				// Same wrap as NextHitter, so after this call CurrentHitter equals the previous
				// NextHitter.
				CurrentHitterIndex = (CurrentHitterIndex + 1) % Hitters.Length;
			}
		}
	}
}
/// <summary>
/// Cycles the battle playback speed through 1..MaxSpeed and applies it both to the static animation
/// multiplier and to the ball controller.
/// </summary>
public class BattleChangeSpeed : MonoBehaviour
{
    [Comment("速度旗標", CommentType.Info)]
    public GameObject[] SpeedFlags;

    [Comment("球控制器", CommentType.Info)]
    public BattleBallAC BallAC;

    [Comment("最大速度", CommentType.Info)]
    [Range(1, 3)]
    public int MaxSpeed = 2;

    /// <summary>
    /// 1-based; also picks the flag SpeedFlags[_currentSpeed - 1], so SpeedFlags needs at least
    /// MaxSpeed entries.
    /// </summary>
    private int _currentSpeed = 1;
    private static readonly float DEFAULT_SPEED = 1.5f;

    /// <summary>
    /// 這邊是為了在battle scene取消時，設定回預設的速度。避免跑掉
    /// </summary>
    void Awake()
    {
        RefreshUI();
        // The multiplier is 1.5 times the level: 1.5 at level 1, 3.0 at level 2, 4.5 at level 3.
        BattleAnimatorTriggerRoutine.SpeedMultiple = DEFAULT_SPEED * _currentSpeed;
        BallAC.Speed = _currentSpeed;
    }

    private void RefreshUI()
    {
        SpeedFlags.ForEach(f => f.SetActive(false));
        // Hides every flag first so exactly one flag, the current level's, is left active.
        SpeedFlags[_currentSpeed - 1].SetActive(true);
    }

    public void NextSpeed()
    {
        // Steps up and wraps; with MaxSpeed 2 the sequence is 1 → 2 → 1, and with 3 it is 1 → 2 →
        // 3 → 1.
        _currentSpeed = (_currentSpeed % MaxSpeed) + 1;
        RefreshUI();

        BattleAnimatorTriggerRoutine.SpeedMultiple = DEFAULT_SPEED * _currentSpeed;
        BallAC.Speed = _currentSpeed;
    }
}
/// <summary>
/// Toggles pause, keeping the two flag objects and GameController.Pause in step with _isPause.
/// </summary>
public class BattlePauseOrPlay : MonoBehaviour
{
    [Comment("遊戲控制器", CommentType.Info)]
    public BattleGameController GameController;

    [Comment("暫停旗標", CommentType.Info)]
    public GameObject PauseFlag;

    [Comment("播放旗標", CommentType.Info)]
    public GameObject PlayFlag;

    private bool _isPause = false;
    /// <summary>
    /// Setting Pause only refreshes the flags; GameController is updated separately, in Awake and
    /// SetPauseOrPlay.
    /// </summary>
    public bool Pause
    {
        get
        {
            return _isPause;
        }
        set
        {
            _isPause = value;
            RefreshUI();
        }
    }

    void Awake()
    {
        RefreshUI();
        GameController.Pause = Pause;
    }

    private void RefreshUI()
    {
        // PauseFlag shows while playing and PlayFlag while paused, so the visible flag is the
        // action the next press performs.
        PauseFlag.SetActive(!Pause);
        PlayFlag.SetActive(Pause);
    }

    /// <summary>
    /// Button handler: flips the state, then forwards the new value to the game controller.
    /// </summary>
    public void SetPauseOrPlay()
    {
        Pause = !Pause;
        GameController.Pause = Pause;
    }
}

/// <summary>
/// Hides MethodGameObject on any click on this object; BattleResultShowTip is its counterpart that
/// shows it.
/// </summary>
public class BattleResultHideTip : MonoBehaviour, IPointerClickHandler
{
    public GameObject MethodGameObject;

    public void OnPointerClick(PointerEventData eventData)
    {
        MethodGameObject.SetActive(false);
        return;
    }
}

/// <summary>
/// Shows MethodGameObject on click, undoing BattleResultHideTip.
/// </summary>
public class BattleResultShowTip : MonoBehaviour, IPointerClickHandler
{
    public GameObject MethodGameObject;

    public void OnPointerClick(PointerEventData eventData)
    {
        MethodGameObject.SetActive(true);
        return;
    }
}

/// <summary>
/// Stage for the collection book: it owns the top bar and switches between the camp/quality
/// overview (Main) and the filtered card grid (Cards).
/// </summary>
public class BookController : BaseStage
{
    [Comment("收集冊選擇", CommentType.Info)]
    public BookMainController Main;
    [Comment("卡片選擇", CommentType.Info)]
    public BookCardController Cards;

    /// <summary>
    /// Set to HideCard while the card grid is open, so Back closes the grid first; null means Back
    /// leaves the book.
    /// </summary>
    private Action _backTo;
    private BookTop _topBar;

    //初始化，建立top bar，提供給Main & Card使用
    /// <summary>
    /// 提供所有button的基礎建設
    /// 設定各設定button的效果
    /// </summary>     
    public override void AwakeStage()
    {
        // The top bar prefab is loaded from the StageManager path for SID.BookTop and attached as
        // a child of this stage.
        GameObject go = Resources.Load<GameObject>(StageManager.GetCompletePath(SID.BookTop));        
        _topBar = gameObject.ExAddChild(go).GetComponent<BookTop>();
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Both panels are initialised before Main.Show; Cards.Initialize deactivates the card
        // grid, so only the overview is visible at first.
        Main.Initialize();
        Cards.Initialize();
        Main.Show();

        _topBar.Initialize();
        _topBar.ShowMain();

        MainControl.LogScreen(SID.BookController.ToString());
        yield return 0;
    }

    /// <summary>
    /// 顯示
    /// </summary>
    public static IEnumerator Show(GameObject parent)
    {
        // The ball mask covers the screen while the stage is added and is hidden once AddStage
        // completes.
        NetLoadMaskObj.Instance.ShowBallMask();
        yield return CoroutineEx.StartCoroutine(StageManager.AddStage(parent, SID.BookController));
        NetLoadMaskObj.Instance.HideMask();
    }

    public void OpenAtari()
    {
        CoroutineEx.StartCoroutine(AtariController.Show());
    }

    /// <summary>
    /// 關閉
    /// </summary>
    public void Back()
    {
        // Two-level back: from the card grid to the overview, from the overview to the main menu.
        if (_backTo != null)
        {
            _backTo();
        }
        else
        {
            BackHome();
        }
    }

    /// <summary>
    /// 關閉
    /// </summary>
    public void BackHome()
    {
        CoroutineEx.StartCoroutine(GoBackHome());
    }

    /// <summary>
    /// Shows the main menu before destroying this stage, so the book stays on screen until its
    /// replacement is up.
    /// </summary>
    IEnumerator GoBackHome()
    {
        _backTo = null;
        yield return CoroutineEx.StartCoroutine(MainMenuController.Show());
        StageManager.DestoryStage(SID.BookController);
    }

    public void ShowCard(BookFilterType type, int param)
    {
        // Registers HideCard as the back action before opening the grid, so the top bar's back
        // button closes the grid.
        _backTo = HideCard;
        Cards.Show(type, param);

        // Picks the tip text id from the filter: camp 3 gives 18103 and quality 2 gives 18112;
        // other filter types leave key 0.
        int key = 0;
        if (type == BookFilterType.CAMP)
            key = 18100 + param;
        else if (type == BookFilterType.QUAILITY)
            key = 18110 + param;
        _topBar.SetTopTip(SBSettings.String[key].Msg);
        _topBar.ShowCards();
    }

    public void HideCard()
    {
        _backTo = null;
        Cards.Hide();
        _topBar.ShowMain();
    }
}

/// <summary>
/// Top bar for the book; its back and home messages are forwarded to the BookController.
/// </summary>
public class BookTop : TopBar
{
    public GameObject UI_TopTip;

    public Text UI_TextTip;

    private BookController _bookController;

    void Awake()
    {
        AwakeStage();
    }

    public void Initialize()
    {
        // Finds the controller by a fixed hierarchy path, so BookController must sit at
        // Canvas/BookControllerPoint/BookController when Initialize runs.
        _bookController = GameObject.Find("Canvas/BookControllerPoint/BookController").GetComponent<BookController>();
    }

    public override void OnSendTopBarBackMessage()
    {
        _bookController.Back();
    }

    public override void OnSendTopBarHomeMessage()
    {
        _bookController.BackHome();
    }

    public void ShowMain()
    {
        UI_TopTip.SetActive(false);
        // Overview mode: the tip is hidden and the return, money and gold items are shown.
        ShowTopBarObj(TopBarObj.TopBarReturnObj, TopBarObj.TopBarMoneyObj, TopBarObj.TopBarGoldObj);
    }

    public void ShowCards()
    {
        UI_TopTip.SetActive(true);
        // Grid mode: the tip is shown and only the enum's default value is passed instead of the
        // overview's item set.
        ShowTopBarObj(default(TopBarObj));
    }

    public void SetTopTip(string str)
    {
        UI_TextTip.text = str;
    }
}

/// <summary>
/// Animator state names for the big card; Play and IsName match them against states in the
/// Book_BigCard controller.
/// </summary>
public class BookTurnAnimation
{
    public static string HIDE = "Book_BigCard@Hide";
    public static string ACTIVE = "Book_BigCard@Active";
    public static string TURN_BACK = "Book_BigCard@TurnBack";
    public static string TURN_FRONT = "Book_BigCard@TurnFront";
}

/// <summary>
/// Card grid of one collection: released cards for a camp or a quality, with cards not owned
/// masked, and one selected card shown in a flippable big card.
/// </summary>
public class BookCardController : SelectCardPanel
{
    [Comment("大卡父物件", CommentType.Info)]
    public GameObject BigCardPosition = null;

    [Comment("收集冊類別名稱", CommentType.Info)]
    public Image Category;
    [Comment("陣營圖", CommentType.Info)]
    public Sprite[] Camp;
    [Comment("品質圖", CommentType.Info)]
    public Sprite[] Quality;

    [Comment("翻轉卡片按鈕", CommentType.Info)]
    public Button UI_Reversal;
    [Comment("點選武將看大卡提示", CommentType.Info)]
    public GameObject UI_BigCardTip;

    private GameObject _perfectBigCard = null;
    private GameObject _cardLeftPannel = null;
    private GameObject _cardRightPannel = null;
    private Animator _bigCardAnimator;
    private Vector3 _bigCardLeftPosition = new Vector3(0, 0, 0);
    private Vector3 _bigCardRightPosition = new Vector3(0, 0, 0);
    private static string _animationName = "Status";
	public void Initialize(){
        // Builds the page selector and the big card before the panel is hidden and AwakeStage
        // runs.
        CreateObj();
        gameObject.SetActive(false);
        UI_Reversal.interactable = false;
		AwakeStage();
	}
	
	private void CreateObj()
	{
		GameObject obj = Resources.Load<GameObject>(CommonPageSelector.ComonPrefabURL);
        _selectPage = SelectPagePosition.ExAddChild(obj).GetComponent<CommonPageSelector>();
        
        CardPrefab = Resources.Load<GameObject>("ResourceItem/PlayerCard/SmallCard");

        GameObject perfectBigCard = Resources.Load<GameObject>("ResourceItem/PlayerCard/PerfectBigCard");
        // The big card is instantiated once and reused; selecting a card only resets its contents.
        _perfectBigCard = BigCardPosition.gameObject.ExAddChild(perfectBigCard, "PerfectBigCard");
        _cardLeftPannel = _perfectBigCard.transform.FindChild("CardLeft").gameObject;
        _cardRightPannel = _perfectBigCard.transform.FindChild("CardInfo").gameObject;
        // Both panels are moved to local zero, since both position fields are zero vectors.
        _cardLeftPannel.transform.localPosition = _bigCardLeftPosition;
        _cardRightPannel.transform.localPosition = _bigCardRightPosition;
        _bigCardAnimator = _perfectBigCard.AddComponent<Animator>();
        // A fresh Animator with an instantiated copy of the Book_BigCard controller drives the
        // flip, starting in the hidden state.
        RuntimeAnimatorController bigCardAnimator = UnityEngine.Object.Instantiate(Resources.Load<RuntimeAnimatorController>("Book/Animations/Book_BigCard")) as RuntimeAnimatorController;
        _bigCardAnimator.runtimeAnimatorController = bigCardAnimator;
        _bigCardAnimator.Play(BookTurnAnimation.HIDE);
        UI_BigCardTip.SetActive(true);
    }

    public void Show(BookFilterType type, int id)
    {
        gameObject.SetActive(true);

        IList<string> cardList = new List<string>();
        cardList = GetFilterList(type, id);
        // Cards in the filtered list that are absent from BookData.CardIDs go to
        // _blackPlayerIdList, which UpdateNormalBlack masks.
        _blackPlayerIdList = GetNotOwnedList(type, cardList);

        int index = 0;
        Sprite sprite;
        if (type == BookFilterType.CAMP)
        {
            // Camp ids run 1–4 and then 9, so camp 9 uses Camp[4]; camp 2 uses Camp[1]. Quality n
            // uses Quality[n - 1].
            if (id == 9)
            {
                index = 4;
            }
            else
            {
                index = id - 1;
            }
            sprite = Camp[index];
        }
        else
        {
            index = id - 1;
            sprite = Quality[index];
        }
		Category.sprite = sprite;
        Category.gameObject.SetActive(true);

        SetPlayerList(cardList);

        // Every Show starts with the big card hidden, the flip button disabled and the tip shown,
        // whatever was selected before.
        _bigCardAnimator.Play(BookTurnAnimation.HIDE);
        UI_Reversal.interactable = false;
        UI_BigCardTip.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 取得收集冊卡片清單
    /// </summary>
    /// <param name="type">收集冊過濾方式</param>
    /// <param name="param">收集冊過濾數值</param>
    /// <returns></returns>
    private IList<string> GetFilterList(BookFilterType type, int param)
    {
        // Scans every player id in settings, parsing each id string to an int; unreleased cards
        // are skipped.
        string[] totalPlayerList = SBSettings.Players.IDs;
        IList<string> cardList = new List<string>();

        for (int i = 0; i < totalPlayerList.Length; i++)
        {
            PlayerBase card = new PlayerBase(System.Convert.ToInt32(totalPlayerList[i]));
            if (!card.IsRelease)
                continue;

            if ((type == BookFilterType.CAMP && card.CampId == param) || (type == BookFilterType.QUAILITY && card.QualityId == param))
            {
                cardList.Add(totalPlayerList[i]);
            }
        }

        return cardList;
    }

    /// <summary>
    /// 取得尚未擁有的清單
    /// </summary>
    /// <param name="type">收集冊過濾方式</param>
    /// <param name="cardList">收集冊卡片清單</param>
    /// <returns></returns>
    private IList<string> GetNotOwnedList(BookFilterType type, IList<string> cardList)
    {
        // Despite its name, the list collects the ids that BookData.CardIDs does not contain,
        // keeping the input order.
        IList<string> ownedCardList = new List<string>();

        for (int i = 0; i < cardList.Count; i++)
        {
            if (!BookData.CardIDs.Contains(cardList[i]))
            {
                ownedCardList.Add(cardList[i]);
            }
        }

        return ownedCardList;
    }

    protected override void ResetPlayer(MinCard script, string playerID)
    {
        SmallCard card = script as SmallCard;
        // The grid stores ids as strings, so each one is parsed back to an int to build the
        // PlayerBase.
        PlayerBase player = new PlayerBase(System.Convert.ToInt32(playerID));
        script.ResetCard(player);
    }

    protected override void UpdateNormalBlack()
    {
        bool blackMask = false;
        for (int i = 0; i < _minCardList.Count; i++)
        {
            if (_minCardList[i].PlayerInfo == null)
                continue;

            // Masks not-owned cards and replaces their allText with " - "; cards without
            // PlayerInfo are skipped.
            blackMask = _blackPlayerIdList.Contains(_minCardList[i].PlayerInfo.CardId.ToString());
            CardEditor.Method.CardEditorMethod.MaskCard(_minCardList[i].transform.parent.transform, blackMask);
            if (blackMask)
            {
                _minCardList[i].transform.FindChild("allText").GetComponent<Text>().text = " - ";
            }
        }
    }

    /// <summary>
    /// Highlights the card whose id is in _selectPlayerIDList and clears the highlight on all the
    /// others.
    /// </summary>
    protected override void UpdateSelectBlack()
    {
        for (int i = 0; i < _minCardList.Count; i++)
        {
            if (_minCardList[i].Info == null)
                continue;

            if (_selectPlayerIDList.Contains(_minCardList[i].Info.CardId.ToString()))
            {
                CardEditor.Method.CardEditorMethod.SelectCard(_minCardList[i].transform.parent.transform);
            }
            else
            {
                CardEditor.Method.CardEditorMethod.CancelSelectCard(_minCardList[i].transform.parent.transform);
            }
        }
    }

    public override void OnSendClickCardMessage(object[] param)
    {
        MinCard script = param[0] as MinCard;

        // Clicking a card toggles it: an unselected card becomes the only selection, and clicking
        // the selected card again deselects it.
        if (!_selectPlayerIDList.Contains(script.PlayerInfo.CardId.ToString()))
        {
            _perfectBigCard.GetComponent<BigCard>().ResetCard(script.PlayerInfo);
            SelectPlayer(script);
        }
        else
        {
            CancelSelectPlayer(script);
        }
        UpdateSelectBlack();
    }

    public override void OnSendLongPressCardMessage(object[] param)
    {
        
    }

    protected override void SelectPlayer(MinCard targetCard)
    {
        // The list is cleared first, so it never holds more than one id.
        _selectPlayerIDList.Clear();
        _selectPlayerIDList.Add(targetCard.PlayerInfo.CardId.ToString());
        _bigCardAnimator.Play(BookTurnAnimation.ACTIVE);
        UI_Reversal.interactable = true;
        _perfectBigCard.GetComponent<PerfectBigCard>().ResetCard(targetCard.PlayerInfo);
    }

    /// <summary>
    /// Returns the big card to hidden and disables the flip button before removing the id.
    /// </summary>
    protected override void CancelSelectPlayer(MinCard targetCard)
    {
        _bigCardAnimator.Play(BookTurnAnimation.HIDE);
        UI_Reversal.interactable = false;
        UI_BigCardTip.SetActive(true);

        _selectPlayerIDList.Remove(targetCard.PlayerInfo.CardId.ToString());
    }

    protected override void UpdatePlayerPanel()
    {
        base.UpdatePlayerPanel();

        _selectPlayerIDList.Clear();
        // Selection is dropped whenever the page is rebuilt; the explicit SmallCard loop type
        // means each entry must be a SmallCard or the cast throws.
        foreach (SmallCard smallCard in _minCardList)
        {
            smallCard.EffectStar34.SetActive(false);
            smallCard.EffectStar56.SetActive(false);
        }
    }

    /// <summary>
    /// Flip button: from HIDE it plays ACTIVE, from ACTIVE or TURN_FRONT it turns to the back, and
    /// from TURN_BACK it turns to the front; any other state is ignored.
    /// </summary>
    public void OnTurnPage()
    {
        AnimatorStateInfo stateInfo = _bigCardAnimator.GetCurrentAnimatorStateInfo(0);
        AudioManagerEx.Play(AudioID.Click1);
        UI_BigCardTip.SetActive(false);

        // Reads layer 0's current state, so a press during a transition acts on the state being
        // left.
        if (stateInfo.IsName(BookTurnAnimation.HIDE))
        {
            this._bigCardAnimator.Play(BookTurnAnimation.ACTIVE);
        }
        else if(stateInfo.IsName(BookTurnAnimation.ACTIVE) || stateInfo.IsName(BookTurnAnimation.TURN_FRONT))
        {
            this._bigCardAnimator.Play(BookTurnAnimation.TURN_BACK);
        }
        else if(stateInfo.IsName(BookTurnAnimation.TURN_BACK))
        {
            this._bigCardAnimator.Play(BookTurnAnimation.TURN_FRONT);
        }
    }
}

/// <summary>
/// One progress row: an owned/total label, a percent label and a fill bar.
/// </summary>
public class BookItem : MonoBehaviour
{
    private Text _text_amount;
    private Text _text_percent;
    private Image _img_bar;
    
    public void SetData(int own, int total)
    {
        // Integer percent, truncated: 7 of 20 gives 35% and a fill of 0.35, while 1 of 3 gives
        // 33%; a total of 0 gives 0 instead of dividing by zero.
        int percent = total > 0 ? (own * 100) / total : 0;
        _text_amount = transform.FindChild("Groups/text_amount").gameObject.GetComponent<Text>();
        _text_percent = transform.FindChild("Groups/text_percent").gameObject.GetComponent<Text>();
        _img_bar = transform.FindChild("Groups/img_bar").gameObject.GetComponent<Image>();

        _text_amount.text = string.Format("{0} / {1}", own, total);
        _text_percent.text = string.Format("{0}%", percent);
        _img_bar.fillAmount = percent / 100f;
    }
}

/// <summary>
/// Overview screen: one BookItem per camp and per quality, each showing owned against released card
/// counts, with a click opening that collection.
/// </summary>
public class BookMainController : MonoBehaviour
{
	public BookController _bookController;

    [Comment("陣營", CommentType.Info)]
	public BookItem[] Camp;

    [Comment("品質", CommentType.Info)]
	public BookItem[] Quality;

	/// <summary>
	/// Static, so the released-card totals outlive this stage and are counted only once per run, by
	/// the first Initialize.
	/// </summary>
	private static Dictionary<int, int> _cardByCamp;
	private static Dictionary<int, int> _cardByQuality;

	/// <summary>
	/// Seeds every enum value with 0 before counting, so the counting code can increment any key
	/// directly.
	/// </summary>
	public void Initialize()
	{
		if (_cardByCamp == null)
		{
			_cardByCamp = new Dictionary<int, int>();
			_cardByQuality = new Dictionary<int, int>();
			foreach (int key in System.Enum.GetValues(typeof(PlayerCamp)))
            {
				_cardByCamp.Add(key, 0);
			}
			
			foreach (int key in System.Enum.GetValues(typeof(PlayerQuality)))
            {
				_cardByQuality.Add(key, 0);
			}

			CountTotalCard();
		}
	}

	/// <summary>
	/// Camp rows use keys 1, 2, 3, 4 and then 9: after the fourth row key becomes 5 and jumps to 9,
	/// matching BookCardController's sprite mapping. Quality rows use keys 1..Quality.Length.
	/// </summary>
	public void UpdateInfo()
	{
		int key = 1;
		foreach (BookItem item in Camp)
		{
			item.SetData(BookData.GetCardAmount(BookFilterType.CAMP, key), _cardByCamp[key]);
			key++;
			if (key > 4)
				key = 9;
		}

		key = 1;
		foreach (BookItem item in Quality)
		{
			item.SetData(BookData.GetCardAmount(BookFilterType.QUAILITY, key), _cardByQuality[key]);
			key++;
		}
	}

	/// <summary>
	/// Refreshes the counts on every show, then hides the main menu stage behind the book.
	/// </summary>
	public void Show()
	{
        UpdateInfo();
        gameObject.SetActive(true);
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.MainMenuController));
	}

    public void Hide()
    {
        gameObject.SetActive(false);
    }

	public void SelectCampCollection(int param)
	{
        AudioManagerEx.Play(AudioID.Click1);
        ShowBook(BookFilterType.CAMP, param);
	}

    public void SelectQuailtyCollection(int param)
    {
        AudioManagerEx.Play(AudioID.Click1);
        ShowBook(BookFilterType.QUAILITY, param);
    }

	private void ShowBook(BookFilterType type, int param)
	{
		_bookController.ShowCard(type, param);
	}

	/// <summary>
	/// 清點所有卡片數量
	/// </summary>
	private void CountTotalCard()
	{
        string[] totalPlayerList = SBSettings.Players.IDs;
		for (int i = 0; i < totalPlayerList.Length; i++)
		{
            // Uses the same release rule as the card grid, so the totals match the cards the grid
            // can list.
            if (!SBSettings.Players[System.Convert.ToInt32(totalPlayerList[i])].Release)
            { continue; }

			PlayerBase card = new PlayerBase(System.Convert.ToInt32(totalPlayerList[i]));
			// Each CampId and QualityId must be a value of its enum, or the lookup throws because
			// no key was seeded.
			_cardByCamp[card.CampId]++;
			_cardByQuality[card.QualityId]++;
		}
	}
}

/// <summary>
/// Pop-up listing a card pack's possible contents; the caller passes the entry list as param[0].
/// </summary>
public class CardPackContent : SelectPanel
{
    private CardPackController _cardPackController;
    private IList<ProbabilityFormStruct> _cardPackContentList;

    /// <summary>
    /// If the CardPackController stage is missing, the error is logged and the panel is neither
    /// positioned nor hidden.
    /// </summary>
    public override void AwakeStage()
    {
        base.AwakeStage();

        _cardPackController = StageManager.GetStage(SID.CardPackController) as CardPackController;
        if (_cardPackController == null)
        {
            DebugEx.LogError("CardPackContent : CardPackController is Not Find");
            return;
        }

        transform.localPosition = Vector3.zero;
        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        _cardPackContentList = param[0] as IList<ProbabilityFormStruct>;

        // The item list carries only indexes 0..n-1; ResetItem maps each index back into
        // _cardPackContentList.
        IList<int> tempList = new List<int>();
        for (int i = 0; i < _cardPackContentList.Count; i++)
        {
            tempList.Add(i);
        }

        SetItemList(tempList);
        gameObject.SetActive(true);
        Content.parent.animation.Play("Bounce");
        yield break;
    }

    public override void EndStage()
    {
    }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

	/// <summary>
	/// Items without a CardPackContentObj are left as they are.
	/// </summary>
	protected override void ResetItem(GameObject obj, int index)
	{
		var script = obj.GetComponent<CardPackContentObj>();
        if (script != null)
        {
            ProbabilityFormStruct info = _cardPackContentList[index];
            script.ResetCard(info);
        }
	}

    /// <summary>
    /// Only player-card entries go into the big card browser, which opens on the long-pressed card.
    /// </summary>
    public void OnSendLongPressCardMessage(object[] param)
    {
        MinCard script = param[0] as MinCard;
        IList<int> tempList = new List<int>();

        for (int i = 0; i < _cardPackContentList.Count; i++)
        {
            ProbabilityFormStruct info = _cardPackContentList[i];
            if (info.ResourceItem.ResourceType == ResourceItemType.PLAYER_CARD)
            {
                tempList.Add((info.ResourceItem as Common.Players.PlayerBase).CardId);
            }
        }

        CoroutineEx.StartCoroutine(BigCardPanel.ShowByCId(tempList, script.PlayerInfo.CardId));
    }

    public void OnCancel()
    {
        CoroutineEx.StartCoroutine(StageManager.HideStage(SID.CardPackContent));
    }
}

/// <summary>
/// List cell that shows one pack entry as a small card built from its resource item.
/// </summary>
public class CardPackContentObj : BaseObj<ProbabilityFormStruct>
{
    //卡片資訊
    private void ResetCardInfo()
    {
        // Any previous card under card/card_position is removed before a new one is added, so a
        // reused cell shows only the current entry.
        Transform t = transform.ExBindTransform("card/card_position");
		GameObject obj = t.ExBindGameObject("CardInfo");
        if (obj != null)
        {
            Destroy(obj);
        }

        obj = _info.ResourceItem.AddResourceSmallCardObj(t.gameObject);
        // The name lets the next reset find and destroy this object; Unity's Destroy is deferred,
        // so the old card lingers until the end of the frame.
        obj.name = "CardInfo";
    }

    protected override void InitialCardInfo()
    {
        ResetCardInfo();
    }
}
