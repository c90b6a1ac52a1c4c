/*
 * Wraps Unity's PlayerPrefs: plain gets and sets pass straight through, bools ride on ints as 1
 * and 0, and enums ride on strings by member name. Each setter takes a saveImmediately flag that
 * writes all prefs to disk right after the change; without it the write waits for Save.
 */
using System;
using UnityEngine;

/// <summary>
/// PlayerPrefs with bools and enums; a set with saveImmediately writes the prefs to disk at once.
/// </summary>
public static class CustomPlayerPrefs
{
	public static bool HasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	public static int GetInt(string key, int DEFAULT = 0)
	{
		return PlayerPrefs.GetInt(key, DEFAULT);
	}

	public static void SetInt(string key, int value, bool saveImmediately = false)
	{
		PlayerPrefs.SetInt(key, value);
		SaveIf(saveImmediately);
	}

	public static float GetFloat(string key, float defaultValue = 0f)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public static void SetFloat(string key, float value, bool saveImmediately = false)
	{
		PlayerPrefs.SetFloat(key, value);
		SaveIf(saveImmediately);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value, bool saveImmediately = false)
	{
		PlayerPrefs.SetString(key, value);
		SaveIf(saveImmediately);
	}

	public static bool GetBool(string key, bool defaultValue = false)
	{
		// The default goes in as 1 or 0, so a missing key reads back as defaultValue; any stored
		// nonzero int, such as 2 written through SetInt, reads as true.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public static void SetBool(string key, bool value, bool saveImmediately = false)
	{
		SetInt(key, value ? 1 : 0, saveImmediately);
	}

	/// <summary>
	/// Enums are kept by name, so a renumbered member still reads back.
	/// </summary>
	public static T GetEnumValue<T>(string key, T defaultValue) where T : struct
	{
		T result;
		// A stored name that no longer matches a member, e.g. after a rename, fails TryParse and
		// yields defaultValue instead of throwing.
		if (HasKey(key) && Enum.TryParse(GetString(key), out result))
		{
			return result;
		}
		return defaultValue;
	}

	public static void SetEnumValue<T>(string key, T value, bool saveImmediately = false) where T : struct
	{
		SetString(key, value.ToString(), saveImmediately);
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	public static void Save()
	{
		PlayerPrefs.Save();
	}

	private static void SaveIf(bool saveImmediately)
	{
		if (saveImmediately)
		{
			PlayerPrefs.Save();
		}
	}
}
