using System;
using System.Collections.Generic;
using UnityEngine;
using RennoTo;

/// <summary>
/// Named pools of loaded assets, each backed by a fixed-size cache that unloads assets when they
/// are evicted.
/// </summary>
public class KPool
{
    public const string PREFAB_INS_NAME = "prefab";
    KCache<UnityEngine.Object> kc;
    public KPool()
    {
    }

    private static Dictionary<string,KPool> _instanceDic = new Dictionary<string, KPool>();
    public static KPool GetInstance(string name = "default")
    {
        KPool kp;
        if (!_instanceDic.TryGetValue(name, out kp)) {
            kp = new KPool();
            _instanceDic[name] = kp;
        }
        return kp;
    }

    public static KPool GetPrefabInstance()
    {
        return GetInstance(PREFAB_INS_NAME);
    }

    /// <summary>
    /// Evicted assets are unloaded from memory, so callers must not keep using an object after it
    /// leaves the cache. Prefabs cannot be unloaded one by one, so they go with the unused assets.
    /// </summary>
    protected void DropAction(string name, UnityEngine.Object obj)
    {
        if (obj is GameObject || obj is Component) {
            Resources.UnloadUnusedAssets();
        } else {
            Resources.UnloadAsset(obj);
        }
    }

    public void Init(int count = 5, CacheType type = CacheType.LRU)
    {
        if (kc == null) {
            kc = new KCache<UnityEngine.Object>();
            kc.Init(count, type, DropAction);
        }
    }

    public T Load<T>(string name) where T : UnityEngine.Object
    {
        // Init must have run on this pool first.
        T o = (T)kc.GetCache(name);
        if (o == null) {
            o = Resources.Load<T>(name);
        }
        if (o != null) {
            // Pushed on every hit as well as every load, which raises its LRU priority and keeps
            // it from eviction.
            kc.Push(name, o);
        }
        return o;
    }

}
