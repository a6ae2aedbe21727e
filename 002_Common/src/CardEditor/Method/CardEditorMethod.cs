/*
 * Helpers for card slots in the card editor. Each slot Transform may hold a "CardInfo" child
 * carrying a MinCard, a "Select" highlight child and a "BlackMask" child. ExchangeTwoCard swaps
 * the CardInfo children of two slots by starting MoveCardToCardPosition for each one. That
 * coroutine runs MoveCard to lift the card out of its slot and tween it to the other slot's world
 * position, then reparents it there. The remaining methods show, hide or read the Select and
 * BlackMask children, or fetch the MinCard.
 */
using UnityEngine;
using DG.Tweening;

namespace CardEditor.Method
{
    public static class CardEditorMethod
    {
        /// <summary>
        /// 兩張卡置換
        /// </summary>
        /// <param name="Select1">Select1.</param>
        /// <param name="Select2">Select2.</param>
        public static bool ExchangeTwoCard(Transform Select1, Transform Select2)
        {
            if (null == Select1 || null == Select2)
            {
                DebugEx.LogError("OnSelectCard : card_position is not find");
                return false;
            }
            var trans1 = Select1.FindChild("CardInfo");
            var trans2 = Select2.FindChild("CardInfo");

            if (null != trans1)
            {
                // The two coroutines run side by side, so both cards travel at once over 0.15
                // seconds, and an empty slot simply receives the other card.
                CoroutineEx.StartCoroutine(
                    MoveCardToCardPosition(trans1, Select2, Ease.Linear, 0.15f)		
                    );
            }

            if (null != trans2)
            {
                CoroutineEx.StartCoroutine(
                    MoveCardToCardPosition(trans2, Select1, Ease.Linear, 0.15f)	
                    );
            } 

            // True only means both slots exist; it is returned before either tween ends, and also
            // when neither slot held a CardInfo, in which case nothing moves.
            return true;
        }

        public static System.Collections.IEnumerator MoveCard(Transform card, Vector3 target, Ease ease, float time)
        {
            // Lifts the card three levels up before tweening, so the card needs at least three
            // ancestors, or reading .parent on a null Transform throws.
            card.SetParent(card.parent.parent.parent);
            card.localScale = Vector3.one;
            card.ExSetHighestOrder();

            // Yields until the DOTween move to the world-space target finishes.
            yield return card.DOMove(target, time).SetEase(ease).WaitForCompletion();
        }

        public static System.Collections.IEnumerator MoveCardToCardPosition(Transform card, Transform targetCardPosition, Ease ease, float time)
        {
            yield return CoroutineEx.StartCoroutine(MoveCard(card, targetCardPosition.position, ease, time));
            // Zeroing the local position before SetParent with worldPositionStays false keeps that
            // zero local position, so the card lands exactly on the slot's origin.
            card.localPosition = Vector3.zero;
            card.SetParent(targetCardPosition, false);
        }

        public static bool SelectCard(Transform card, RectTransform obj)
        {
            if (null != card && null != obj)
            {
				// Passing false keeps obj's local position, rotation and scale, so it sits
				// relative to the card instead of keeping its world placement.
				obj.SetParent(card, false);

				obj.ExSetHighestOrder();

              return  true;
            }

            return false;
        }

        public static bool SelectCard(this Transform card)
        {
            if (null != card)
            {
                var Select = card.FindChild("Select");

                if (null != Select)
                {
                    Select.gameObject.SetActive(true);
                    return true;
                }
            }
           
            return false;            
        }

        public static bool CancelSelectCard(this Transform card)
        {
            if (null != card)
            {
                var Select = card.FindChild("Select");

                if (null != Select)
                {
                    Select.gameObject.SetActive(false);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 取得Card監測指令碼
        /// </summary>
        /// <returns>The card component.</returns>
        /// <param name="parent">Parent.</param>
        public static MinCard GetCardComponent(this Transform parent)
        {
            // CardInfo is looked up twice; a missing child or a missing MinCard each logs an error
            // and returns null.
            if (null == parent.FindChild("CardInfo"))
            {
                DebugEx.LogError("GetCardComponent: CardInfo is null");
                return null;
            }

            MinCard card = parent.FindChild("CardInfo").GetComponent<MinCard>();

            if (null == card)
            {
                DebugEx.LogError("GetCardComponent : Card Script is null");
                return null;
            }
            
            return card;
        }
        

        /// <summary>
        /// 消除/啟用卡遮罩
        /// </summary>
        /// <param name="card">Card.</param>
        /// <param name="showMask">遮罩可視</param>
        public static bool MaskCard(this Transform card, bool showMask)
        {
            if (null != card)
            {
                var BlackMask = card.FindChild("BlackMask");
                if (null != BlackMask)
                {
                    BlackMask.gameObject.SetActive(showMask);
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// 是否有被遮罩
        /// </summary>
        public static bool IsMasked(Transform card)
        {
            if (null != card)
            {
                var BlackMask = card.FindChild("BlackMask");
                if (null != BlackMask)
                {
                    // activeSelf reads the mask's own flag, so this reports true even when an
                    // inactive ancestor keeps the mask hidden.
                    return BlackMask.gameObject.activeSelf;
                }
            }

            return false;
        }
    }
}
