/*
 * Bounded key-to-value cache with a drop callback: KCache forwards each call to an inner cache
 * chosen at Init. Entries sit in a list in eviction order. Push removes any entry for the key,
 * inserts it where CalcInsertIndex says, then evicts from index 0 while count exceeds cap,
 * reporting each evicted pair to dropAction. FIFO appends at the end, while the priority variants
 * keep the list ascending by a number that each Push adds to.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RennoTo
{
    public class KCache<T> : ICache<T>
    {
        ICache<T> innerCache;

        public KCache()
        {
        }

        /// <summary>
        /// Init must run before GetCache or Push, since innerCache stays null until then; any type
        /// other than PQ or LRU falls back to plain FIFO.
        /// </summary>
        public void Init(int size, CacheType type, Action<string, T> dropAction = null)
        {
            switch (type) {
            case CacheType.PQ:
                innerCache = new KC_PQ<T>();
                break;
            case CacheType.LRU:
                innerCache = new KC_LRU<T>();
                break;
            default:
                innerCache = new KC_FIFO<BaseNode<T>, T>();
                break;
            }
            // Each of the three choices derives from BaseCache, so this cast succeeds and the
            // callback is always attached.
            var ib = innerCache as BaseCache<T>;
            if (ib != null) {
                ib.dropAction = dropAction;
            }
            SetMaxCap(size);
        }

        public void SetMaxCap(int cap)
        {
            innerCache.SetMaxCap(cap);
        }

        public T GetCache(string key)
        {
            return innerCache.GetCache(key);
        }

        public void Push(string key, T data, params int[] args)
        {
            innerCache.Push(key, data, args);
        }

    }

    class BaseNode<T>
    {
        public string key;
        public T data;
    }

    class BaseCache<T> : ICache<T>
    {
        protected int cap;
        protected int count;
        public Action<string, T> dropAction;

        protected bool droped;
        protected T _dropData;
        protected string dropKey;

        protected T dropData {
            get{
                return _dropData;
            }
            // Setting a value also raises droped, which CleanOne reads to decide whether there is
            // an evicted entry to report.
            set{
                _dropData = value;
                droped = true;
            }
        }

        public virtual void SetMaxCap(int cap)
        {
            this.cap = cap;
        }

        public virtual T GetCache(string key)
        {
            return default(T);
        }

        public virtual void Push(string key, T data, params int[] args)
        {
            CleanOverCap();
        }

        protected virtual void CleanOverCap()
        {
            while (count > cap) {
                CleanOne();
            }
        }

        protected virtual void CleanOne()
        {
            if (count > 0) {
                count--;
            }
            if (dropAction != null && droped) {
                // Clearing dropData goes through the setter, which sets droped again, so droped
                // must be reset after it.
                dropAction(dropKey, dropData);
                dropData = default(T);
                droped = false;
            }
        }
    }

    class KC_FIFO<NODE, T> : BaseCache<T> where NODE : BaseNode<T>
    {
        protected List<NODE> cache = new List<NODE>();
        protected int lastIndex;

        protected override void CleanOne()
        {
            if (cache.Count > 0) {
                dropData = cache[0].data;
                dropKey = cache[0].key;
                cache.RemoveAt(0);
            }
            base.CleanOne();
        }

        protected virtual int CalcInsertIndex(NODE node, int[] args)
        {
            return count;
        }

        public override void Push(string key, T data, params int[] args)
        {
            // Called for its side effect: it leaves lastIndex at the existing entry for this key,
            // or at -1.
            GetCache(key);
            NODE node = default(NODE);
            // A re-pushed key reuses its old node, so a priority entry keeps its accumulated p
            // while moving to its new place.
            if (lastIndex >= 0) {
                node = cache[lastIndex];
                cache.RemoveAt(lastIndex);
            }
            lastIndex = -1;
            if (node == null) {
                node = Activator.CreateInstance(typeof(NODE)) as NODE;
            }
            node.key = key;
            node.data = data;
            count = cache.Count;
            // count is refreshed first because CalcInsertIndex scans up to it; after insertion it
            // can exceed cap by one, and the new node itself is evicted if it lands at index 0.
            cache.Insert(CalcInsertIndex(node, args), node);
            count = cache.Count;
            base.Push(key, data, args);
        }

        public override T GetCache(string key)
        {
            count = cache.Count;
            lastIndex = -1;
            for (int i = 0; i < count; ++i) {
                if (cache[i].key == key) {
                    lastIndex = i;
                    return cache[i].data;
                }
            }
            return base.GetCache(key);
        }

    }

    class PQ_NODE<T> : BaseNode<T>
    {
        public int p;
    }

    class KC_PQ<T> : KC_FIFO<PQ_NODE<T>, T>
    {

        protected override int CalcInsertIndex(PQ_NODE<T> node, int[] args)
        {
            int addP = 0;
            if (args != null && args.Length > 0) {
                addP = args[0];
            }
            // Priorities accumulate: a new node starts at 0 and gains args[0] on each Push, and
            // KCache.Push without extra arguments adds nothing.
            node.p += addP;

            addP = 0;
            for (; addP < count; ++addP) {
                var o = cache[addP];
                // The node goes before the first entry with a strictly higher p, so the list stays
                // ascending and ties go after older entries; with p values 1 and 3 and a node at
                // 2, it lands at index 1.
                if (node.p < o.p) {
                    break;
                }
            }
            return addP;
        }
    }

    class KC_LRU<T> : KC_PQ<T>
    {
        public override void Push(string key, T data, params int[] args)
        {
            // Every Push adds 1 to the entry's p, so entries pushed fewest times are evicted first
            // and, among equal counts, the one whose last push came first; GetCache does not
            // change p.
            base.Push(key, data, 1);
        }
    }
}
