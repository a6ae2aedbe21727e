/*
 * Sample MonoBehaviour that exercises the Json helper in four ways: it parses text into typed
 * objects, reads parsed values by key and index, builds Json from plain values and collections,
 * and builds Json from a C# object whose members carry JsonName aliases. Start runs only the
 * text-to-object sample. StringToJson, ManualCreateJson and ObjectToJson are private and are not
 * called from the code here. Each sample logs its results through DebugEx.Log, with a label and a
 * value passed as separate arguments. The nested classes and the enum exist only as targets and
 * sources for these conversions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Cyrevio;
using Engine;
using Engine.Net;
using Engine.Utility;
/// <summary>
/// json範例
/// </summary>
public class JsonExample : MonoBehaviour {

	void Start () 
    {
        JsonToObject();
	}

    /// <summary>
    /// Json反序列化成物件
    /// </summary>
    private void JsonToObject()
    {
        // string array
        var array = Json.Parse("[\"a\",\"b\",\"c\",\"d\"]");
        // The parsed text holds four strings. The same parsed value is converted once to string[]
        // and once to List<string>.
        var stringArray = array.ConvertTo<string[]>();
        DebugEx.Log("stringArray length:", stringArray.Length);
        var stringList = array.ConvertTo<List<string>>();
        DebugEx.Log("stringList count:", stringList.Count);
        // dictionary
        array = Json.Parse("{\"a\":1, \"b\":0, \"c\":0, \"d\":1}");
        // The same object is read first with int values and then with bool values, and the input
        // holds only 1 and 0.
        var dict1 = array.ConvertTo<Dictionary<string, int>>();
        DebugEx.Log("dict1[\"a\"]:", dict1["a"]);
        var dict2 = array.ConvertTo<Dictionary<string, bool>>();
        DebugEx.Log("dict2[\"a\"]:", dict2["a"]);
        // enum array
        array = Json.Parse("[3, 2, 1, 1, 0]");
        // TestEnum has no explicit values, so AA to DD are 0 to 3, and the numbers 3, 2, 1, 1, 0
        // correspond to DD, CC, BB, BB, AA.
        var enumArray = array.ConvertTo<TestEnum[]>();
        DebugEx.Log("enumArray:", enumArray.ExJoin(","));
        // class
        array = Json.Parse("\r\n" +
                           "{\r\n" +
                           "    \"a\":1,\r\n" +
                           "    \"b\":\"hello\",\r\n" +
                           "    \"c\":[3, 2, 1, 0],\r\n" +
                           "    \"d\":[\"a\",\"b\",\"c\"],\r\n" +
                           "    \"e\":{\"i\":10, \"j\":\"world\", \"k\":1},\r\n" +
                           "    \"f\":[{\"i\":10, \"j\":\"world\", \"k\":1},{\"i\":10, \"j\":\"world\", \"k\":1},{\"i\":10, \"j\":\"world\", \"k\":0}],\r\n" +
                           "    \"g\":234.567\r\n" +
                           "}");
        // The keys a to g in the text line up with TestClass members of the same names: c holds
        // numbers for a TestEnum[], d holds strings for a List<string>, and e and every element of
        // f are objects shaped like NestClass.
        var t = array.ConvertTo<TestClass>();
        DebugEx.Log("t.b:", t.b);
        // c has four entries, so index 3 is the last one, which is 0 in the text, the value of
        // TestEnum AA.
        DebugEx.Log("t.c[3]:", t.c[3]);
        DebugEx.Log("t.d[1]:", t.d[1]);
        DebugEx.Log("t.e.j:", t.e.j);
        // f[2] is the third object and the only one whose k is 0 in the text.
        DebugEx.Log("t.f[2].k:", t.f[2].k);
        DebugEx.Log("t.g:", t.g);
    }

    // Json範例
    private class TestClass
    {
        public int a;
        public string b;
        public TestEnum[] c;
        public List<string> d;
        public NestClass e;
        public NestClass[] f;

        public class NestClass
        {
            public int i;
            public string j;
            public bool k;
        }

        private float _g;
        /// <summary>
        /// The setter adds 1000 to whatever it is given, so if 234.567 from key g is stored through
        /// it, t.g reads about 1234.567.
        /// </summary>
        public float g
        {
            get { return _g; }
            set { _g = 1000 + value; }
        }
    }

    private enum TestEnum
    {
        AA,
        BB,
        CC,
        DD
    }

    /// <summary>
    /// 字串轉換成Json物件
    /// </summary>
    private void StringToJson()
    {
        // 傳送如下字串
        var jsonStr = "{\"rid\":100,\"data\":{\"num\":[1,2,3,4,0],\"str\":[\"a\",\"b\",\"c\", \"\", \"false\"],\"bool\":[true, false],\"mix\":[100,\"abc\",true],\"empty\":[],\"null\":null}}";
        // The text holds an integer rid and a data object with arrays of numbers, strings,
        // booleans and mixed values, an empty array and a null.
        var parse = Json.Parse(jsonStr);

        // 讀取
        DebugEx.Log(parse["rid"].IntValue);
        DebugEx.Log(parse["data"]);
        var data = parse["data"];
        // Indexing chains a key and then a position. In the text num[3] is 4, str[2] is "c",
        // bool[1] is false and mix[2] is true.
        DebugEx.Log(data["num"][3].IntValue);
        DebugEx.Log(data["str"][2].StringValue);
        DebugEx.Log(data["bool"][1].BoolValue);
        DebugEx.Log(data["mix"][2].BoolValue);
        // From here BoolValue is read from entries that are not booleans: null, the numbers 4 and
        // 0, the strings "a", "" and "false", a whole array and an empty array. The log shows how
        // Json turns each of them into a bool.
        DebugEx.Log(data["null"].BoolValue);
        DebugEx.Log(data["num"][3].BoolValue);
        DebugEx.Log(data["num"][4].BoolValue);
        DebugEx.Log(data["str"][0].BoolValue);
        DebugEx.Log(data["str"][3].BoolValue);
        DebugEx.Log(data["str"][4].BoolValue);
        DebugEx.Log(data["mix"].BoolValue);
        DebugEx.Log(data["empty"].BoolValue);
    }

    /// <summary>
    /// 直接建立Json物件
    /// </summary>
    private void ManualCreateJson()
    {
        // 單值
        Json json = new Json(true);
        DebugEx.Log(json.ToString());
        json = new Json(100);
        DebugEx.Log(json.ToString());
        json = new Json(100.123);
        DebugEx.Log(json.ToString());
        json = new Json("abc");
        DebugEx.Log(json.ToString());
        // 隱式轉換物件
        json = false;
        // The same variable now takes plain values with no constructor call, which relies on
        // implicit conversions that Json defines for bool, int, double and string.
        DebugEx.Log(json.ToString());
        json = 1000;
        DebugEx.Log(json.ToString());
        json = 1234.5678;
        DebugEx.Log(json.ToString());
        json = "defghi";
        DebugEx.Log(json.ToString());
        // 轉換物件陣列
        json = new object[]
        {
            100, "x", 200, "y", 300, true,
            400, false, new[] { 1, 2, 3 }, new[] { "a", "b", "c" }
        };
        // Arrays, lists and dictionaries may mix element types and nest further collections. Each
        // one is assigned straight to the Json variable and then printed.
        DebugEx.Log(json.ToString());
        // 轉換串列
        json = new List<object>
        {
            50.1, "w", 60.2, true, 70.3, false,
            new List<int> { 100, 200, 300 }, new List<bool>{ true, true, false }
        };
        DebugEx.Log(json.ToString());
        // 轉換字典
        json = new Dictionary<string, object>
        {
            {"key1", new List<object>{"a", 1, false}},
            {"key2", "Hello World"},
            {"key3", new Dictionary<string, bool>{{"subkey1", true}, {"subkey2", false}}},
            {"key4", new[]{"a", "b", "c"}}
        };
        DebugEx.Log(json.ToString());
    }

    /// <summary>
    /// C#物件轉成Json物件(需有空建構子)
    /// </summary>
    private class ExampleObject
    {
        /// <summary>
        /// Array1, List1 and Dict1 carry no alias, while Array2, List2 and Dict2 do, so the printed
        /// output shows both naming cases side by side.
        /// </summary>
        public object[] Array1;
        [JsonName("ary")]
        public object[] Array2;
        private object[] Array3;

        public IList<object> List1;
        [JsonName("lst")]
        public IList<object> List2;
        private IList<object> List3;

        public IDictionary<string, object> Dict1;
        [JsonName("dic")]
        public IDictionary<string, object> Dict2;
        private IDictionary<string, object> Dict3;

        public string Name1 { get; set; }
        [JsonName("n")]
        public string Name2 { get; set; }

        /// <summary>
        /// 私有屬性不會被列入object成json
        /// </summary>
        public string Name3 { private get; set; }

        public bool Bool1 { get; set; }
        [JsonName("b")]
        public bool Bool2 { get; set; }

        public int Int1 { get; set; }
        [JsonName("i")]
        public int Int2 { get; set; }

        /// <summary>
        /// Nest holds ExampleObject2 items that each hold an ExampleObject3, so members with
        /// one-letter aliases are nested two levels deep.
        /// </summary>
        public IList<ExampleObject2> Nest;
    }

    private class ExampleObject2
    {
        [JsonName("n")]
        public int Num;
        [JsonName("f")]
        public ExampleObject3 Field;
    }

    private class ExampleObject3
    {
        [JsonName("t")]
        public int Type;
        [JsonName("a")]
        public bool Award;
    }

    private void ObjectToJson()
    {
        // The first Nest entry leaves Num at its default 0, and every Award that is not set stays
        // false.
        var obj = new ExampleObject
        {
            Array1 = new object[] { 1, 2, "a", "b", true },
            Array2 = new object[] { 3, 4, "c", "d", false },

            List1 = new List<object> { 5, 6, "e", "f", true },
            List2 = new List<object> { 7, 8, "g", "h", false },

            Dict1 = new Dictionary<string, object> { { "k1", 9 }, { "k2", 10 }, { "k3", "i" }, { "k4", "j" }, { "k5", true } },
            Dict2 = new Dictionary<string, object> { { "v1", 11 }, { "v2", 12 }, { "v3", "k" }, { "v4", "l" }, { "v5", false } },

            Name1 = "cyrevio",
            Name2 = "baseball",

            Bool1 = true,
            Bool2 = false,

            Int1 = 1000,
            Int2 = 2000,

            Nest = new List<ExampleObject2>
            {
                new ExampleObject2 { Field = new ExampleObject3 { Type = 1 } },
                new ExampleObject2 { Num = 1, Field = new ExampleObject3 { Type = 2, Award = true } },
                new ExampleObject2 { Num = 2, Field = new ExampleObject3 { Type = 3 } },
            },
        };
        // Parse is given the object itself here rather than JSON text.
        var json = Json.Parse(obj);
        DebugEx.Log(json.ToString());
    }

    /// <summary>
    /// C#物件轉成Json物件(需有空建構子)
    /// </summary>
    private class TestBaseRequest : BaseRequest
    {
        [JsonName("n")]
        public string Name;
        [JsonName("a")]
        public int Award;

        /// <summary>
        /// Each read of Rid returns a fresh random integer from RandomEx.GetInt's full default
        /// range, so two reads almost never agree.
        /// </summary>
        public override int Rid
        {
            get
            {
                return RandomEx.GetInt();
            }
        }
    }

    private void RequestToJson()
    {
    }

}
