// Stands in for Prime31's JSON helpers (Prime31.JsonObject, JsonArray, Json, Utils) as the
// Facebook code reads its graph results.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class JsonObject : Dictionary<string, object> { }

	public class JsonArray : List<object> { }

	public static class Json
	{
		public static bool useSimpleJson;
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			IEnumerable list = obj as IEnumerable;
			if (list == null || obj is string)
			{
				Debug.Log(obj);
				return;
			}
			foreach (object item in list)
				Debug.Log(item);
		}
	}
}
