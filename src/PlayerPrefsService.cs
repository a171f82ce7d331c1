using UnityEngine;

/// <summary>
/// Reads and stores values that last from one run to the next, over <see cref="PlayerPrefs"/>.
/// </summary>
public class PlayerPrefsService
{
    /// <summary>
    /// 1 once the legal screen was accepted.
    /// </summary>
    public static readonly string LEGAL_KEY = "SeenLegal";

    /// <summary>
    /// Index of the selected locale in the available locales.
    /// </summary>
    public static readonly string LOCALE_KEY = "Locale";

    /// <summary>
    /// Gets the stored int, float or string, or defaultValue when the key was never set.
    /// </summary>
    public T Get<T>(string key, T defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            return defaultValue;
        }

        switch (defaultValue)
        {
            case int _:
                return (T)(object)PlayerPrefs.GetInt(key);
            case float _:
                return (T)(object)PlayerPrefs.GetFloat(key);
            default:
                return (T)(object)PlayerPrefs.GetString(key);
        }
    }

    /// <summary>
    /// Stores an int, float or string and saves at once.
    /// </summary>
    public void Set<T>(string key, T value)
    {
        switch (value)
        {
            case int intValue:
                PlayerPrefs.SetInt(key, intValue);
                break;
            case float floatValue:
                PlayerPrefs.SetFloat(key, floatValue);
                break;
            default:
                PlayerPrefs.SetString(key, value.ToString());
                break;
        }

        PlayerPrefs.Save();
    }
}
