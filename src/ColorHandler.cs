/*
 * Json.NET converter that reads a Color from a hex string without the leading # and writes it back
 * the same way.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class ColorHandler : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return true;
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        try
        {
            // Adds the # because the JSON value holds only the hex digits, e.g. "FF0000FF" becomes
            // "#FF0000FF".
            if (!ColorUtility.TryParseHtmlString($"#{reader.Value}", out var color))
            {
                Debug.LogError($"Failed to parse color {objectType} : {reader.Value}");
            }

            return color;
        }
        catch (Exception e)
        {
            Debug.LogError($"Failed to parse color {objectType} : {e.Message}");
            return null;
        }
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Produces eight RRGGBBAA hex digits without a #, the form ReadJson expects.
        var color = ColorUtility.ToHtmlStringRGBA((Color) value);

        writer.WriteValue(color);
    }
}
