/*
 * Holds the user's gold, silver and gold-glove chip totals plus a per-card chip map, filled from a
 * server object by SetData. Each total's setter dispatches a ChipEvent callback carrying the new
 * value, so SetData fires three notifications in a row. Changes to the per-card map raise no
 * event. Clear detaches listeners only and keeps every count.
 */
using System.Collections.Generic;
using UnityEngine;
using Engine.Utility;

namespace Common.Data
{
    public class ChipData : IGameDatas
    {
        private int _goldCount = 0;
        private int _silverCount = 0;
        private int _goldGloveCount = 0;

        private Json _chipList = new Json();

        public ChipData()
        {
            this.ChipEvent = new UpdateChipData.Event.UpdateChipDataEvent();
        }

        public void SetData(Json data)
        {
            // Assigns through the properties rather than the fields so that listeners are
            // notified.
            this.GoldCount = data["gc"].IntValue;
            this.SilverCount = data["sc"].IntValue;
            this.GoldGloveCount = data["gpc"].IntValue;
            this._chipList = data["ls"];
        }

        public UpdateChipData.Event.UpdateChipDataEvent ChipEvent { get; private set; }

        public int GoldCount
        {
            get { return _goldCount; }
            set
            {
                _goldCount = value;
                ChipEvent.DispatchCallback(UpdateChipData.Event.UpdateChipDataType.GOLD_CHIP, _goldCount);
            }
        }

        public int SilverCount
        {
            get { return _silverCount; }
            set
            {
                _silverCount = value;
                ChipEvent.DispatchCallback(UpdateChipData.Event.UpdateChipDataType.SILVER_CHIP, _silverCount);
            }
        }

        public int GoldGloveCount
        {
            get { return this._goldGloveCount; }
            set
            {
                this._goldGloveCount = value;
                this.ChipEvent.DispatchCallback(UpdateChipData.Event.UpdateChipDataType.GOLD_GLOVE_CHIP, this._goldGloveCount);
            }
        }

        public string[] GetChipIDs()
        {
            // An empty map yields a new empty array instead of its key list.
            if (GetChipKind() == 0) return new string[0];
            return _chipList.Keys;
        }

        public int GetChipKind()
        {
            return _chipList.Count;
        }

        public int GetChipCount(int cardId)
        {
            // A card with no entry counts as zero.
            if (_chipList[cardId] == null) return 0;
            return _chipList[cardId].IntValue;
        }

        public void SetChipCount(int cardId, int count)
        {
            _chipList[cardId] = count;
        }

        public void AddCardChips(int cardId, int addCount)
        {
            if (!_chipList.ContainsKey(cardId))
            {
                SetChipCount(cardId, addCount);
            }
            else
            {
                _chipList[cardId] = _chipList[cardId].IntValue + addCount;
            }
        }

        public void RemoveCardChips(int cardId, int removeCount)
        {
            if (_chipList[cardId] == null) return;
            int remainCount = _chipList[cardId].IntValue - removeCount;
            // Removing as many chips as remain, or more, deletes the card's entry; e.g. 3 held
            // minus 5 gives -2, the key is removed and GetChipKind drops by one.
            if (remainCount <= 0)
            {
                _chipList.Remove(cardId);
                return;
            }
            _chipList[cardId] = remainCount;
        }

        public void Clear()
        {
            // Counts and the chip map are kept; only subscribers are dropped.
            this.ChipEvent.RemoveAllCallbacks();
        }
    }
}
