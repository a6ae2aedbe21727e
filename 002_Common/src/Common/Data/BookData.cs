/*
 * Tracks which card ids the user has owned and, for released cards, how many fall in each camp and
 * each quality. Clear seeds every enum value with a zero count so the increments in AddCardId and
 * the lookups in GetCardAmount find their keys. SetData feeds the server collection through
 * AddCardId one id at a time.
 */
using System;
using System.Collections.Generic;
using Engine.Utility;

namespace Common.Data
{
	public class BookData : IGameDatas
	{
        private IList<string> _cardIDs;
        private Dictionary<int, int> _cardByCamp;
        private Dictionary<int, int> _cardByQuality;

        public BookData()
        {
            _cardIDs = new List<string>();
            _cardByCamp = new Dictionary<int, int>();
            _cardByQuality = new Dictionary<int, int>();
            Clear();
        }

        /// <summary>
        /// Clear also resets every camp and quality count to zero.
        /// </summary>
        public void Clear()
        {
            _cardIDs.Clear();
            _cardByCamp.Clear();
            _cardByQuality.Clear();
            foreach (int val in Enum.GetValues(typeof(Players.Enums.PlayerCamp)))
            {
                _cardByCamp.Add(val, 0);
            }
            foreach (int val in Enum.GetValues(typeof(Players.Enums.PlayerQuality)))
            {
                _cardByQuality.Add(val, 0);
            }
        }

        public IList<string> CardIDs
        {
            get { return _cardIDs; }
        }

        /// <summary>
        /// Takes the collection the server sends: the ids of the cards the user has owned.
        /// </summary>
        public void SetData(Json collection)
        {
            foreach (Json id in collection)
            {
                AddCardId(id.StringValue);
            }
        }

        public void AddCardId(string id)
        {
            // A repeated id returns here, so each card is counted at most once.
            if (_cardIDs.Contains(id))
            {
                return;
            }
            _cardIDs.Add(id);

            // Ids must be numeric strings, since Convert.ToInt32 throws on anything else.
            Players.PlayerBase player = new Players.PlayerBase(Convert.ToInt32(id));
            // Unreleased cards stay in CardIDs but add nothing to the camp or quality counts.
            if (player.IsRelease)
            {
                _cardByCamp[player.CampId] += 1;
                _cardByQuality[player.QualityId] += 1;
            }
        }

        /// <summary>
        /// Any type other than CAMP reads the quality counts; an id outside the seeded enum values
        /// throws KeyNotFoundException.
        /// </summary>
        public int GetCardAmount(BookFilterType type, int id)
        {
            if (type.Equals(BookFilterType.CAMP))
                return _cardByCamp[id];
            return _cardByQuality[id];
        }   
    }
}
