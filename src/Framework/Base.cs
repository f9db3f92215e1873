using System;
using System.Globalization;
using LitJson;
using UnityEngine;

/// <summary>
/// Paths of the config tables and the conversion of their JSON values.
/// </summary>
public static class Base
{
    private static string mDownLoadPath;

    /// <summary>
    /// Sets the folder under the persistent path where newer tables would be downloaded.
    /// </summary>
    public static void InitPath()
    {
        mDownLoadPath = Application.persistentDataPath + "/DownLoad/";
    }

    public static string DownLoadReadPath(string file)
    {
        return mDownLoadPath + file;
    }

    public static string GetStreamingAssetsFullPath(string file)
    {
        return Application.streamingAssetsPath + "/" + file;
    }

    /// <summary>
    /// The value as the given type (string, bool, int, long, float, double); any other kind throws.
    /// </summary>
    public static object ParseJsonValue(Type type, JsonData data)
    {
        if (type == typeof(string) && data.IsString)
        {
            return (string)data;
        }
        if (type == typeof(bool) && data.IsBoolean)
        {
            return (bool)data;
        }
        bool isReal = type == typeof(float) || type == typeof(double);
        if ((isReal || type == typeof(int) || type == typeof(long)) && (data.IsInt || data.IsLong || (isReal && data.IsDouble)))
        {
            object number = data.IsDouble ? (double)data : data.IsLong ? (long)data : (object)(int)data;
            return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
        }
        throw new InvalidCastException("cannot read " + data.ToJson() + " as " + type);
    }
}
