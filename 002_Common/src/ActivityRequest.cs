/*
 * Defines request id 90 and its reply: a list of ad records, each with display text, an action and
 * a parameter, and a lifetime that is turned into an absolute expiry when parsed.
 */
using Engine.Net.Generic;
using System;
using System.Collections.Generic;

public class RID90Request : BaseRequest<RID90Result>
{
    public RID90Request(int[] ids)
    {
        // A null or empty id array leaves SingleValue unset.
        if (ids != null && ids.Length > 0)
        {
            SingleValue = ids;
        }
    }

    [JsonIgnore]
    public override int Rid { get { return 90; } }
}

public class RID90Result
{
    public enum AdAction
    {
        NONE,
        WEB,
        CARDPACK,
        WAR,
        DOOR,
    }

    public class AdStruct
    {
        [JsonName("id")]
        public int Id;

        [JsonName("time")]
        public string ActivityTime;

        [JsonName("title")]
        public string Title;

        [JsonName("content")]
        public string Content;

        [JsonName("pic")]
        public string Pic;

        [JsonName("action")]
        public AdAction Action;

        [JsonName("param")]
        public string Param;

        private DateTime _alive;
        [JsonName("alive")]
        public float Alive
        {
            // The server sends remaining seconds. For example, 60 sets the expiry 60 seconds after
            // this record is deserialized, and IsExpire turns true once the current time reaches
            // it.
            set { _alive = DateTime.Now.AddSeconds(value); }
        }

        [JsonIgnore]
        public bool IsExpire { get { return DateTime.Compare(DateTime.Now, _alive) >= 0; } }
    }

    [JsonName("ads")]
    public List<AdStruct> Ads;

    [JsonName("alive")]
    public float Alive;
}
