/*
 * Shows the activity ad panel and runs the action of a tapped ad. Show either reveals an already
 * open but hidden panel, or fetches ads when the cache has expired and adds the stage. In login
 * mode it does this at most once per calendar day, only when ads exist, and then waits until
 * OnClose clears the shared _isOpened flag. ShowStage sizes the row list from the cached ads, and
 * SetAdRowData binds each row object to the ad at its index.
 */
using Common.Data;
using Engine;
using Engine.Net;
using Engine.Stage;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class ActivityController : BaseStage
{
    private const bool SHOWN_ON_LOGIN_EVERYTIME = false;

    [HeavyDutyInspector.Comment("通知數量", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Text TxCount;

    [HeavyDutyInspector.Comment("通知內容", HeavyDutyInspector.CommentType.Info)]
    public InfiniteLayoutGroup AdContent;

    private static ActivityController _instance;

    /// <summary>
    /// ShowStage sets this flag and OnClose clears it. HidePanel leaves it true, which is how Show
    /// tells a hidden panel from a closed one.
    /// </summary>
    private static bool _isOpened = false;
    public static bool IsOpened { get { return _isOpened; } }

    public static IEnumerator Show(bool inLoginMode)
    {
        // A panel hidden by an ad action is still open, so it is only made visible again rather
        // than added a second time.
        if (_instance != null && _isOpened)
        {
            _instance.ShowPanel();
            yield break;
        }

        // 登入時依每日時間顯示
        if (inLoginMode)
        {
            if (HasShownToday)
            {
                yield break;
            }

            yield return CoroutineEx.StartCoroutine(RequestAds());
            if (Datas.ActivityData.AdData.Ads.Count <= 0)
            {
                yield break;
            }

            // The daily flag is written only after ads were found, so a login with no ads does not
            // use up that day's showing.
            HasShownToday = true;

            NetLoadMaskObj.Instance.ShowBallMask();
            yield return CoroutineEx.StartCoroutine(StageManager.AddStage(SID.ActivityController));
            NetLoadMaskObj.Instance.HideMask();

            // 等待手動關閉
            while (_isOpened)
            {
                // Holds the caller's coroutine until the player closes the panel, because OnClose
                // sets the flag to false.
                yield return null;
            }
        }
        else
        {
            NetLoadMaskObj.Instance.ShowBallMask();
            CoroutineEx.StartSerialRoutines(
                RequestAds(),
                StageManager.AddStage(SID.ActivityController)
                );
            NetLoadMaskObj.Instance.HideMask();
        }
    }

    public static void RunAdAction(RID90Result.AdStruct ad)
    {
        // Param is the URL for WEB and the only stage argument for CARDPACK. NONE or any other
        // value does nothing.
        switch (ad.Action)
        {
            case RID90Result.AdAction.WEB:
                var type = typeof(UniWebView);
                var go = new GameObject(type.ToString(), type);
                go.hideFlags = HideFlags.HideAndDontSave;
                var uni = go.AddComponent<UniWebView>();
                uni.zoomEnable = true;
                uni.SetShowSpinnerWhenLoading(true);
                uni.SetSpinnerLabelText("載入中...");
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        uni.SetUseWideViewPort(true);
                        uni.ShowToolBar(true);
                        break;

                    case RuntimePlatform.IPhonePlayer:
                        uni.ShowToolBar(true);
                        break;
                }

                uni.insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
                uni.OnReceivedMessage += OnReceivedWebViewMessage;
                uni.Show();
                uni.Load(ad.Param);
                break;

            case RID90Result.AdAction.CARDPACK:
                // Each of these three cases waits for the target stage's Show to finish, then
                // hides this panel instead of removing it, so _isOpened stays true.
                CoroutineEx.StartSerialRoutines(
                    CardPackController.Show(new object[] { ad.Param }),
                    new ActionRoutine(() =>
                    {
                        _instance.HidePanel();
                    })
                    );
                break;

            case RID90Result.AdAction.WAR:
                CoroutineEx.StartSerialRoutines(
                    WarController.Show(),
                    new ActionRoutine(() =>
                    {
                        _instance.HidePanel();
                    })
                    );
                break;

            case RID90Result.AdAction.DOOR:
                CoroutineEx.StartSerialRoutines(
                    DoorController.Show(),
                    new ActionRoutine(() =>
                    {
                        _instance.HidePanel();
                    })
                    );
                break;
        }
    }

    private static void OnReceivedWebViewMessage(UniWebView webview, UniWebViewMessage message)
    {
        // Any message from the page closes the view: it is hidden, unsubscribed and its object
        // destroyed, so each web ad gets a fresh view.
        webview.Hide();
        webview.OnReceivedMessage -= OnReceivedWebViewMessage;
        Destroy(webview.gameObject);
    }

    private static IEnumerator RequestAds()
    {
        // Goes to the network only when the cached ads have expired. On any status other than a
        // completed parse, the old cache is kept.
        if (Datas.ActivityData.IsExpire)
        {
            var req = new RID90Request(Datas.ActivityData.GetOwnAdIds());
            yield return NetManager.Send(req);
            if (req.Status == StatusCode.解析完成)
            {
                Datas.ActivityData.SetAdData(req.Result);
            }
        }
    }

    private static bool HasShownToday
    {
        get
        {
            // The value is stored as DateTime.Today text under the class's full name. An empty or
            // missing value means the panel has not been shown.
            var lastLoginDate = PlayerPrefs.GetString(typeof(ActivityController).FullName, null);
            if (string.IsNullOrEmpty(lastLoginDate))
            {
                return false;
            }

            var lastLoginTime = Convert.ToDateTime(lastLoginDate);
            // Returns true when the stored date is today or later. For example, a value saved
            // yesterday compares earlier than today, so the panel is due again.
            return DateTime.Compare(DateTime.Today, lastLoginTime) <= 0;
        }
        set
        {
            PlayerPrefs.SetString(typeof(ActivityController).FullName,
                value ? DateTime.Today.ToString() : string.Empty);
        }
    }

    private void Awake()
    {
        _instance = this;
    }

    private void OnDestroy()
    {
        _instance = null;
    }

    public void HidePanel()
    {
        var grp = GetComponent<CanvasGroup>();
        grp.alpha = 0;
        grp.interactable = false;
        grp.blocksRaycasts = false;
    }

    public void ShowPanel()
    {
        var grp = GetComponent<CanvasGroup>();
        grp.alpha = 1;
        grp.interactable = true;
        grp.blocksRaycasts = true;
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        _isOpened = true;

        AdContent.ChildCount = 0;
        TxCount.text = "0";

        yield return new WaitForSeconds(0.5f);
        // 尚未加到場景
        AdContent.ChildCount = Datas.ActivityData.AdData.Ads.Count;
        TxCount.text = AdContent.ChildCount.ToString();
    }

    public void OnClose()
    {
        CoroutineEx.StartCoroutine(StageManager.RemoveStage(SID.ActivityController));
        // Clearing the flag here releases the login-mode wait loop in Show, while the stage
        // removal runs on as its own coroutine.
        _isOpened = false;
    }

    public void SetAdRowData(int index, GameObject go)
    {
        go.GetComponent<ActivityAdRow>().SetData(Datas.ActivityData.AdData.Ads[index]);
    }
}
