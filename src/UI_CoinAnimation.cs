/*
 * Drives a coin sprite that flies to a target. create spawns the prefab at a world position with a
 * chosen parent and scale, and Start hides it. A move method then waits the delay, shows the coin
 * with a sound, tweens it over m_moveTimes and destroys it when the sequence completes. The two
 * move methods differ only in whether the target is a world position or a parent-local one.
 */
using DG.Tweening;
using HS.Base;
using UnityEngine;
using UnityEngine.UI;

public class UI_CoinAnimation : MonoBehaviour
{

    public static string PrefabPath = "Prefab/UIPrefab/Item/UI_CoinAnimation";
    public Image m_imgCoin;
    /// <summary>
    /// Duration in seconds of the move tween, shared by both move methods.
    /// </summary>
    float m_moveTimes = 0.8f;
    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.SetActive(false);    
    }

    // Update is called once per frame
    void Update()
    {
        
    }

 

    void onMoveComplete()
    {
        Destroy(this.gameObject);
    }

    

    /// <summary>
    /// The object stays inactive for the whole delay and is destroyed only after the tween
    /// finishes.
    /// </summary>
    public void moveToDestByWorldSpace(float delayTime, Vector3 destPos_worldSpace)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(delayTime);
        sequence.AppendCallback(() => {
            this.gameObject.SetActive(true);
            HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, "Leftcoin", false);

        });
        sequence.Append(this.transform.DOMove(destPos_worldSpace, m_moveTimes).SetEase(Ease.OutCirc));

        sequence.onComplete = () =>
        {
            onMoveComplete();
        };
    }

    public void moveToDestByLocalSpace(float delayTime, Vector3 destPos_localSpace)
    {
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(delayTime);
        sequence.AppendCallback(() => {
            this.gameObject.SetActive(true);
            HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, "Leftcoin", false);
        });
        sequence.Append(this.transform.DOLocalMove(destPos_localSpace, m_moveTimes).SetEase(Ease.OutCirc));
        sequence.onComplete = () =>
        {
            onMoveComplete();
        };
    }

    /// <summary>
    /// 创建特效
    /// </summary>
    public static UI_CoinAnimation create(Transform parent,  Vector3 startPos_worldSpace,float scale=1f)
    {
        UI_CoinAnimation coinAnimation = ResLoader.LoadAndCreat(PrefabPath).GetComponent<UI_CoinAnimation>();
        if (parent != null)
        {
            coinAnimation.transform.SetParent(parent);
            

        }
        coinAnimation.transform.localScale = Vector3.one * scale;

        // Set after parenting so the coin starts at the given world point whatever the parent's
        // transform is.
        coinAnimation.transform.position = startPos_worldSpace;

        return coinAnimation;
    }

}
