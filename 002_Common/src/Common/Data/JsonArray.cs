/*
 * Wraps a Json array and gives an indexer that reads and replaces its elements in place.
 */
using UnityEngine;
using Engine.Utility;

namespace Common.Data
{
    public class JsonArray
    {
        private Json[] array;

        public JsonArray(Json[] array)
        {
            this.array = array;
        }

        public Json this[int index]
        {
            get { return array[index]; }
            set { array[index] = value; }
        }
    }
}
