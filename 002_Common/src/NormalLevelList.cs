/*
 * Drives one row in the normal level list, built on LevelList. NormalInfo fills the fields shared
 * by every state and then lays the row out as locked or open. Locked rows are greyed and show a
 * level limit, while open rows show the soul count.
 */
using static Common.Data.Datas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;

    public class NormalLevelList : LevelList
{
    [Background(ColorEnum.Green)]
    public NormalInfo info;

    /// <summary>
    /// Initial runs for every state before the layout step, so texts are always filled. States
    /// other than MISSION, CLEAR and LOCK keep only what Initial set.
    /// </summary>
    protected override void InitialCardInfo()
    {
        base.InitialCardInfo();
        info.Initial(_info);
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



    [System.Serializable]
    public class NormalInfo
    {
        [Comment("背版", CommentType.Info)]
        public Image UIBlock;
        public Sprite[] BlockSource;
        [Comment("戰役名", CommentType.Info)]
        public Text UITitleName;
        [Comment("球魂數", CommentType.Info)]
        public Text UISoulNum;
        [Comment("等級限制(鎖)", CommentType.Info)]
        public Text UILuckLevel;

        /// <summary>
        /// Block sprites are 1-based by level ID: with 3 sprites, ID 2 uses index 1 and ID 5 falls
        /// back to index 0.
        /// </summary>
        public void Initial(WarLevelStruct data)
        {
            if (data.ID <= BlockSource.Length)
            {
                UIBlock.sprite = BlockSource[data.ID - 1];
            }
            else
            {
                UIBlock.sprite = BlockSource[0];
            }
            UITitleName.text = string.Format("{0} {1}", data.ID, data.Name);
            UISoulNum.text = data.SoulNum.ToString();
            // The lock text comes from string 17351, formatted with LimitLv.
            UILuckLevel.text = string.Format(SBSettings.String[17351].Msg, data.LimitLv);

        }

        /// <summary>
        /// Greys the block, hides its "bk" child and moves the title down 15 units. The soul
        /// count's parent is hidden so only the level limit shows.
        /// </summary>
        public void Luck(WarLevelStruct data)
        {
            UIBlock.GetComponent<GrayContainerWithChildren>().EnableGray = true;
            UIBlock.transform.ExBindGameObject("bk").SetActive(false);
            UITitleName.transform.localPosition = new Vector3(-34f, -15f, 0f);
            UITitleName.color = ColorEx.GetColorFromRGB(139, 139, 139);
            UISoulNum.transform.parent.gameObject.SetActive(false);
            UILuckLevel.gameObject.SetActive(true);
        }

        /// <summary>
        /// Undoes each change made by Luck.
        /// </summary>
        public void UnLuck(WarLevelStruct data)
        {
            UIBlock.GetComponent<GrayContainerWithChildren>().EnableGray = false;
            UIBlock.transform.ExBindGameObject("bk").SetActive(true);
            UITitleName.transform.localPosition = new Vector3(-34f, 0f, 0f);
            UITitleName.color = ColorEx.GetColorFromRGB(234, 234, 234);
            UISoulNum.transform.parent.gameObject.SetActive(true);
            // The orange colour is set only when SoulNum reaches AllSoulNum. It is never reset
            // here, so a reused row keeps whatever colour it had.
            if (data.SoulNum >= data.AllSoulNum)
            {
                UISoulNum.color = ColorEx.GetColorFromRGB(228, 126, 33);
            }
            UILuckLevel.gameObject.SetActive(false);
        }
    }      
}
