using UnityEngine;

/// <summary>
/// The first scene's script: builds the map (the round's root, the planet spawn markers, the walls
/// and the spawners), boots the tables behind the loading panel and polls until they are loaded.
/// </summary>
public class MapManager : MonoBehaviour
{
    public static MapManager Instance;

    public GameObject PlanetPosL;
    public GameObject PlanetPosR;
    public GameObject GameRoot;
    public AndroidJavaObject _ajo;

    private bool isLoading;

    void Awake()
    {
        Instance = this;
        GameRoot = CreateChild("GameRoot", Vector3.zero);
        PlanetPosL = CreateChild("PlanetPosL", new Vector3(-2.2f, 5.6f, 0));
        PlanetPosR = CreateChild("PlanetPosR", new Vector3(2.2f, 5.6f, 0));
        // The walls' inner edges lie on the screen's edges; the sides and the top reach above the
        // spawn area, so a planet sent upwards there comes back.
        CreateWall("B_lf", new Vector3(-3.3125f, 2, 0), new Vector2(1, 20));
        CreateWall("B_rt", new Vector3(3.3125f, 2, 0), new Vector2(1, 20));
        CreateWall("B_up", new Vector3(0, 8.5f, 0), new Vector2(8, 7));
        CreateWall(ConstData.MapEnd, new Vector3(0, -6, 0), new Vector2(8, 1));
        gameObject.AddComponent<PlanetManager>();
        gameObject.AddComponent<PropManager>();
        _ajo = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        GameCache.GetInstance();
        UIMgr.ShowUI(UI_LoadingPanel.NAME);
        isLoading = true;
    }

    void Update()
    {
        if (isLoading && GameCache.GetInstance().IsFinshLoadConfig())
        {
            isLoading = false;
        }
    }

    private GameObject CreateChild(string name, Vector3 position)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(transform);
        go.transform.position = position;
        return go;
    }

    private void CreateWall(string name, Vector3 position, Vector2 size)
    {
        GameObject wall = CreateChild(name, position);
        wall.tag = "Boundary";
        wall.AddComponent<BoxCollider2D>().size = size;
    }
}
