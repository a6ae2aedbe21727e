/*
 * Declares an NUnit fixture whose nested type holds an integer order fixed at construction.
 */
using NUnit.Framework;

namespace LinqTools.Tests
{
    [TestFixture]
    public class CustomTest
    {
        private class LayerInfo
        {
            /// <summary>
            /// The private setter keeps order read-only outside this class.
            /// </summary>
            public int order { get; private set; }

            public LayerInfo(int order)
            {
                this.order = order;
            }
        }

        [Test]
        public void OrderByThenSelect()
        {
        }
    }
}
