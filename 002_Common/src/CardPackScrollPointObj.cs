using UnityEngine;

/// <summary>
/// Draws one dot per page of the pack list and moves a highlight onto the current page. It also
/// records that page per resource type in CardPackController.UserPackRecord.
/// </summary>
public class CardPackScrollPointObj : MonoBehaviour {
    [HeavyDutyInspector.Comment("選到的點點", HeavyDutyInspector.CommentType.Info)]
    public GameObject SelectPoint;

    [HeavyDutyInspector.Comment("點點", HeavyDutyInspector.CommentType.Info)]
    public GameObject Point;

    private GameObject[] _points;

	/// <summary>
	/// Dots from an earlier call are destroyed first, so calling this again rebuilds the row. A
	/// maxPage of 0 or less leaves no dots and the highlight hidden.
	/// </summary>
	public void InitialPoint (int maxPage) {
        if (_points != null) {
            for (int i = 0; i < _points.Length; i++) {
                Destroy(_points[i]);
            }
            _points = null;
            SelectPoint.SetActive(false);
        }
        if (maxPage > 0) {
            _points = new GameObject[maxPage];
            float point = pointOrgPos(maxPage);
            for (int i = 0; i < _points.Length; i++) {
                _points[i] = gameObject.ExAddChildLowestOrder(Point);
                _points[i].transform.localPosition = new Vector3(point, 0, 0);
                _points[i].SetActive(true);
                // Dots are 40 apart. For maxPage 3 they sit at -42, -2 and 38.
                point += 40;
            }
        }
	}

    /// <summary>
    /// An index past the last dot is ignored. Otherwise it is stored under the current NowItemType,
    /// replacing any earlier value, and the highlight moves onto that dot.
    /// </summary>
    public void SetIndex(int index) {
        if (null == _points) {
            return;
        }
        if (index >= _points.Length) {
            return;
        }
        if (CardPackController.UserPackRecord.ContainsKey(CardPackController.NowItemType)) {
            CardPackController.UserPackRecord[CardPackController.NowItemType] = index;
        }
        else {
            CardPackController.UserPackRecord.Add(CardPackController.NowItemType, index);
        }
        SelectPoint.transform.localPosition = _points[index].transform.localPosition;
        SelectPoint.SetActive(true);
    }

    /// <summary>
    /// Start offset is -21 per page after the first, capped at -147 from 8 pages up.
    /// </summary>
    private float pointOrgPos(int maxPage) {
        switch (maxPage) {
            case 1 :
                return 0;
            case 2 :
                return -21;
            case 3 :
                return -42;
            case 4 :
                return -63;
            case 5 :
                return -84;
            case 6 :
                return -105;
            case 7 :
                return -126;
            case 8 :
                return -147;
            default :
                return -147;
        }
    }
}
