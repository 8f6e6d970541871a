using UnityEngine;

/// <summary>
/// Saved strings, kept in PlayerPrefs.
/// </summary>
public static class Data
{
    public static string LoadString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SaveString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
