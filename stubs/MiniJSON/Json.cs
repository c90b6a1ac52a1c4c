// Stand-in for MiniJSON as the game uses it (MiniJSON.Json, whose typed Deserialize<T> reads untyped JSON into
// Dictionary<string, object> and object[]) and for the Facebook SDK's copy (Facebook.MiniJSON.Json: Dictionary<string,
// object>, List<object>, long, double, string, bool, null). Both hand on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// The plain shape (objects, object[] arrays) when that is already a T, else Json.NET's conversion to T.
		/// </summary>
		public static T Deserialize<T>(string json)
		{
			if (json == null)
			{
				return default(T);
			}
			JToken token = JsonShapes.Parse(json);
			object plain = JsonShapes.ToPlain(token, true);
			if (plain is T)
			{
				return (T)plain;
			}
			return token.ToObject<T>();
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}

	internal static class JsonShapes
	{
		// Strings stay strings (no date guessing), as MiniJSON reads them.
		internal static JToken Parse(string json)
		{
			using (var reader = new JsonTextReader(new System.IO.StringReader(json)) { DateParseHandling = DateParseHandling.None })
			{
				return JToken.ReadFrom(reader);
			}
		}

		internal static object ToPlain(JToken token, bool objectArrays)
		{
			switch (token.Type)
			{
			case JTokenType.Object:
				var dict = new Dictionary<string, object>();
				foreach (JProperty p in ((JObject)token).Properties())
				{
					dict[p.Name] = ToPlain(p.Value, objectArrays);
				}
				return dict;
			case JTokenType.Array:
				var list = new List<object>();
				foreach (JToken t in (JArray)token)
				{
					list.Add(ToPlain(t, objectArrays));
				}
				return objectArrays ? (object)list.ToArray() : list;
			case JTokenType.Integer:
				object v = ((JValue)token).Value;
				return (v is System.Numerics.BigInteger) ? (object)(double)(System.Numerics.BigInteger)v : Convert.ToInt64(v);
			case JTokenType.Float:
				return Convert.ToDouble(((JValue)token).Value);
			case JTokenType.Boolean:
				return (bool)token;
			case JTokenType.Null:
			case JTokenType.Undefined:
				return null;
			default:
				return ((JValue)token).Value.ToString();
			}
		}
	}
}

namespace Facebook.MiniJSON
{
	public static class Json
	{
		/// <summary>
		/// Null when the text is no JSON.
		/// </summary>
		public static object Deserialize(string json)
		{
			if (json == null)
			{
				return null;
			}
			try
			{
				return global::MiniJSON.JsonShapes.ToPlain(global::MiniJSON.JsonShapes.Parse(json), false);
			}
			catch (JsonReaderException)
			{
				return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonConvert.SerializeObject(obj);
		}
	}
}
