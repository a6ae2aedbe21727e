/*
 * Holds one named integer constant, TestGet72, with the value 72.
 */
using Engine.Net;
using Engine.Utility;

namespace Common
{
    class RID
    {
        //GM測試使用
        #region TestHot
        public const int TestGet72 = 72;
        #endregion
    }
}
