using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Helpers shared by every scene: logging, making prefabs from Resources, pooled effects,
/// achievements, the rate-me prompt, the sharing link, and the Android back key.
/// </summary>
public class DrararioHelper : MonoBehaviour
{
    /// <summary>
    /// Resources folder of the pooled effect prefabs, e.g. "Prefabs/Efx/3_Efx_TileExplode".
    /// </summary>
    private const string POOL_PREFAB_PATH = "Prefabs/Efx/";

    public enum AchievementType
    {
        COMBO_CHAIN,
        POWERUP_USAGE_1,
        POWERUP_USAGE_2,
        POWERUP_USAGE_3,
        SCORE_VALUE_1,
        SCORE_VALUE_2,
        SCORE_VALUE_3,
        TILE_VALUE_1,
        TILE_VALUE_2,
        TILE_VALUE_3
    }

    // pool name -> every instance made for it (idle ones are inactive)
    private Dictionary<string, List<GameObject>> pools = new Dictionary<string, List<GameObject>>();
    // pool name -> where idle instances wait
    private Dictionary<string, Transform> poolRoots = new Dictionary<string, Transform>();

    private static DrararioHelper instance = null;

    /// <summary>
    /// Created on first access and kept across scene loads.
    /// </summary>
    public static DrararioHelper Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject singletonGameObject = new GameObject();
                instance = singletonGameObject.AddComponent<DrararioHelper>();
                singletonGameObject.name = "singleton_drarariohelper";
                DontDestroyOnLoad(singletonGameObject);
            }
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// Runs every frame. The Android back key closes the top dialog, or else the newest popup.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!DialogManager.Instance.closeTopMostDialog())
            {
                DialogManager.resolveSecondaryDialogs();
            }
        }
    }

    #region Logging

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }

    #endregion

    #region Prefabs

    /// <summary>
    /// Makes a live copy of the prefab at the Resources path, under parent when given.
    /// </summary>
    public GameObject createGameObjectPrefab(string path, Transform parent = null)
    {
        GameObject prefab = Resources.Load<GameObject>(path);
        if (prefab == null)
        {
            LogError("Prefab not found: " + path);
            return null;
        }

        if (parent != null)
        {
            return Instantiate(prefab, parent);
        }
        return Instantiate(prefab);
    }

    /// <summary>
    /// Puts count idle copies of the effect prefabName into the pool, kept under root.
    /// </summary>
    public void fillPool(string poolName, string prefabName, int count, Transform root)
    {
        poolRoots[poolName] = root;
        for (int i = 0; i < count; i++)
        {
            GameObject go = createPooledObject(poolName, prefabName);
            if (go == null)
            {
                return;
            }
            go.SetActive(false);
        }
    }

    /// <summary>
    /// Destroys the pool's instances; ones still playing are destroyed when they finish.
    /// </summary>
    public void clearPool(string poolName)
    {
        List<GameObject> pool;
        if (pools.TryGetValue(poolName, out pool))
        {
            for (int i = 0; i < pool.Count; i++)
            {
                if (pool[i] != null && !pool[i].activeSelf)
                {
                    Destroy(pool[i]);
                }
            }
            pools.Remove(poolName);
        }
    }

    /// <summary>
    /// Takes an idle instance of the effect prefabName from the pool (making one when none is
    /// idle), puts it under parent and plays it; it goes back to the pool once its particles have
    /// played.
    /// </summary>
    public GameObject createGameObjectPrefabFromPool(string prefabName, string poolName, Transform parent)
    {
        GameObject go = null;
        List<GameObject> pool = getPool(poolName);

        for (int i = pool.Count - 1; i >= 0; i--)
        {
            if (pool[i] == null)
            {
                pool.RemoveAt(i);
            }
            else if (go == null && !pool[i].activeSelf && pool[i].name == prefabName)
            {
                go = pool[i];
            }
        }

        if (go == null)
        {
            go = createPooledObject(poolName, prefabName);
            if (go == null)
            {
                return null;
            }
        }

        go.transform.SetParent(parent);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            particles[i].Play();
        }

        StartCoroutine(returnToPoolWhenPlayed(go, poolName));
        return go;
    }

    private List<GameObject> getPool(string poolName)
    {
        List<GameObject> pool;
        if (!pools.TryGetValue(poolName, out pool))
        {
            pool = new List<GameObject>();
            pools.Add(poolName, pool);
        }
        return pool;
    }

    private Transform getPoolRoot(string poolName)
    {
        Transform root;
        if (poolRoots.TryGetValue(poolName, out root) && root != null)
        {
            return root;
        }
        return transform;
    }

    private GameObject createPooledObject(string poolName, string prefabName)
    {
        GameObject go = createGameObjectPrefab(POOL_PREFAB_PATH + prefabName, getPoolRoot(poolName));
        if (go == null)
        {
            return null;
        }
        // the name identifies the effect when the pool is searched
        go.name = prefabName;
        getPool(poolName).Add(go);
        return go;
    }

    private IEnumerator returnToPoolWhenPlayed(GameObject go, string poolName)
    {
        yield return null;

        while (go != null && go.activeSelf && isAnyParticlePlaying(go))
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (go == null || !go.activeSelf)
        {
            yield break;
        }

        List<GameObject> pool;
        if (pools.TryGetValue(poolName, out pool) && pool.Contains(go))
        {
            go.SetActive(false);
            go.transform.SetParent(getPoolRoot(poolName));
        }
        else
        {
            // its pool was cleared while it played
            Destroy(go);
        }
    }

    private bool isAnyParticlePlaying(GameObject go)
    {
        ParticleSystem[] particles = go.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particles.Length; i++)
        {
            if (particles[i].isPlaying)
            {
                return true;
            }
        }
        return false;
    }

    #endregion

    #region Game services

    /// <summary>
    /// Unlocks the game-services achievement of the same name.
    /// </summary>
    public void awardAchievement(AchievementType achievement)
    {
        switch (achievement)
        {
            case AchievementType.COMBO_CHAIN:
                CloudOnce.Achievements.COMBO_CHAIN.Unlock();
                break;
            case AchievementType.POWERUP_USAGE_1:
                CloudOnce.Achievements.POWERUP_USAGE_1.Unlock();
                break;
            case AchievementType.POWERUP_USAGE_2:
                CloudOnce.Achievements.POWERUP_USAGE_2.Unlock();
                break;
            case AchievementType.POWERUP_USAGE_3:
                CloudOnce.Achievements.POWERUP_USAGE_3.Unlock();
                break;
            case AchievementType.SCORE_VALUE_1:
                CloudOnce.Achievements.SCORE_VALUE_1.Unlock();
                break;
            case AchievementType.SCORE_VALUE_2:
                CloudOnce.Achievements.SCORE_VALUE_2.Unlock();
                break;
            case AchievementType.SCORE_VALUE_3:
                CloudOnce.Achievements.SCORE_VALUE_3.Unlock();
                break;
            case AchievementType.TILE_VALUE_1:
                CloudOnce.Achievements.TILE_VALUE_1.Unlock();
                break;
            case AchievementType.TILE_VALUE_2:
                CloudOnce.Achievements.TILE_VALUE_2.Unlock();
                break;
            case AchievementType.TILE_VALUE_3:
                CloudOnce.Achievements.TILE_VALUE_3.Unlock();
                break;
        }
    }

    #endregion

    #region Store page

    /// <summary>
    /// Asks the player to rate the game; yes opens the store page.
    /// </summary>
    public void ShowRateMeDialog()
    {
        // Buttons are ordered "NO", "YES", so index 1 means yes.
        DialogManager.Instance.showMessageDualButtons("Rate Us!", LocalizationManager.Instance.getText("DiagRateMe"), "NO", "YES", onRateMeDialogClosed);
    }

    private void onRateMeDialogClosed(int buttonIndex, string buttonText)
    {
        if (buttonIndex == 1)
        {
            Application.OpenURL(AppConfig.STORE_URL);
        }
    }

    /// <summary>
    /// The store page of the game, added to shared posts.
    /// </summary>
    public string getSharingLink()
    {
        return AppConfig.STORE_URL;
    }

    #endregion
}
