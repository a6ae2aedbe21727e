/*
 * Request whose Rid is 215 and which carries a MainRewardType value as the "type" field. Its debug
 * reply has status 0 and a "get" array whose first element is the pair [1, 10].
 */
using Engine.Net;
using Engine.Utility;
namespace Main
{
    public class RID215Request : BaseRequest
    {
        public RID215Request(MainRewardType value)
        {
            type = value;
        }

        [JsonIgnore]
        public override int Rid
        {
            get { return 215; }
        }

        [JsonName("type")]
        public MainRewardType type;

        public override Json GetDebugData()
        {
            Json ret = new Json();
            ret["status"] = 0;
            ret["ladder"] = 0;
            Json temItems = new Json();
            temItems.IsArray = true;
            int[] xxx = new int[] { (int)1, 10 };
            temItems[0] = xxx;
            ret["get"] = temItems;
            return ret;
        }

    }

}
