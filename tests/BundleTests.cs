/*
 * Tests the bundle build helpers by writing small source folders and built bundle files under
 * StubHost.dataPath, then running task creation, update checks, versioning, zipping and index
 * generation and reading back the JSON those steps write. Put sets each file's write time, and the
 * update checks compare these times, so the ages chosen in each test decide which tasks come out
 * enabled. BuildConfigure covers a flat source folder with one task per subfolder, while
 * OTAConfigure covers a macro folder whose subfolders are leaf tasks. Index generation runs once
 * for the built-in folder and once for the zip folder, and the asserts compare the two.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using RennoTo;
using RennoTo.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BundleTests : TestBase
    {
        /// <summary>
        /// Every path the tests touch is resolved under StubHost.dataPath, so the relative paths
        /// below are relative to that folder.
        /// </summary>
        private static string D(string rel) { return Path.Combine(StubHost.dataPath, rel); }

        /// <summary>
        /// Creates missing folders, writes the text and then backdates the write time by
        /// ageSeconds. With the default of 0 the file counts as newest, so a source put with 100 is
        /// older than a bundle put with 0.
        /// </summary>
        private static string Put(string rel, string text, int ageSeconds = 0)
        {
            string p = D(rel);
            Directory.CreateDirectory(Path.GetDirectoryName(p));
            File.WriteAllText(p, text);
            File.SetLastWriteTime(p, DateTime.Now.AddSeconds(-ageSeconds));
            return p;
        }

        /// <summary>
        /// Every index and update file is a JSON array, read whole and deserialized with KJSON.
        /// </summary>
        private static T[] Json<T>(string path) { return KJSON.Deserialize<T[]>(File.ReadAllText(path)); }

        // ArtOTA/ as a macro folder with two leaves, their built-in bundles in StreamingAssets/ota.
        private static OTAConfigure OtaSetup(string prefix)
        {
            Put("ArtOTA/ui/a.png", "a", 100);
            Put("ArtOTA/snd/b.wav", "b", 100);
            Put("ArtOTA/ui.meta", "m", 100);
            // Writing a.png and ui.meta moved the folder's own write time to now, so it is pushed
            // back here, or the ui folder would look newer than its bundle.
            Directory.SetLastWriteTime(D("ArtOTA/ui"), DateTime.Now.AddSeconds(-100));
            // The bundles use the default age of 0, so they are newer than every source file
            // above.
            Put("StreamingAssets/ota/ArtOTA_ui.unity3d", new string('u', 400));
            Put("StreamingAssets/ota/ArtOTA_snd.unity3d", new string('s', 400));
            var cfg = BaseConfigure.Load<OTAConfigure>("android");
            cfg.destPath = D("StreamingAssets/ota");
            cfg.zipPath = D("zip");
            cfg.ver_prefix = prefix;
            // After this call, ArtOTA's subfolders ui and snd (and later scene) show up as keys of
            // task.subTask, with ids such as "ArtOTA/ui".
            cfg.MacroTask("ArtOTA");
            return cfg;
        }

        [Fact]
        public void J09_BuildConfigureTasksVersionsZipAndIndex()
        {
            Put("Art/ui/a.png", "a", 100);
            Put("Art/lib/b.png", "b", 100);
            // A loose file at the top of the source folder makes no task: only the two subfolders
            // appear as keys below.
            Put("Art/readme.txt", "not a task");
            Put("StreamingAssets/bundle/ui.unity3d", new string('u', 300));
            Put("StreamingAssets/bundle/lib.unity3d", new string('l', 300));

            var cfg = BuildConfigure.Load();
            cfg.CreateTasks();
            Assert.Equal(new[] { "lib", "ui" }, cfg.taskDic.Keys.OrderBy(k => k));
            cfg.ver_prefix = "v1";
            cfg.zipPath = D("zip");
            cfg.inVersionFolder = true;
            // ui and lib differ only in this call, since both have 100-second-old sources and
            // newer bundles, so the base-refer mark is what leaves ui enabled while lib stays off.
            cfg.SetBaseRefer(true, "ui");
            foreach (var t in cfg.taskDic.Values) BundleUtil.CheckTaskNeedUpdate(t);
            Assert.True(cfg.taskDic["ui"].enable);
            Assert.False(cfg.taskDic["lib"].enable);

            // With the prefix "v1", each version starts with "v1_".
            BundleUtil.GenVerWithConfig(cfg, false);
            string ver = cfg.taskDic["ui"].tmp_version;
            Assert.StartsWith("v1_", ver);
            BundleUtil.ZipConfigure(cfg);
            // inVersionFolder puts the zipped bundle under a folder named after its version, and
            // the zipped copy gets a ".cz" extension.
            Assert.True(File.Exists(D("zip/" + ver + "/ui.unity3d.cz")));

            // The default call writes the built-in index next to the bundles, and passing false
            // writes the zip folder's index. The built-in entry is uncompressed, has both versions
            // set and records the 300-character bundle as unzipSize 300, while the zip entry is
            // compressed with no built-in version.
            BundleUtil.GenFileIndex2(cfg);
            BundleUtil.GenFileIndex2(cfg, false);
            var bin = Json<KFile>(D("StreamingAssets/bundle/fileIndex.json")).Single(f => f.id == "ui");
            Assert.True(!bin.compressed && bin.buildIn_version == ver && bin.remote_version == ver && bin.unzipSize == 300);
            var zip = Json<KFile>(D("zip/fileIndex.json")).Single(f => f.id == "ui");
            Assert.True(zip.compressed && zip.zipSize > 0 && zip.buildIn_version == null && zip.remote_version == ver);

            cfg.SaveConfig();
            var back = BuildConfigure.Load();
            Assert.True(back.relative_srcPath == "Art" && back.taskDic["ui"].isBaseRefer);
            // "Assets/Art/ui.prefab" maps to AAA_BUILD_TEMP/Art_ui_index.txt: the folders after
            // Assets are joined with underscores and the extension is replaced by "_index.txt".
            Assert.Equal(D("AAA_BUILD_TEMP/Art_ui_index.txt"), BundleUtil.GetIndexPath("Assets/Art/ui.prefab"));

            // An absolute source root under dataPath reads back as "Art Src", spaces kept.
            back.sourceRootPath = D("Art Src"); // saved as the plain relative path
            back.SaveConfig();
            Assert.Equal("Art Src", BuildConfigure.Load().relative_srcPath);
        }

        [Fact]
        public void J10_OTAConfigureTreeIndexAndZip()
        {
            Put("ArtOTA/scene/s.unity", "scene", 100);
            var cfg = OtaSetup("v1");
            // Scene paths are stored project-relative, so they start with dataPath's folder name
            // "data", as J11 also shows.
            cfg.SceneTask("ArtOTA/scene");
            Assert.Equal(new[] { "scene", "snd", "ui" }, cfg.task.subTask.Keys.OrderBy(k => k));
            Assert.Equal(new[] { "data/ArtOTA/scene/s.unity" }, cfg.GetTask("ArtOTA/scene").sceneList);
            // ui stays off because its bundle is newer than its sources. The scene task and the
            // macro root come out enabled.
            cfg.AutoCheck();
            Assert.True(!cfg.GetTask("ArtOTA/ui").enable && cfg.GetTask("ArtOTA/scene").enable && cfg.task.enable);

            BundleUtil.GenFileIndex2(cfg, true);
            Assert.Equal(2, Json<TaskFileCompareResult>(D("StreamingAssets/ota/update.json")).Length);
            BundleUtil.ZipOTA(cfg);
            BundleUtil.GenFileIndex2(cfg, false);
            var bin = Json<TaskFile>(D("StreamingAssets/ota/fileIndex.json")).Single(f => f.id == "ArtOTA/ui");
            var zip = Json<TaskFile>(D("zip/fileIndex.json")).Single(f => f.id == "ArtOTA/ui");
            // The zip entry's name flattens the id with an underscore, and its unzipped MD5
            // matches the built-in copy. zipmd5 is the MD5 of the .cz file itself, written
            // straight under zip/ because no version folder is set here.
            Assert.True(zip.name == "ArtOTA_ui.unity3d" && zip.unzipmd5 == bin.unzipmd5);
            Assert.Equal(KUtil.GetFileMD5(D("zip/ArtOTA_ui.unity3d.cz")), zip.zipmd5);

            File.Delete(D("zip/ArtOTA_ui.unity3d.cz"));
            var done = new ManualResetEventSlim();
            // The zipping runs off the test thread, and done.Set is its completion callback, so
            // the wait fails the test if nothing finishes within 10 seconds.
            BundleUtil.ThreadZipOTA(cfg, null, done.Set);
            Assert.True(done.Wait(10000));
            Assert.True(File.Exists(D("zip/ArtOTA_ui.unity3d.cz")));

            cfg.SaveToFile();
            var back = BaseConfigure.Load<OTAConfigure>("android");
            // A reload after SaveToFile keeps the macro flag, the scene flag and the zip path.
            Assert.True(back.task.macroTask && back.GetTask("ArtOTA/scene").isScene && back.zipPath == D("zip"));
            // The snd bundle is 50 s old, b.wav is rewritten now and the folder's own time is set
            // back to 100 s. snd still turns enabled, so a file inside the folder that is newer
            // than the bundle counts, not only the folder's time.
            File.SetLastWriteTime(D("StreamingAssets/ota/ArtOTA_snd.unity3d"), DateTime.Now.AddSeconds(-50));
            Put("ArtOTA/snd/b.wav", "edited"); // in place: the folder's own time stays
            Directory.SetLastWriteTime(D("ArtOTA/snd"), DateTime.Now.AddSeconds(-100));
            cfg.AutoCheck();
            Assert.True(cfg.GetTask("ArtOTA/snd").enable);
        }

        [Fact]
        public void J11_FolderToolsAndCompression()
        {
            // 200 repeats of a short phrase compress well, so the .cz file must come out smaller.
            string src = Put("b/x.unity3d", string.Concat(Enumerable.Repeat("bundle bytes ", 200)));
            KFileMgr.CompressFile(src, D("z/deep/x.unity3d.cz"), true);
            Assert.True(new FileInfo(D("z/deep/x.unity3d.cz")).Length < new FileInfo(src).Length);
            // UnzipFolder returns the number of files it failed to unpack, and each output name
            // drops ".cz". CompareFolder returns the number of files that differ, so 0 means the
            // round trip kept every byte.
            Assert.Equal(0, KFileUtil.UnzipFolder(D("z/deep"), D("out")));
            Assert.Equal(File.ReadAllBytes(src), File.ReadAllBytes(D("out/x.unity3d")));
            Assert.Equal(0, KFileUtil.CompareFolder(D("b"), D("out")));

            Assert.Equal(Path.GetDirectoryName(StubHost.dataPath), KFileUtil.GetProjectPath());
            // The leading and trailing spaces are trimmed, and "data/" resolves to dataPath under
            // the project path.
            Assert.Equal(D("x"), KFileUtil.GetFullPathWithRelativeProjectPath(" data/x "));
            Assert.Equal("data/b/x.unity3d", KFileUtil.GetRelativeProjectPath(src));

            Put("e/a/x.meta", "m");
            Directory.CreateDirectory(D("e/b/c"));
            Put("e/keep/y.txt", "y");
            Assert.Equal(new[] { D("e/a"), D("e/b"), D("e/b/c") },
                KFileUtil.GetEmptyFolder(D("e"), null, KFileMgr.EMPTY_NAME).OrderBy(s => s));
            KFileUtil.EmptyFolder(D("e"));
            Assert.Empty(Directory.GetFileSystemEntries(D("e")));
        }

        [Fact]
        public void Ota_ChangedMd5GetsNewVersionAndUpdateEntry_UnchangedKeepsIt()
        {
            // The first pass builds all OTA bundles with prefix v1 and writes both indexes.
            var cfg = OtaSetup("v1");
            BundleUtil.GenFileIndex2(cfg, true);
            BundleUtil.ZipOTA(cfg);
            BundleUtil.GenFileIndex2(cfg, false);

            // Only ui's content changes (500 'U's instead of 400 'u's), so only its MD5 differs on
            // the v2 pass.
            Put("StreamingAssets/ota/ArtOTA_ui.unity3d", new string('U', 500));
            cfg.ver_prefix = "v2";
            BundleUtil.GenFileIndex2(cfg, true);
            BundleUtil.ZipOTA(cfg);
            BundleUtil.GenFileIndex2(cfg, false);

            // Both index locations must agree. ui gets a v2 version, snd keeps its v1 version, and
            // update.json lists only ui, going from the v1 version and MD5 to the v2 ones.
            foreach (var dir in new[] { "StreamingAssets/ota", "zip" }) {
                var files = Json<TaskFile>(D(dir + "/fileIndex.json"));
                Assert.StartsWith("v2_", files.Single(f => f.id == "ArtOTA/ui").remote_version);
                Assert.StartsWith("v1_", files.Single(f => f.id == "ArtOTA/snd").remote_version);
                var res = Json<TaskFileCompareResult>(D(dir + "/update.json")).Single();
                Assert.True(res.id == "ArtOTA/ui" && res.oldVersion.StartsWith("v1_") && res.newVersion.StartsWith("v2_"));
                Assert.NotEqual(res.oldMd5, res.newMd5);
            }
        }

        [Fact]
        public void CorruptOrDifferentFilesAreCounted()
        {
            // The file is not valid compressed data, so UnzipFolder counts one failure instead of
            // throwing.
            Put("z/bad.unity3d.cz", "not zlib");
            Assert.Equal(1, KFileUtil.UnzipFolder(D("z"), D("out")));
            Put("p1/a.unity3d", "one");
            Put("p2/a.unity3d", "two");
            Assert.Equal(1, KFileUtil.CompareFolder(D("p1"), D("p2")));
        }

        [Theory]
        [InlineData("Art/ui/a.png.meta", true)]
        [InlineData("Art/ui/a.png", false)]
        public void FiltersSkipListedNames(string name, bool skipped)
        {
            // A ".meta" name is in FILTER_NAME. The new file is written newer than the
            // 50-second-old bundle, so it enables ui only when it is not filtered out, while
            // old.png is older than the bundle either way.
            Assert.Equal(skipped, KFileMgr.FilterBundleFileName(name, KFileMgr.FILTER_NAME));
            Put("Art/ui/old.png", "o", 100);
            Put("StreamingAssets/bundle/ui.unity3d", "bundle", 50);
            Put(name, "newer");
            var cfg = BuildConfigure.Load();
            cfg.CreateTasks();
            BundleUtil.CheckTaskNeedUpdate(cfg.taskDic["ui"]);
            Assert.Equal(!skipped, cfg.taskDic["ui"].enable);
        }
    }
}
