/*
 * Boots the game as a persistent singleton: it sets the frame rate and sleep mode, loads nine JSON
 * config tables into dictionaries keyed by row id, and sets up SDKs and ads outside the editors.
 * Tables missing from the download folder are read from StreamingAssets by a coroutine, and the
 * ones found there are handed to LoadSystemFile afterwards. The coroutine counts each finished
 * table in LoadSystemFile.Index. IsFinshLoadConfig compares that count with the table count and
 * fires FinshLoadConfig, whose listener swaps the loading panel for the game panel. The public
 * dictionaries are the same objects the loader fills, so readers see rows as they arrive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Collections;
using UnityEngine;
using LitJson;

public class GameCache : HS.Base.HS_SingletonGameObject<GameCache>
{
    public const string _Archive = "Archive.data";
    public const string _Language = "CN";

    #region 数据层
    private Dictionary<int, TipsData> _TipsData = new Dictionary<int, TipsData>();

    private Dictionary<int, LevelData> _LevelData = new Dictionary<int, LevelData>();

    private Dictionary<int, PlaneData> _PlaneData = new Dictionary<int, PlaneData>();

    private Dictionary<int, PlanetData> _PlanetData = new Dictionary<int, PlanetData>();

    private Dictionary<int, PropData> _PropData = new Dictionary<int, PropData>();

    private Dictionary<int, WeaponData> _WeaponData = new Dictionary<int, WeaponData>();

    private Dictionary<int, DailyTaskData> _DailyTaskData = new Dictionary<int, DailyTaskData>();

    private Dictionary<int, FreeCoinData> _FreeCoinData = new Dictionary<int, FreeCoinData>();

    private Dictionary<int, LevelUpCoinData> _LevelUpCoinData = new Dictionary<int, LevelUpCoinData>();
    #endregion

    #region 公共属性
    public Dictionary<int, TipsData> TipsData
    {
        get { return _TipsData; }
    }
    public Dictionary<int, LevelData> LevelData
    {
        get { return _LevelData; }
    }
    public Dictionary<int, PlaneData> PlaneData
    {
        get { return _PlaneData; }
    }
    public Dictionary<int, PlanetData> PlanetData
    {
        get { return _PlanetData; }
    }
    public Dictionary<int, PropData> PropData
    {
        get { return _PropData; }
    }
    public Dictionary<int, WeaponData> WeaponData
    {
        get { return _WeaponData; }
    }
    public Dictionary<int, DailyTaskData> DailyTaskData
    {
        get { return _DailyTaskData; }
    }
    public Dictionary<int, FreeCoinData> FreeCoinData
    {
        get { return _FreeCoinData; }
    }
    public Dictionary<int, LevelUpCoinData> LevelUpCoinData
    {
        get { return _LevelUpCoinData; }
    }

    #endregion

    #region 读表相关
    List<LocalDataInitItem> localData = new List<LocalDataInitItem>();

    public int maxIdx = 1;
    public int currIdx;

    private void Awake()
    {
        Application.targetFrameRate = 30;
        // The finish listener is registered before Init starts any loading, so it is in place
        // before a table can complete.
        AddLoadedConfigEvent();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Paths must be set up before Init, because loading builds every file path through Base.
        Base.InitPath();
        Init();
        gameObject.AddComponent<ShowFPS>();
        gameObject.AddComponent<SystemLanguage>();
    }

    private void Start()
    {
        UIMgr.ShowUI(UI_EffectPanel.NAME, UILevel.Forward, null, "");
        // If the saved width differs from the screen's, the game switches to the saved resolution
        // in full screen and tells ShowFPS that the ratio changed.
        if (GameAccountCahche.GetInstance().GameCacheInfo.width != Screen.width)
        {
            ShowFPS.IsChangeRatio = true;
            Screen.SetResolution(GameAccountCahche.GetInstance().GameCacheInfo.width, GameAccountCahche.GetInstance().GameCacheInfo.height, true);
        }
        if (!ConstData.IsUseSDK)
        {
            return;
        }
        // In the Windows editor the SDK flag is cleared for the rest of the session. The SDK calls
        // below run only outside both the Windows and macOS editors.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            ConstData.IsUseSDK = false;
        }
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            AppsFlyerSDK();
            FirebaseSDK();
            AppLovinSDK();
            GoogleADS();
            VungleADS();
            InBuy();
            ADSManager();
            IronSourceSDK();
            initYoMobAdSDK();
            // The ad component is added five seconds later, by method name through Invoke.
            Invoke("addAdComponent", 5f);
        }
    }

    private void Update()
    {
        // At the 30 fps set in Awake, this forces a garbage collection about every ten seconds.
        if (Time.frameCount % 300 == 0)
        {
            GC.Collect();
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIMgr.ShowUI(UI_ExitPanel.NAME, UILevel.Forward, null, "");
        }
    }

    public void Init()
    {
        DontDestroyOnLoad(gameObject);

        currIdx = 0;
        localData.Add(new LocalDataInitItem("LocalData/Config/Tips", _TipsData, typeof(TipsData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/Level", _LevelData, typeof(LevelData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/Plane", _PlaneData, typeof(PlaneData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/Planet", _PlanetData, typeof(PlanetData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/Weapon", _WeaponData, typeof(WeaponData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/Prop", _PropData, typeof(PropData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/DailyTask", _DailyTaskData, typeof(DailyTaskData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/FreeCoin", _FreeCoinData, typeof(FreeCoinData)));
        localData.Add(new LocalDataInitItem("LocalData/Config/LevelUp", _LevelUpCoinData, typeof(LevelUpCoinData)));

        // maxIdx is the table count, nine here, and is the target IsFinshLoadConfig waits for.
        maxIdx = localData.Count;
        Load_LocalData();
    }
    private void Load_LocalData()
    {
        // Each table is read from StreamingAssets unless a file with the same relative name exists
        // under the download path.
        string localPath = Base.DownLoadReadPath("");

        List<LocalDataInitItem> stremmingAsset = new List<LocalDataInitItem>();
        List<LocalDataInitItem> localFile = null;


        foreach (var e in localData)
        {
            if (!File.Exists(localPath + "/" + e.url))
            {
                stremmingAsset.Add(e);
            }
            else
            {
                if (localFile == null)
                    localFile = new List<LocalDataInitItem>();
                localFile.Add(e);
            }
        }

        // StreamingAssets tables are read first. The download-folder tables are passed to
        // LoadSystemFile only after that coroutine ends, and only if there are any.
        StartCoroutine(ReadStreamingAssetsFile(stremmingAsset, () =>
        {
            if (localFile != null)
                Singleton<LoadSystemFile>.Instance.Load(localFile);
        }));
    }


    /// <summary>
    /// For each table, fetches the JSON through WWW and expects an array of objects. It builds one
    /// row-type instance per element by setting the public properties whose names match the trimmed
    /// keys, then adds it to the table's dictionary under its id.
    /// </summary>
    IEnumerator ReadStreamingAssetsFile(List<LocalDataInitItem> files, Action action)
    {
        foreach (var arg in files)
        {
            string fileName = arg.url;
            IDictionary handle = arg.handle;

            string path = Base.GetStreamingAssetsFullPath(fileName);

            WWW url = new WWW(path);

            // Yielding the WWW waits for the download to finish before its text is read.
            yield return url;
            try
            {
                JsonData data = JsonMapper.ToObject(url.text);

                int max = data.Count;
                for (int i = 0; i < max; i++)
                {
                    object obj = Activator.CreateInstance(arg.type);
                    JsonData child = data[i];
                    foreach (string e in ((IDictionary)child).Keys)
                    {
                        // Keys with no matching public property are skipped. A value that cannot
                        // be converted is logged, and that property keeps its default.
                        PropertyInfo pInfo = obj.GetType().GetProperty(e.Trim(), BindingFlags.Instance | BindingFlags.Public);

                        if (pInfo == null)
                            continue;

                        try
                        {
                            pInfo.SetValue(obj, Base.ParseJsonValue(pInfo.PropertyType, child[e]), null);

                        }
                        catch (Exception exp)
                        {
                            D.Log("exception : " + exp);
                            D.LogError("数据表 " + arg.type + " 数据类型错误，字段名字为 : " + pInfo.Name + ",字段值为：" + child[e] + ",应该是这种类型：" + pInfo.PropertyType);
                        }
                    }
                    // Every row needs a lower-case id key. If the key is missing, or the id is
                    // already in the dictionary so Add throws, the outer catch logs it, the rest
                    // of that table is dropped, and Index is not advanced.
                    int index = Convert.ToInt32(child["id"].ToString());

                    handle.Add(index, obj);
                }
                url.Dispose();
                // Index is advanced only after a whole table has loaded.
                Singleton<LoadSystemFile>.Instance.Index += 1;

                D.Log("加载本地数据 [ " + fileName + " ] 完成");
            }
            catch (Exception exp)
            {
                D.Log("数据表[" + fileName + "]id未小写或不包含该字段");
                D.LogError(path + "\t" + exp.ToString());
            }
        }
        // The callback runs after every listed file, and also when the list is empty.
        action.Invoke();
    }


    /// <summary>
    /// Polled by callers. Every call made while the count equals maxIdx sends FinshLoadConfig
    /// again.
    /// </summary>
    public bool IsFinshLoadConfig()
    {
        currIdx = Singleton<LoadSystemFile>.Instance.Index;
        if (currIdx == maxIdx)
        {
            MsgMgr.SendMessage(UIEventID.FinshLoadConfig);
        }
        return currIdx == maxIdx;
    }
    /// <summary>
    /// Calls to this method are compiled in only when UNITY_EDITOR is defined.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    void LogEnable()
    {
        D.EnableLog = ConstData.IsDebug;
    }

    #endregion

    #region SDK
    private void FirebaseSDK()
    {
    }

    private void AppsFlyerSDK()
    {
    }

    private void InitFinishAppsFlyer(string initState)
    {
    }

    private void FacebookSDK()
    {
    }

    private void AppLovinSDK()
    {
    }

    private void GoogleADS()
    {
    }

    private void VungleADS()
    {
    }

    private void ADSManager()
    {
    }

    private void IronSourceSDK()
    {
    }

    private void initYoMobAdSDK()
    {
    }

    private void addAdComponent()
    {
        ADSManage.GetInstance();
    }

    private void InBuy()
    {
        Google_InApp_billing.Instance.Init();
    }
    #endregion

    private void AddLoadedConfigEvent()
    {
        // Finishing the load replaces the loading panel with the game panel.
        MsgMgr.AddListener(UIEventID.FinshLoadConfig, (Message msg) =>
        {
            UIMgr.DestoryUI(UI_LoadingPanel.NAME);
            UIMgr.ShowUI(UI_GamePanel.NAME);
        });
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Instance is checked directly so that a pause never creates the cache object. Saving
            // is skipped while IsShowADS is set.
            if (GameAccountCahche.Instance != null && !ConstData.IsShowADS)
            {
                GameAccountCahche.GetInstance().Save();
            }
            if (ADSBannerUnion.Instance)
            {
                ADSBannerUnion.Instance.RemoveBanner();
            }
        }
    }

    #region Config
    /// <summary>
    /// Describes one table to load: its relative path with .json appended, the dictionary that
    /// receives its rows, and the row type built by reflection.
    /// </summary>
    public struct LocalDataInitItem
    {
        public string url;
        /// <summary>
        /// This is the same dictionary as the matching GameCache field, so rows added through it
        /// appear in the public properties.
        /// </summary>
        public IDictionary handle;
        public Type type;
        public LocalDataInitItem(string _url, IDictionary _handle, Type _type)
        {
            url = _url + ".json";
            handle = _handle;
            type = _type;
        }
    }
    #endregion

    #region 读表完成

    /// <summary>
    /// Always returns true, without looking at load progress.
    /// </summary>
    public bool IsFinshLoadData()
    {
        return true;
    }
    #endregion

}
