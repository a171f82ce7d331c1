/*
 * Parses an 8-digit RRGGBBAA hex string into a Color, leaving magenta in the output whenever
 * parsing fails.
 */
using System.Globalization;
using UnityEngine;

public static class ParsingHelper
{
    public static bool TryParse(string input, out Color output)
    {
        output = Color.magenta;
        if (input.Length != 8) return false;

        if (int.TryParse(input.Substring(0,2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int r) &&
        int.TryParse(input.Substring(2,2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int g) &&
        int.TryParse(input.Substring(4,2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int b) && 
        int.TryParse(input.Substring(6,2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int a))
        {
           // Each byte is scaled to 0-1, e.g. "FF800000" gives r 1, g about 0.502, b 0 and a 0.
           output = new Color(r / 255f, g / 255f, b / 255f,a/255f);
           return true;
        }

        return false;
    }
}
