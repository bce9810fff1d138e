/*
 * Tests KCache's eviction rules at a fixed capacity, and KPool, which loads resources through such
 * a cache. Evicted entries reach the drop callback given to Init, so the tests record keys there
 * and then check that GetCache returns null for them and the latest pushed value for the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RennoTo;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CacheTests : TestBase
    {
        [Fact]
        public void J07_CacheDropsOverCapAndPoolLoadsThroughIt()
        {
            var dropped = new List<string>();
            var c = new KCache<string>();
            // With capacity 2, the third distinct key forces one drop, and the callback gets both
            // key and value.
            c.Init(2, CacheType.FIFO, (k, v) => dropped.Add(k + ":" + v));
            c.Push("a", "1");
            c.Push("b", "2");
            c.Push("c", "3");
            Assert.Equal(new[] { "a:1" }, dropped);
            Assert.Null(c.GetCache("a"));
            Assert.Equal("3", c.GetCache("c"));

            Res("pool/t1", "one");
            Res("pool/t2", "two");
            // A unique name gives this test its own pool from GetInstance.
            var pool = KPool.GetInstance("J07_" + Guid.NewGuid());
            pool.Init(1, CacheType.FIFO);
            var t1 = pool.Load<TextAsset>("pool/t1");
            Assert.Equal("one", t1.text);
            Assert.Same(t1, pool.Load<TextAsset>("pool/t1"));
            Assert.Equal("two", pool.Load<TextAsset>("pool/t2").text);
            // With capacity 1, loading t2 evicted t1, so loading t1 again yields a new object
            // rather than the cached one.
            Assert.NotSame(t1, pool.Load<TextAsset>("pool/t1"));
            Assert.Null(pool.Load<TextAsset>("pool/none"));

            var prefabs = KPool.GetInstance("J07p_" + Guid.NewGuid());
            prefabs.Init(1, CacheType.FIFO);
            StubHost.SetAsset("p1", StubHost.NewPrefab("p1"));
            StubHost.SetAsset("p2", StubHost.NewPrefab("p2"));
            // Evicting prefab p1 must write no log line, so the log count is the same after the
            // second load.
            int logged = StubHost.logs.Count;
            prefabs.Load<GameObject>("p1");
            prefabs.Load<GameObject>("p2"); // evicts p1
            Assert.Equal(logged, StubHost.logs.Count);
        }

        /// <summary>Cap 2; pushes are "key" or "key+priority" (PQ); lists the keys dropped.</summary>
        [Theory]
        [InlineData(CacheType.FIFO, "a a b c", "a")]
        [InlineData(CacheType.FIFO, "a b a c", "b")]
        [InlineData(CacheType.PQ, "a5 b1 c3", "b")]
        [InlineData(CacheType.PQ, "a1 b2 a1 c2", "b")]
        [InlineData(CacheType.LRU, "a a b c", "b")]
        [InlineData(CacheType.LRU, "a b c d", "a b")]
        public void Cache_EvictsByItsRule(CacheType type, string pushes, string drops)
        {
            var dropped = new List<string>();
            var c = new KCache<string>();
            c.Init(2, type, (k, v) => dropped.Add(k));
            var last = new Dictionary<string, string>();
            // The key is the first letter and any digits after it are the priority. The value
            // joins the key, the count of distinct keys seen before this push and the token, so
            // "a5" first pushed stores "a0a5" with priority 5, and a repeat push stores a value
            // that can be told apart.
            foreach (var p in pushes.Split(' ')) {
                string key = p.Substring(0, 1);
                last[key] = key + last.Count + p;
                c.Push(key, last[key], p.Length > 1 ? new[] { int.Parse(p.Substring(1)) } : new int[0]);
            }
            // Dropped keys must match in order, for example "a b c d" under LRU drops a then b.
            Assert.Equal(drops.Split(' '), dropped);
            Assert.All(dropped, k => Assert.Null(c.GetCache(k)));
            var kept = last.Keys.Except(dropped).ToList();
            Assert.Equal(2, kept.Count);
            // Each surviving key holds the value from its latest push, so pushing a key again
            // replaces its stored value.
            Assert.All(kept, k => Assert.Equal(last[k], c.GetCache(k)));
        }
    }
}
