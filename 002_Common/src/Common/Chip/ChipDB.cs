/*
 * A player-card resource that stands for a number of fragments of one card. It builds icon and
 * card views from Resources prefabs, adds its fragments to ChipData, and decides from card quality
 * and type which fragment kind it is. It also decides whether the fragments, topped up from the
 * player's shared silver or gold pool, are enough to exchange for the card.
 */
using UnityEngine;
using System;
using static Common.Data.Datas;
using Common.Settings;
using Common.Chip.Enums;
using Common.Players;
using Common.Players.Enums;
using Engine.Utility;

namespace Common.Chip
{
    public class ChipDB : PlayerBase
    {
        private int _count;

        /// <summary>
        /// Reads the config id from db[1][0] and the fragment count from db[1][1].
        /// </summary>
        public ChipDB(Json db) : base(db[1][0].IntValue)
        {
            this._count = db[1][1].IntValue;
        }

        public ChipDB(int configID, int count) : base(configID)
        {
            this._count = count;
        }

        public override ResourceItemType ResourceType { get { return ResourceItemType.CHIP; } }

        public override string ResourceName { get { return ChipName; } }

        public override void AddToResource()
        {
            ChipData.AddCardChips(CardId, Count);
        }

        public override UnityEngine.GameObject AddResourceIconObj(UnityEngine.GameObject parent)
        {
            UnityEngine.GameObject obj = (GameObject)Resources.Load("ResourceItem/Icon/ChipItemIcon", typeof(GameObject));
            GameObject x = parent.ExAddChild(obj);
            x.GetComponent<ChipItemIcon>().ResetCard(this);
            return x;
        }

        /// <summary>
        /// The small card is the medium card prefab scaled to 0.65.
        /// </summary>
        public override GameObject AddResourceSmallCardObj(GameObject parent)
        {
            GameObject mediumCard = AddResourceMediumCardObj(parent);
            mediumCard.transform.localScale = new Vector3(0.65f, 0.65f, 1);
            return mediumCard;
        }

        public override GameObject AddResourceMediumCardObj(GameObject parent)
        {
            GameObject cardObj = (GameObject)Resources.Load("ResourceItem/MCard/ChipItemMediumCard", typeof(GameObject));
            GameObject x = parent.ExAddChild(cardObj);
            x.GetComponent<ChipItemMediumCard>().ResetCard(this);
            return x;
        }

        public override GameObject AddResourceBigCardObj(GameObject parent)
        {
            GameObject cardObj = (GameObject)Resources.Load("ResourceItem/BCard/ChipItemBigCard", typeof(GameObject));
            GameObject x = parent.ExAddChild(cardObj);
            x.GetComponent<ChipItemBigCard>().ResetCard(this);
            return x;
        }

        public string ChipName { get { return string.Format(SBSettings.String[60000].Msg, Name); } }

        public int Count { get { return this._count; } }

        /// <summary>
        /// Only SILVER and GOLD quality give a kind, and the DUCK type picks the god-monster
        /// variant. Any other quality gives NONE.
        /// </summary>
        public ChipKind Kind
        {
            get
            {
                switch (Quality)
                {
                    case PlayerQuality.SILVER:
                        if (Type == PlayerType.DUCK)
                            return ChipKind.GOD_MONSTER_SILVER;
                        return ChipKind.SILVER;                        
                    case PlayerQuality.GOLD:
                        if (Type == PlayerType.DUCK)
                            return ChipKind.GOD_MONSTER_GOLD;
                        return ChipKind.GOLD;
                    default:
                        return ChipKind.NONE;
                }
            }
        }

        /// <summary>
        /// Returns how many fragments are missing, or 0 when CanChange allows the exchange. For
        /// example, Chip 10 with Count 4 that cannot be exchanged returns 6.
        /// </summary>
        public int ChangeNeedCount()
        {
			if(!CanChange())
	            return this.Chip - Count;
			return 0;
        }

        /// <summary>
        /// Enough own fragments always passes. Below Chip minus UniChip it always fails. In
        /// between, the gap must be covered by the quality's pool. For example, Chip 10, UniChip 3
        /// and Count 8 need 2 from the pool, while Count 6 fails at once. Qualities other than
        /// SILVER and GOLD have a pool of 0.
        /// </summary>
        public bool CanChange()
        {
            if (Count >= this.Chip)
                return true;
            if (Count < this.Chip - UniChip)
                return false;
            int userNeed = this.Chip - Count;
            int userHas = 0;
            switch (Quality)
            {
                case PlayerQuality.SILVER:
                    userHas = ChipData.SilverCount;
                    break;
                case PlayerQuality.GOLD:
                    userHas = ChipData.GoldCount;
                    break;
            }
            if (userHas < userNeed)
                return false;
            return true;
        }
    }
}
