/*
 * Keeps the advert list the server sent and a time at which it goes stale. SetAdData appends
 * adverts and sets that time, and IsExpire compares it with the running clock.
 */
using System.Collections.Generic;

public class ActivityData : IGameDatas
{
    public ActivityData()
    {
        // Starts with an empty list, so GetOwnAdIds and SetAdData can use Ads at once.
        AdData = new RID90Result();
        AdData.Ads = new List<RID90Result.AdStruct>();
    }

    public RID90Result AdData { get; private set; }

    /// <summary>
    /// Returns null, not an empty array, when no adverts are held.
    /// </summary>
    public int[] GetOwnAdIds()
    {
        if(AdData.Ads.Count > 0)
        {
            return AdData.Ads.ConvertAll(ad => ad.Id).ToArray();
        }
        return null;
    }

    /// <summary>
    /// New adverts are added to the held ones; a null list in the reply adds nothing. Alive is
    /// stored as an absolute clock time: a reply Alive of 300 at clock 1000 gives 1300.
    /// </summary>
    public void SetAdData(RID90Result data)
    {
        if(data.Ads != null)
        {
            AdData.Ads.AddRange(data.Ads);
        }
        AdData.Alive = UnityEngine.Time.realtimeSinceStartup + data.Alive;
    }

    public bool IsExpire { get { return UnityEngine.Time.realtimeSinceStartup >= AdData.Alive; } }

    public void Clear()
    {
        AdData = null;
    }
}
