/*
 * Adds up the four abilities of a set of cards once, when the object is built, and exposes the
 * totals as read-only values.
 */
using UnityEngine;

namespace Common.Players
{
    /// <summary>
    /// 總體卡牌數據
    /// </summary>
    public class TotalPlayerData
    {
        #region Property

        /// <summary>
        /// 全部能力
        /// </summary>
        public int TotalAbility { get; private set; }

        /// <summary>
        /// 接觸力
        /// </summary>
        public int Contact { get; private set; }

        /// <summary>
        /// 力量
        /// </summary>
        public int Power { get; private set; }

        /// <summary>
        /// 敏捷力
        /// </summary>
        public int Agility { get; private set; }

        /// <summary>
        /// 精神力
        /// </summary>
        public int Mental { get; private set; }

        #endregion

        public TotalPlayerData(PlayerBase[] cards)
        {
            TotalAbility = 0;
            Contact = 0;
            Power = 0;
            Agility = 0;
            Mental = 0;

            // Uses the virtual ability properties, so PlayerDB cards contribute their computed
            // values and base cards their config values; an empty array leaves every total at 0.
            for (int i = 0; i < cards.Length; i++)
            {
                Contact += cards[i].Contact;
                Power += cards[i].Power;
                Agility += cards[i].Agility;
                Mental += cards[i].Mental;
            }

            // The grand total is derived from the four sums rather than from each card's
            // TotalAbility.
            TotalAbility = Contact + Power + Agility + Mental;
        }
    }
}
