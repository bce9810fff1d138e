using System;
using System.IO;
using KMono.Core;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Tests share singletons: each test starts from an empty scene, notice center and value store,
    /// with its own data and save folders.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        protected readonly string tmp;

        protected TestBase()
        {
            tmp = Path.Combine(Path.GetTempPath(), "kmono_tests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tmp);
            StubHost.Reset();
            StubHost.dataPath = Path.Combine(tmp, "data");
            StubHost.persistentDataPath = Path.Combine(tmp, "save");
            Directory.CreateDirectory(StubHost.dataPath);
            Directory.CreateDirectory(StubHost.persistentDataPath);
            KNoticeCenter.Instance.ClearAll();
            KFlag<object>.Instance.Clear();
        }

        /// <summary>A text file that Resources.Load&lt;TextAsset&gt;(path) reads.</summary>
        protected void Res(string path, string text)
        {
            string f = Path.Combine(StubHost.dataPath, "Resources", path + ".txt");
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, text);
        }

        public virtual void Dispose()
        {
            StubHost.Reset();
            try { Directory.Delete(tmp, true); } catch (Exception) { }
        }
    }
}
