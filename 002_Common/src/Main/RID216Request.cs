/*
 * Request with no payload fields whose Rid is 216. GetDebugData returns only a status of 0.
 */
using Engine.Net;
using Engine.Utility;
namespace Main
{
    public class RID216Request : BaseRequest
    {
        public RID216Request()
        {
        }

        [JsonIgnore]
        public override int Rid
        {
            get { return 216; }
        }

        public override Json GetDebugData()
        {
            Json ret = new Json();
            ret["status"] = 0;
            return ret;
        }
    }
}
