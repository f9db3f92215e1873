using UnityEngine;

/// <summary>
/// Holds one root object for each UILevel (children "Common", "Forward", "Toast", in draw order).
/// </summary>
public class UIManager : MonoSingleton<UIManager>
{
    private Transform[] mRoots;

    private void Awake()
    {
        string[] names = System.Enum.GetNames(typeof(UILevel));
        mRoots = new Transform[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            mRoots[i] = new GameObject(names[i]).transform;
            mRoots[i].SetParent(transform, false);
        }
    }

    /// <summary>
    /// Puts the element under the root of its level, keeping its local position and scale.
    /// </summary>
    public void ShowElement(Transform element, UILevel level)
    {
        element.SetParent(mRoots[(int)level], false);
    }
}
