/*
 * Store list panel. Show displays a loading mask, fills a list with info for every store ID
 * through MainControl.GetItemsInfo, then adds this stage with that list. ShowStage binds rows by
 * index, and ResetItem hands each row its StoreItem. HideStage destroys both the market top bar
 * and this stage.
 */
using System.Collections;
using System.Collections.Generic;
using HeavyDutyInspector;
using Common.Settings;
using Engine.Stage;
using Engine.Utility;

public class MarketController : SelectPanel
{
    IList<StoreItem> _items;

    [Comment("市集Top", CommentType.Info)]
    public BaseStage MarketTop;

    public override void AwakeStage()
    {
        base.AwakeStage();

        StageManager.BindStage(SID.MarketTop, MarketTop);

        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, params object[] param)
    {
        // param[0] must be the IList<StoreItem> built by Show.
        _items = (IList<StoreItem>)param[0];

        // Rows are indices into _items; for example, 3 items give [0, 1, 2].
        IList<int> tempList = new List<int>();
        for (int i = 0; i < _items.Count; i++)
        {
            tempList.Add(i);
        }

        SetItemList(tempList);

        transform.ExSetHighestOrder();
        gameObject.SetActive(true);

        MainControl.LogScreen(SID.MarketController.ToString());
        yield break;
    }

    public override IEnumerator HideStage()
    {

        // The top bar bound in AwakeStage is destroyed before this stage.
        StageManager.DestoryStage(SID.MarketTop);

        StageManager.DestoryStage(SID.MarketController);
        yield break;
    }

    protected override void ResetItem(UnityEngine.GameObject obj, int itemIndex)
    {
        StoreItemObj storeItemObj = obj.GetComponent<StoreItemObj>();
        if (storeItemObj != null)
        {
            storeItemObj.ResetCard(_items[itemIndex]);
        }
    }

    static public IEnumerator Show()
    {
        NetLoadMaskObj.Instance.ShowBallMask();
        IList<StoreItem> items = new List<StoreItem>();

        yield return CoroutineEx.StartCoroutine(MainControl.Instance.GetItemsInfo(SBSettings.Store.GetAllIDs(), items));

        yield return CoroutineEx.StartCoroutine(StageManager.AddStageAsync(SID.MarketController, items));

        // The mask is hidden only after both the fetch and the stage load finish.
        NetLoadMaskObj.Instance.HideMask();
    }
}
