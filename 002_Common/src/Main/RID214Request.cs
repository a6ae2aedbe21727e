/*
 * Request with no payload fields whose Rid is 214. GetDebugData returns a fixed reply with status
 * 0, ladder 0, score 50, reward 0, and an item map where keys "1" to "7" hold the values 1 to 7.
 */
using Engine.Net;
using Engine.Utility;
namespace Main
{
    public class RID214Request : BaseRequest
    {
        public RID214Request()
        {
        }

        [JsonIgnore]
        public override int Rid
        {
            get { return 214; }
        }

        public override Json GetDebugData()
        {
            Json ret = new Json();
            ret["status"] = 0;
            ret["ladder"] = 0;
            ret["score"] = 50;
            Json j = new Json();
            j["1"] = 1;
            j["2"] = 2;
            j["3"] = 3;
            j["4"] = 4;
            j["5"] = 5;
            j["6"] = 6;
            j["7"] = 7;
            ret["item"] = j;
            ret["reward"] = 0;
            return ret;
        }
    }
}
