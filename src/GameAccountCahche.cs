/*
 * Keeps the player's saved GameCacheInfo in one persistent object. The object reads it from the
 * archive file as JSON when it wakes, and writes it back on Save or when it is destroyed.
 */
using UnityEngine;
using LitJson;
using System.Text;

public class GameAccountCahche : MonoBehaviour
{
    public const string _Archive = "Archive.data";
    public static GameAccountCahche Instance;
    public static GameAccountCahche GetInstance()
    {
        // AddComponent runs Awake at once, which sets Instance and loads the archive, so Instance
        // is set by the time it is returned.
        if (Instance == null)
        {
            GameObject go = new GameObject("GameAccountCahche");
            go.AddComponent<GameAccountCahche>();
            DontDestroyOnLoad(go);
        }
        return Instance;
    }
    public GameCacheInfo GameCacheInfo { get; private set; } = new GameCacheInfo();
    private void Awake()
    {
        Instance = this;
        Load_Archive();
    }

    private void OnDestroy()
    {
        if (Instance != null)
        {
            Save();
            Instance = null;
        }
    }

    private void Load_Archive()
    {
        byte[] data = FileUtils.Instance.ReadFileWithBinary(_Archive);
        // With no archive data, the default, empty GameCacheInfo stays in place.
        if (data != null)
        {
            // Encoding.Default is used here and in Save, so the bytes read match the bytes written
            // on the same machine.
            string str = Encoding.Default.GetString(data);
            GameCacheInfo = JsonMapper.ToObject<GameCacheInfo>(str);
        }
    }

    public void Save()
    {
        string str = JsonMapper.ToJson(GameCacheInfo);
        byte[] data = Encoding.Default.GetBytes(str);

        FileUtils.Instance.WriteFileWithBinary(_Archive, data);
    }
}
