using System;

public static class StringExtention
{
    public static bool IsNotNullAndEmpty(string str)
    {
        return !string.IsNullOrEmpty(str);
    }

    /// <summary>
    /// The number in the text, or defaultValue when it is not one.
    /// </summary>
    public static int ToInt(this string str, int defaultValue = 0)
    {
        int value;
        return int.TryParse(str, out value) ? value : defaultValue;
    }

    public static float ToFloat(this string str, float defaultValue = 0f)
    {
        float value;
        return float.TryParse(str, out value) ? value : defaultValue;
    }

    /// <summary>
    /// The object's text; empty for null.
    /// </summary>
    public static string ConverToString(this object obj)
    {
        return Convert.ToString(obj);
    }
}
