/*
 * Parses hex colour strings into Unity colours, reading two hex digits per channel, and replaces
 * the alpha of an existing colour.
 */
using System.Globalization;
using UnityEngine;

public static class ColorHelper
{
    public static Color HexToColor(string hex)
    {
        // Expects at least six hex digits with no leading '#'. For example, "FF8000" gives 255,
        // 128, 0, with alpha forced to 255.
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, 255);
    }

    public static Color HexToAlphaColor(string hex)
    {
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Color is a struct, so the caller's variable is unchanged and only the returned copy has the
    /// new alpha.
    /// </summary>
    public static Color SetAlpha(this Color _color, float _a)
    {
        _color.a = _a;
        return _color;
    }
}
