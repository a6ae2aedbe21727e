/*
 * Drives one row in an activity level list, built on LevelList. ActivitiesInfo holds the row's
 * widgets and lays them out in one of two ways: Luck for locked levels, UnLuck for open ones. The
 * row also listens on WarData.WarEvent for remaining-time and time-out events. Every row gets
 * every event and acts only on those whose first parameter matches its own level ID.
 */
using static Common.Data.Datas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

    public class ActivitiesLevelList : LevelList
{
    [Background(ColorEnum.Green)]
    public ActivitiesInfo info;

    /// <summary>
    /// Uses the same threshold as UnLuck. A Time of 1800 or less shows red and 1801 shows white, so
    /// the two places must change together.
    /// </summary>
    private Color TimeColor
    {
        get
        {
            return _info.Time > 1800 ? Color.white : Color.red;
        }
    }

    /// <summary>
    /// The handlers are added here and removed in OnDestroy with the same method groups, so the two
    /// lists must stay matched.
    /// </summary>
    void Start()
    {
        WarData.WarEvent.AddCallback(UpdateWarDataType.REMAIN_TIME, UpdateRemainTime);
        WarData.WarEvent.AddCallback(UpdateWarDataType.TIME_OUT, OnTimeOut);
    }

    void OnDestroy()
    {
        WarData.WarEvent.RemoveCallback(UpdateWarDataType.REMAIN_TIME, UpdateRemainTime);
        WarData.WarEvent.RemoveCallback(UpdateWarDataType.TIME_OUT, OnTimeOut);
    }

    /// <summary>
    /// The base call sets the state icon first. MISSION and CLEAR share the open layout, LOCK gets
    /// the locked one, and any other state leaves the widgets as they were.
    /// </summary>
    protected override void InitialCardInfo()
    {
        base.InitialCardInfo();
        switch (_info.State)
        {
            case WarMapState.MISSION:
            case WarMapState.CLEAR:
                info.UnLuck(_info);
                break;
            case WarMapState.LOCK:
                info.Luck(_info);
                break;
        }
    }

    private void UpdateOpenTime(object[] param = null)
    { 
        
    }

    /// <summary>
    /// The new value is read from _info.Time rather than from the event parameters. The ID check
    /// makes sure only the row for this level is redrawn.
    /// </summary>
    private void UpdateRemainTime(object[] param)
    {
        if (param == null)
        {
            return;
        }

        if ((int)param[0] != _info.ID)
        {
            return;
        }

        SetTextContent(info.UITime, _info.Time.ExFormatTimeHHMMSS());
        info.UITime.color = TimeColor;
    }

    /// <summary>
    /// Nothing in this class hides the mask again once it is shown.
    /// </summary>
    private void OnTimeOut(object[] param)
    {
        if (param == null)
        {
            return;
        }

        if ((int)param[0] != _info.ID)
        {
            return;
        }

        info.TimeOutMask.SetActive(true);
    }



    [System.Serializable]
    public class ActivitiesInfo
    {
        [Comment("標題", CommentType.Info)]
        public Transform Title;
        [Comment("戰役名",CommentType.Info)]
        public Text UIName;
        [Comment("限制原因",CommentType.Info)]
        public Text UILuckInfo;
        [Comment("剩餘時間",CommentType.Info)]
        public Text UITime;
        [Comment("關卡類型圖",CommentType.Info)]
        public GameObject UIIcon;
        [Comment("關卡類型資源",CommentType.Info)]
        public Sprite[] IconResource;
        [Comment("時間到Mask",CommentType.Info)]
        public GameObject TimeOutMask;

        /// <summary>
        /// Lifts the title and time by 20 units, blanks both texts and greys the icon. A reason
        /// line is shown only when LimitStage is non-zero and that stage exists, formatted with the
        /// stage name and LimitSoul.
        /// </summary>
        public void Luck(WarLevelStruct data)
        {
            Title.localPosition = new Vector3(0f, 20f, 0f);
            UITime.transform.localPosition = new Vector3(172f, 20f, 0f);
            UIName.text = data.Name;
            UIName.color = ColorEx.GetColorFromRGB(101, 101, 101);
            UILuckInfo.text = string.Empty;
            UITime.text = string.Empty;
            UpdateIcon(data.GetIconId() - 1, true);
            if (data.LimitStage != 0 && SBSettings.Stage[data.LimitStage] != null)
            {
                UILuckInfo.text = string.Format(SBSettings.String[17352].Msg, SBSettings.Stage[data.LimitStage].Name, data.LimitSoul);
            }
        }

        /// <summary>
        /// Resets the title to its origin and puts the time back on the baseline. The time colour
        /// repeats the TimeColor rule.
        /// </summary>
        public void UnLuck(WarLevelStruct data)
        {
            Title.localPosition = Vector3.zero;
            UIName.text = data.Name;
            UIName.color = ColorEx.GetColorFromRGB(254, 219, 100);
            UILuckInfo.text = string.Empty;
            UITime.text = data.Time.ExFormatTimeHHMMSS();
            UITime.color = data.Time > 1800 ? Color.white : Color.red;
            UITime.transform.localPosition = new Vector3(172f, 0f, 0f);
            UpdateIcon(data.GetIconId() - 1, false);
        }

        /// <summary>
        /// Callers pass GetIconId() minus one, so icon id 1 maps to index 0. An out-of-range index,
        /// such as the -1 from id 0, leaves the previous sprite and grey state unchanged.
        /// </summary>
        void UpdateIcon(int iconId, bool grayColor)
        {
            if (iconId < 0 || iconId >= IconResource.Length)
            {
                return;
            }
            UIIcon.GetComponent<Image>().sprite = IconResource[iconId];
            UIIcon.GetComponent<GrayContainerWithChildren>().EnableGray = grayColor;
        }
    }
}
