/*
 * Fills each table's handle from a JSON array in the download folder. Every element becomes a new
 * instance of the item's type, with its public properties set from matching keys, and is then
 * added under its integer "id". Index counts the files read through to the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

/// <summary>
/// Reads the tables found in the download folder, by the rules GameCache uses for StreamingAssets.
/// </summary>
public class LoadSystemFile
{
    /// <summary>
    /// Number of tables loaded so far, from either source.
    /// </summary>
    public int Index;

    public void Load(List<GameCache.LocalDataInitItem> files)
    {
        foreach (GameCache.LocalDataInitItem item in files)
        {
            string path = Base.DownLoadReadPath(item.url);
            try
            {
                JsonData data = JsonMapper.ToObject(File.ReadAllText(path));
                for (int i = 0; i < data.Count; i++)
                {
                    JsonData child = data[i];
                    object row = Activator.CreateInstance(item.type);
                    foreach (string key in ((IDictionary)child).Keys)
                    {
                        // Keys are trimmed before lookup, and a key with no matching public
                        // property is skipped.
                        PropertyInfo info = item.type.GetProperty(key.Trim(), BindingFlags.Instance | BindingFlags.Public);
                        if (info == null)
                        {
                            continue;
                        }
                        try
                        {
                            // A value that fails to convert is logged and leaves that property at
                            // its default, but the row is still added.
                            info.SetValue(row, Base.ParseJsonValue(info.PropertyType, child[key]), null);
                        }
                        catch (Exception exp)
                        {
                            D.LogError("table " + item.type + " field " + info.Name + " value " + child[key] + ": " + exp.Message);
                        }
                    }
                    // An exception here, such as a missing "id", ends the whole file: rows added
                    // before it stay, later rows are skipped and Index is not raised.
                    item.handle.Add(Convert.ToInt32(child["id"].ToString()), row);
                }
                Index += 1;
                D.Log("loaded " + path);
            }
            catch (Exception exp)
            {
                D.LogError(path + "\t" + exp);
            }
        }
    }
}
