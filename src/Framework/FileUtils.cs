using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes files under Application.persistentDataPath.
/// </summary>
public class FileUtils : Singleton<FileUtils>
{
    /// <summary>
    /// The file's bytes, or null where there is no such file.
    /// </summary>
    public byte[] ReadFileWithBinary(string fileName)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        if (!File.Exists(path))
        {
            return null;
        }
        return File.ReadAllBytes(path);
    }

    public void WriteFileWithBinary(string fileName, byte[] data)
    {
        string path = Application.persistentDataPath + "/" + fileName;
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);
    }
}
