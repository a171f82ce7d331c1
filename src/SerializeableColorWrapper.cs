/*
 * Holds a Color that Json.NET stores as a hex string through ColorHandler; Default wraps magenta.
 */
using Newtonsoft.Json;
using UnityEngine;

public class SerializeableColorWrapper
{
    public static SerializeableColorWrapper Default = new SerializeableColorWrapper(Color.magenta);
    [JsonConverter(typeof(ColorHandler))]
    public Color color;

    public SerializeableColorWrapper(Color color)
    {
        this.color = color;
    }
}
