/*
 * Holds one exploration card: its slot index, the resource item it shows and its progress status,
 * filled from server arrays.
 */
using Engine.Resource;
using Engine.Utility;

public class ExploreCardStruct
{
    public int Index { get; private set; }
    public IResourceItem CardResourceItem { get; private set; }

    public ExploreCardStatus CardStatus { get; private set; }

    public void SetData(Json datas)
    {
        Index = (int)datas[0];
        var temp1 = datas[1];
        // The package lookup is passed element 2 of the item array before element 1, the same
        // order SetDataByDynamic uses.
        CardResourceItem = SBResource.GetResoureItemFromPackage((ResourceItemType)temp1[0].IntValue, (int)temp1[2], (int)temp1[1]);
        int nStatus = datas[2].IntValue;
        // Status codes other than 0, 1 and 2 leave CardStatus at its previous value.
        switch (nStatus)
        {
            case 0:
                CardStatus = ExploreCardStatus.SUCCESS;
                break;
            case 1:
                CardStatus = ExploreCardStatus.ING;
                break;
            case 2:
                CardStatus = ExploreCardStatus.SHOW_RRSULT;
                break;
        }
    }

    public void SetStatus(ExploreCardStatus nStatus)
    {
        CardStatus = nStatus;
    }

    public void SetDataByDynamic(int catdIndex, Json datas, ExploreCardStatus itemStatus)
    {
        Index = catdIndex;
        CardResourceItem = SBResource.GetResoureItemFromPackage((ResourceItemType)datas[0].IntValue, (int)datas[2], (int)datas[1]);
        CardStatus = itemStatus;
    }

    public void AddExtraAbilityData(IResourceItem item)
    {
        // Replaces the item set by SetData with the extra-ability version.
        CardResourceItem = item;
    }
}
