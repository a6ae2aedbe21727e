/*
 * On Awake, adds a CardObj copy named CardInfo to each numbered card slot's card_position that has
 * none, then removes this component.
 */
using UnityEngine;

public class InitialCardPanel : MonoBehaviour
{
  public GameObject CardObj;

  void Awake()
  {
    if(null != CardObj)
    {
      // Scans card0, card1 and so on, and stops at the first missing index, so a gap in the
      // numbering hides all later slots.
      for (int i = 0; true; ++i)
      {

        var cardTemp = "card" + i;
        var card = transform.FindChild(cardTemp);
				
        if(null != card)
        {
          var card_position = card.FindChild("card_position");

          if(null != card_position)
          {
            if(null == card_position.FindChild("CardInfo"))
            {
                card_position.gameObject.ExAddChild(CardObj, "CardInfo");
            }
          }
        }
        else
        {
          break;
        }
      }		
    }

    Destroy(this);
  }
}
