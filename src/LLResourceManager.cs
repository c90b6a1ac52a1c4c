using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The tuned settings: resources of attributes from Resources/Config/LLResources (a JSON object of
/// resource name to an object of attribute to text). A missing one gives the caller's default.
/// </summary>
public static class LLResourceManager
{
	private const string RESOURCES_PATH = "Config/LLResources";

	private static Dictionary<string, Dictionary<string, string>> resources;

	private static Dictionary<string, Dictionary<string, string>> Resources
	{
		get
		{
			if (resources == null)
			{
				var table = UnityEngine.Resources.Load<TextAsset>(RESOURCES_PATH);
				resources = table != null
					? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(table.text)
					: new Dictionary<string, Dictionary<string, string>>();
			}
			return resources;
		}
	}

	public static string GetResourceAttribute(string resource, string attribute, string defaultValue)
	{
		Dictionary<string, string> attributes;
		string value;
		if (Resources.TryGetValue(resource, out attributes) && attributes.TryGetValue(attribute, out value))
		{
			return value;
		}
		return defaultValue;
	}

	/// <summary>
	/// The attribute converted to T (numbers in invariant format).
	/// </summary>
	public static T GetResourceAttribute<T>(string resource, string attribute, T defaultValue)
	{
		string value = GetResourceAttribute(resource, attribute, (string)null);
		return value == null ? defaultValue : (T)System.Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
	}

	public static Dictionary<string, string> GetResourceAsDictionary(string resource, Dictionary<string, string> defaultValue)
	{
		Dictionary<string, string> attributes;
		if (Resources.TryGetValue(resource, out attributes))
		{
			return new Dictionary<string, string>(attributes);
		}
		return defaultValue;
	}
}
