/*
 * Shows one of two season achievement lists, medals or records, in a single scrolling view.
 * Callers pick the list through SetActive(value, type), which remembers each list's scroll offset.
 * Enabling then sets the header flag, ties the claim-all button to the matching reward flag and
 * sizes the list, whose rows are filled by SetRowData. GetAllRewards sends one claim request for
 * the whole current list and refreshes the list on success.
 */
using Common.Data;
using Common.Settings;
using Engine;
using Engine.Message;
using Engine.Net;
using Engine.Utility;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SeasonAchieve : BasePage
{
    static int MEDAL_COUNT = 11;
    static int RECORD_COUNT = 15;

    /// <summary>
    /// These negative values are sent as the RID80 argument in RequestAllRewards, while a single
    /// award sends its item index in the same request.
    /// </summary>
    public enum Type
    {
        Medal = -1,
        Record = -2
    }

    [HeavyDutyInspector.Comment("獎章成就", HeavyDutyInspector.CommentType.Info)]
    public GameObject MedalFlag;
    [HeavyDutyInspector.Comment("記錄成就", HeavyDutyInspector.CommentType.Info)]
    public GameObject RecordFlag;
    [HeavyDutyInspector.Comment("全部領取按鈕", HeavyDutyInspector.CommentType.Info)]
    public GrayButtonWithChildren BtnGetAll;
    [HeavyDutyInspector.Comment("成就捲軸", HeavyDutyInspector.CommentType.Info)]
    public ScrollRect ContentScrollRect;
    [HeavyDutyInspector.Comment("成就內容", HeavyDutyInspector.CommentType.Info)]
    public InfiniteLayoutGroup Content;
    [HeavyDutyInspector.Comment("成就圖示實例", HeavyDutyInspector.CommentType.Info)]
    public Sprite[] AchieveIconSource;

    Type _currentType;
    /// <summary>
    /// Saved content offset per list type, restored when that type is shown again.
    /// </summary>
    Dictionary<Type, Vector2> _currentPos = new Dictionary<Type, Vector2>();

    public void SetRowData(int index, GameObject go)
    {
        // The row index maps directly to an item of the current list, and data.Icon indexes
        // AchieveIconSource, so the array must cover every icon value.
        var data = _currentType == Type.Medal ? Datas.SeasonData.Achieve.GetMedalItem(index) : Datas.SeasonData.Achieve.GetRecordItem(index);
        go.GetComponent<SeasonAchieveAward>().SetData(data, AchieveIconSource[data.Icon]);
    }

    public void SetActive(bool value, Type type)
    {
        var rect = Content.GetComponent<RectTransform>();
        // On a type change the outgoing list's offset is saved and scroll momentum is stopped, so
        // it does not carry into the other list. _currentType starts at 0, which is neither Medal
        // nor Record, so the first call files the offset under that value.
        if (_currentType != type)
        {
            _currentPos[_currentType] = rect.anchoredPosition;
            ContentScrollRect.velocity = Vector2.zero;
        }
        _currentType = type;
        if (_currentPos.ContainsKey(_currentType))
        {
            rect.anchoredPosition = _currentPos[_currentType];
        }
        // This runs after _currentType is set, so OnEnable, which fires on activation, reads the
        // new type.
        SetActive(value);
    }

    void OnEnable()
    {
        MedalFlag.SetActive(_currentType == Type.Medal);
        RecordFlag.SetActive(_currentType == Type.Record);
        var award = _currentType == Type.Medal ? Datas.SeasonData.Achieve.HasMedalReward : Datas.SeasonData.Achieve.HasRecordReward;
        award.AddListener(this, (v) =>
        {
            BtnGetAll.EnableButton = v;
        });
        // The list is sized only once settings are loaded; otherwise the child count is left
        // unchanged.
        if (Engine.Settings.SettingsManager.IsLoaded)
        {
            RefreshUI();
        }
    }

    public void GetAllRewards()
    {
        StartCoroutine(RequestAllRewards());
    }

    IEnumerator RequestAllRewards()
    {
        var req = new RID80Request((int)_currentType);
        yield return NetManager.Send(req, new Engine.Net.NetMaskData(Engine.Net.NetMaskType.TYPE_2, null));
        if (req.Result == null)
        {
            DebugEx.LogError("rid80 is NULL");
            yield break;
        }
        if (req.Status != 0)
        {
            MessageManager.YesMessage("領取獎勵發生錯誤!");
        }
        else
        {
            Datas.SeasonData.Base.SetData(req.Result);
            var items = SBResource.ExAddResourceItemsFromServer(req.Result["reward"], true);
            DebugEx.Log("獎勵:", items.ExJoin(","));
            RefreshUI();
        }
    }

    void RefreshUI()
    {
        Content.ChildCount = _currentType == Type.Medal ? MEDAL_COUNT : RECORD_COUNT;
    }

    void OnDisable()
    {
        // Listeners are removed from both flags, because either one may have been used while
        // enabled.
        Datas.SeasonData.Achieve.HasMedalReward.RemoveAllListeners(this);
        Datas.SeasonData.Achieve.HasRecordReward.RemoveAllListeners(this);
    }
}
