/*
 * One weapon tile in the upgrade screen. createWeaponItem instantiates the prefab under a parent
 * and sets its WeaponData. refreshLayout uses that data to show the lock overlay, the selected
 * mark and the icon. Tapping the tile makes its weapon current, restores that weapon's stored
 * levels and broadcasts UpdateChangeWeapon so every tile re-checks its selected mark.
 */
using HS.Base;
using UnityEngine;
using UnityEngine.UI;

public class UI_WeaponItem_LevelUp : MonoBehaviour
{
    public static string PrefabPath = "Prefab/UIPrefab/Item/UI_WeaponItem_LevelUp";
    public Button m_btnBg;

 
    public Button m_btnLocked;
    public Image m_imgSelected;
    public Image m_imgIcon;
    [SerializeField]
    Text m_textUnLockDesc;

    WeaponData m_weaponData;
    void Awake()
    {
        
    }

    void Start()
    {
        m_btnBg.onClick.AddListener(onBgBtn);
        m_btnLocked.onClick.AddListener(onLockedBtn);

        MsgMgr.AddListener(UIEventID.UpdateChangeWeapon, changeWeaponListener);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnDestroy()
    {
        MsgMgr.RemoveListener(UIEventID.UpdateChangeWeapon,changeWeaponListener);
    }


    /// <summary>
    /// Levels default to 1 and are then replaced by the weapon's record in WeaponLevelUpDataList if
    /// one exists, so a weapon without a record starts from level 1.
    /// </summary>
    void onBgBtn()
    {
        HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
        GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponId = m_weaponData.id;
        GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel = 1;
        GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel = 1;

        foreach (GameCacheInfo.WeaponLevelUpData entry in GameAccountCahche.GetInstance().GameCacheInfo.WeaponLevelUpDataList)
        {
            if (entry.weaponId == m_weaponData.id)
            {
                GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponRateLevel = entry.weaponRateLevel;
                GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponPowerLevel = entry.weaponPowerLevel;
            }
        }


        // Every listening tile, this one included, updates its selected mark in response.
        MsgMgr.SendMessage(UIEventID.UpdateChangeWeapon, m_weaponData.id);
    }

    void onLockedBtn()
    {
        // While the weapon is still locked, a tap shows the required level. Once CurLevel reaches
        // Unlock, a tap just hides the overlay.
        if (m_weaponData.Unlock > GameAccountCahche.GetInstance().GameCacheInfo.CurLevel)
        {
            HS_SingletonGameObject<SoundManage>.GetInstance().PlayerSound(this.gameObject, ConstData.ClickSoundName);
            UIMgr.ShowUI<UI_CommonPanel>(UILevel.Common);
            UIMgr.GetUI<UI_CommonPanel>().setTextInfo(string.Format(SystemLanguage.Instance.GetDescribe(34), m_weaponData.Unlock));

            return;
        }

        m_btnLocked.gameObject.SetActive(false);
    }
    void refreshLayout()
    {
        if (m_weaponData != null)
        {
            // Example: Unlock 5 with CurLevel 3 shows the overlay labelled "Lv 5"; at level 5 the
            // overlay is hidden.
            if (m_weaponData.Unlock > GameAccountCahche.GetInstance().GameCacheInfo.CurLevel)
            {
                m_btnLocked.gameObject.SetActive(true);
                m_textUnLockDesc.text = string.Format("Lv {0}", m_weaponData.Unlock);
            }
            else
            {
                m_btnLocked.gameObject.SetActive(false);
            }
            selectedWeapon();

            // The sprite is loaded from Resources using the config's SkinPath.
            m_imgIcon.sprite = Resources.Load<Sprite>(m_weaponData.SkinPath);
        }


    }

    private void changeWeaponListener(Message msg)
    {
        selectedWeapon();
    }

    void selectedWeapon()
    {
        // Only the tile whose weapon id matches CurWeaponId shows the selected mark.
        if (GameAccountCahche.GetInstance().GameCacheInfo.CurWeaponId == m_weaponData.id)
        {
            m_imgSelected.gameObject.SetActive(true);
        }
        else
        {
            m_imgSelected.gameObject.SetActive(false);
        }
    }
    public void setWeaponData(WeaponData data)
    {
        m_weaponData = data;

        refreshLayout();
    }


    public static UI_WeaponItem_LevelUp createWeaponItem(WeaponData data, Transform parent)
    {
        // The tile is placed at the parent's origin with unit scale, and the component is added if
        // the prefab lacks it.
        GameObject item = GameObject.Instantiate(Resources.Load<GameObject>(PrefabPath));

        item.transform.SetParent(parent);
        item.transform.localPosition = new Vector3(0, 0, 0);
        item.transform.localScale = Vector3.one;

        UI_WeaponItem_LevelUp c = item.GetComponent<UI_WeaponItem_LevelUp>();
        if (c == null)
        {
            c = item.AddComponent<UI_WeaponItem_LevelUp>();
        }

        c.setWeaponData(data);
         return c;
    }
}
