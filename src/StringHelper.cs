using System;
using System.Globalization;

public static class StringHelper
{
    public static string TwoMix(this string _a, string _b)
    {
        return _a + _b;
    }

    public static string ThreeMix(string _a, string _b, string _c)
    {
        return _a + _b + _c;
    }

    /// <summary>
    /// Groups thousands with commas whatever the system culture; e.g. 1234 gives "1,234".
    /// </summary>
    public static string ThousandCommaText(int _value)
    {
        return _value.ToString("#,0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Whole part padded to two digits; e.g. 5 gives "05".
    /// </summary>
    public static string FloatTo2FrontString(float _value)
    {
        return ((int)_value).ToString("00", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Countdown label "mm:ss". Seconds are rounded up, so a running countdown never shows 00:00
    /// before it reaches zero; e.g. 899.2 gives "15:00" and 899.0 gives "14:59".
    /// </summary>
    public static string FloatToTime1(float _seconds)
    {
        int total = Math.Max(0, (int)Math.Ceiling(_seconds));
        return (total / 60).ToString("00", CultureInfo.InvariantCulture) + ":" + (total % 60).ToString("00", CultureInfo.InvariantCulture);
    }
}
