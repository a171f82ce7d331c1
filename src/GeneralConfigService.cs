using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Answers the values of the generated general config, read once from Resources.
/// </summary>
public class GeneralConfigService
{
    private static readonly string GENERAL_CONFIG_RESOURCE_PATH = "Generated/GeneralConfig";

    /// <summary>
    /// Config values by key; colours are stored as <see cref="SerializeableColorWrapper"/> objects.
    /// </summary>
    private readonly Dictionary<string, JToken> config;

    public GeneralConfigService()
    {
        config = FileHelpers.ReadObjectFromResourceJson<Dictionary<string, JToken>>(GENERAL_CONFIG_RESOURCE_PATH);
    }

    public bool GetBool(string key)
    {
        return config[key].Value<bool>();
    }

    public float GetFloat(string key)
    {
        return config[key].Value<float>();
    }

    public string GetString(string key)
    {
        return config[key].Value<string>();
    }

    /// <summary>
    /// A key that is not in the config gives <see cref="SerializeableColorWrapper.Default"/>.
    /// </summary>
    public Color GetColor(string key)
    {
        if (!config.TryGetValue(key, out JToken value))
        {
            return SerializeableColorWrapper.Default.color;
        }

        return value.ToObject<SerializeableColorWrapper>().color;
    }
}
