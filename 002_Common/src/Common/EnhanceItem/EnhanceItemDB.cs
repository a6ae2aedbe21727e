/*
 * Adapts an enhance item with an owned quantity to the IResourceItem interface, so it can be
 * granted to the player and shown as an icon, a card or a board. It is built from a config id and
 * a quantity, or from a Json record holding both. Each Add method loads its prefab from Resources,
 * attaches a copy under the given parent with ExAddChild, hands this item to the new object's
 * component and returns the object.
 */
using UnityEngine;
using Common.Settings.Tables;
using Common;
using Common.EnhanceItem.Enums;
using Common.Settings;
using Common.Data;
using Engine.Utility;

namespace Common.EnhanceItem
{
    public class EnhanceItemDB : EnhanceItemBase, IResourceItem
    {
        private int _num;
        public EnhanceItemDB(int configID, int num)
            : base(configID)
        {
            _num = num;
        }
        /// <summary>
        /// Reads the config id from db[1][0] and the quantity from db[1][1]; the outer element 0 is
        /// not used here.
        /// </summary>
        public EnhanceItemDB(Json db)
            : this(db[1][0].IntValue, db[1][1].IntValue)
        {
        }

        /// <summary>
        /// Always 1, and the setter discards its value; the real quantity is Number.
        /// </summary>
        public int Count
        {
            get { return 1; }
            set { }
        }
        public override int Number
        {
            get
            {
                return _num;
            }
        }
        public ResourceItemType ResourceType
        {
            get { return ResourceItemType.ITEM_UP; }
        }
        public string ResourceName
        {
            get { return Name; }
        }
        public void AddToResource()
        {
            // Needs Datas.ExInitialize to have run, since UserData is null before that.
            Datas.UserData.AddEnhanceItem(Id, Number);
        }
        public Texture ResourceIcon
        {
            // Builds the path from the int value of ResourceType and from Id, so item 5 loads
            // images/items/item_<type>_5.
            get { return Resources.Load("images/items/item_" + (int)ResourceType + "_" + Id) as Texture; }
        }

        public GameObject AddResourceIconObj(GameObject parent)
        {
            var source = Resources.Load("ResourceItem/Icon/EnhanceItemIcon", typeof(GameObject)) as GameObject;
            var obj = parent.ExAddChild(source);
            obj.GetComponent<EnhanceItemIcon>().ResetCard(this);
            return obj;
        }

        public virtual GameObject AddResourceSmallCardObj(GameObject parent)
        {
            // A small card is the medium card scaled to 0.65 on x and y, with z kept at 1.
            var obj = AddResourceMediumCardObj(parent);
            obj.transform.localScale = new Vector3(0.65f, 0.65f, 1);
            return obj;
        }

        public GameObject AddResourceMediumCardObj(GameObject parent)
        {
            var source = Resources.Load("ResourceItem/MCard/EnhanceItemMediumCard", typeof(GameObject)) as GameObject;
            var obj = parent.ExAddChild(source);
            obj.GetComponent<EnhanceItemMediumCard>().ResetCard(this);
            return obj;
        }
        public GameObject AddResourceBigCardObj(GameObject parent)
        {
            var source = Resources.Load("ResourceItem/BCard/EnhanceItemBigCard", typeof(GameObject)) as GameObject;
            var obj = parent.ExAddChild(source);
            obj.GetComponent<EnhanceItemBigCard>().ResetCard(this);
            return obj;
        }

        public virtual GameObject AddResourceBoardObj(GameObject parent, ResourceItemBoardStruc data)
        {
            var source = Resources.Load(ResourceItemBoard.PrefabeURL, typeof(GameObject)) as GameObject;
            var obj = parent.ExAddChild(source);
            obj.GetComponent<ResourceItemBoard>().Initialize(this, data);
            return obj;
        }
    }
}
