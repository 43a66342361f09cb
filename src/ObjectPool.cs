/*
 * Reuses GameObjects per prefab instead of creating and destroying them. Objects are grouped by
 * the prefab's instance ID. A request returns the first inactive object in that group, moved,
 * rotated and reactivated, or instantiates a new one under the pool's transform. Releasing only
 * deactivates an object, which makes it available again. Once PoolCheck starts it, a coroutine
 * destroys inactive objects every interval seconds so groups shrink back toward PrepareCount.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// オブジェクト管理クラス
/// </summary>
public class ObjectPool : Singleton<ObjectPool>
{
    [SerializeField]
    int 最大値 = 30;
    [SerializeField]
    int 期待値 = 20;
    public int MaxCount { get { return 最大値; } }
    public int PrepareCount { get { return 期待値; } }

    static System.Predicate<GameObject> pt;
    Dictionary<int, List<GameObject>> pooledGameObjects = new Dictionary<int, List<GameObject>>();
    [SerializeField]
    float interval = 60;
    /// <summary>
    /// プレハブからオブジェクトを取得
    /// </summary>
    /// <param name="prefab">Prefab.</param>
    public static GameObject GetGameObject(GameObject prefab)
    {
        // Uses the prefab's own position and local rotation as the spawn pose.
        return Instance._GetGameObject(prefab, prefab.transform.position, prefab.transform.localRotation);
    }
    public static GameObject GetGameObject(GameObject prefab, Vector3 position)
    {
        return Instance._GetGameObject(prefab, position, Quaternion.identity);
    }
    public static GameObject GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Instance._GetGameObject(prefab, position, rotation);
    }

    public GameObject _GetGameObject(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        var prefabId = prefab.GetInstanceID();

        if (!pooledGameObjects.ContainsKey(prefabId))
        {
            pooledGameObjects.Add(prefabId, new List<GameObject>());
        }

        var gameObjectList = pooledGameObjects[prefabId];
        // Unity's == treats destroyed objects as null, so objects destroyed elsewhere are dropped
        // before the scan.
        gameObjectList.RemoveAll(obj => obj == null);

        GameObject gameObject = null;
        for (int i = 0; i < gameObjectList.Count; i++)
        {
            gameObject = gameObjectList[i];
            // Availability is judged by activeInHierarchy, so an object counts as free when it or
            // any of its parents is inactive.
            if (!gameObject.activeInHierarchy)
            {
                gameObject.transform.position = position;
                gameObject.transform.rotation = rotation;
                gameObject.SetActive(true);
                return gameObject;
            }
        }

        // With no free object a new one is parented under the pool and tracked; this is the only
        // place a group grows.
        gameObject = Instantiate(prefab, position, rotation);
        gameObject.transform.parent = transform;
        gameObjectList.Add(gameObject);

        return gameObject;
    }

    //プール管理の Instance があるか
    public static void PoolCheck()
    {
        if (Instance != null)
        {
            Instance.RemoveObjectCheck();
        }
    }

    //オブジェクト削除の check を始める
    void RemoveObjectCheck()
    {
        StartCoroutine(IRemoveObjectCheck());
    }

    IEnumerator IRemoveObjectCheck()
    {
        while (true)
        {
            // The first trim happens one full interval after PoolCheck.
            yield return new WaitForSeconds(interval);
            RemoveObject(PrepareCount);
        }
    }

    /// <summary>
    /// オブジェクトを max 数で削除(確保する数)
    /// </summary>
    /// <param name="max">Max.</param>
    void RemoveObject(int max)
    {
        // Only inactive objects are destroyed, taken in list order, and at most Count minus max
        // per prefab. For example with 25 objects and max 20, up to 5 inactive ones go; if only 3
        // are inactive, 22 remain.
        foreach (int key in pooledGameObjects.Keys)
        {
            if (pooledGameObjects[key].Count > max)
            {
                var removeCount = pooledGameObjects[key].Count - max;
                // Iterates a copy because entries are removed from the list inside the loop.
                foreach (var _go in pooledGameObjects[key].ToArray())
                {
                    if (removeCount == 0)
                    {
                        break;
                    }
                    if (!_go.activeSelf)
                    {
                        pooledGameObjects[key].Remove(_go);
                        Destroy(_go);
                        removeCount--;
                    }
                }
            }
        }
    }

    /// <summary>
    /// オブジェクトをプールに戻す
    /// </summary>
    /// <param name="go">Go.</param>
    /// <param name="poolparent">If set to <c>true</c> poolparent.</param>
    public static void ReleaseGameObject(GameObject go, bool poolparent = false)
    {
        // Without a pool instance the object is left untouched and still active.
        if (Instance != null)
        {
            Instance._ReleaseGameObject(go, poolparent);
        }
    }

    public void _ReleaseGameObject(GameObject go, bool poolparent)
    {
        go.SetActive(false);
        // Reparenting brings back objects that callers moved elsewhere; otherwise the object stays
        // under its current parent.
        if (poolparent)
        {
            go.transform.parent = transform;
        }
    }
}
