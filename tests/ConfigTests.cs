/*
 * Tests the key-value readers: KArg for argument lists, KVReader and KConfig for text with
 * platform blocks opened by "#NAME" and closed by "#END", SSBuild for build info read from
 * Resources, SSConst for paths and "{Name}" placeholders, and KLocale with KLocaleText for
 * localized strings shown in a Text component. Config and locale files are put in Resources with
 * Res and then loaded by name.
 */
using System;
using System.IO;
using System.Linq;
using MiteTo.Config;
using RennoTo;
using RennoTo.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ConfigTests : TestBase
    {
        [Fact]
        public void J12_ConfigReadersReadArgsFilesAndBuildInfo()
        {
            var arg = new KArg();
            // "-v" becomes a flag reading "true", spaces around key and value are trimmed, a list
            // splits at commas with each item trimmed, and only the first '=' splits, so "url=x=y"
            // gives "x=y". "junk" has neither, so it is dropped.
            arg.Init(new[] { "-v", " port = 80 ", "list=a, b", "url=x=y", "junk" });
            Assert.Equal("true", arg.GetString("v"));
            Assert.Equal(80, arg.GetInt("port"));
            Assert.Equal(new[] { "a", "b" }, arg.GetList("list"));
            Assert.Equal("x=y", arg.GetString("url"));
            Assert.Null(arg.GetString("junk"));

            string name = "j12_" + Guid.NewGuid().ToString("N");
            // The iOS block is skipped, so host keeps "h1", and the Android block is read, so port
            // is 7.
            Res("config/" + name, "host=h1\r\n#UNITY_IOS\r\nhost=ios\r\n#END\r\n#UNITY_ANDROID\r\nport=7\r\n#END\r\n");
            var cfg = KConfig.GetInstance(name);
            Assert.Equal("h1", cfg.GetString("host"));
            Assert.Equal(7, cfg.GetInt("port"));
            // GetInstance returns the same object for the same name.
            Assert.Same(cfg, KConfig.GetInstance(name));

            Res("build/build", "J12Ver=3\nJ12Sync={sync}\nJ12On=True\n");
            SSBuild.LoadInApp();
            Assert.Equal(3, SSBuild.GetInt("J12Ver"));
            Assert.True(SSBuild.GetBool("J12On"));
            // A value written in braces, like "{sync}", reads as null.
            Assert.Null(SSBuild.GetString("J12Sync"));

            Assert.Equal("Assets/Standard Assets/Editor/MiteTo/a", SSConst.FixString("{EditorRootPath}/a"));
            Assert.Equal(tmp + "/" + SSConst.EditorRootPath, SSConst.AbsoluteEditorRootPath);
            Assert.False(SSConst.isDebugVersion);
        }

        [Fact]
        public void Arg_DefaultsAndMerges()
        {
            var a = new KArg();
            a.Init(new[] { "n=x", "f=", "b=yes", "keep=1" });
            // Both a non-numeric value and a missing key give the default 5, and an empty value
            // gives the float default.
            Assert.Equal(new[] { 5, 5 }, new[] { a.GetInt("n", 5), a.GetInt("none", 5) });
            Assert.Equal(2.5f, a.GetFloat("f", 2.5f));
            Assert.True(a.GetBool("b", true));
            Assert.Null(a.GetList("none"));

            var b = new KArg();
            b.Init(new[] { "keep=2", "extra=3" });
            // Without the flag, MergeWith overwrites keys that are already present (keep becomes
            // "2") but adds none (extra stays null), and with true it adds the missing ones.
            a.MergeWith(b);
            Assert.Equal(new[] { "2", null }, new[] { a.GetString("keep"), a.GetString("extra") });
            a.MergeWith(b, true);
            Assert.Equal("3", a.GetString("extra"));
            // Merge copies b's named key into a's key, and leaves a's key alone when b lacks it.
            a.Merge("keep", b, "absent");
            a.Merge("mine", b, "extra");
            Assert.Equal(new[] { "2", "3" }, new[] { a.GetString("keep"), a.GetString("mine") });
        }

        [Fact]
        public void VReader_SkipsUndefinedPlatformBlocksAndVetoedPairs()
        {
            var r = new KVReader();
            r.AddDef("UNITY_IOS");
            r.pushAction = (k, v) => k != "veto";
            // Trace: a stray "#END" is ignored, so a is read. UNITY_EDITOR_WIN is undefined, so b,
            // the nested Android block's c and d after its "#END" are all skipped until the outer
            // "#END". UNITY_IOS is defined, so e is read, and "# note" does not end the block, so
            // f is read too. Veto is refused by pushAction.
            r.AddContent("#END\na=1\n#UNITY_EDITOR_WIN\nb=1\n#UNITY_ANDROID\nc=1\n#END\nd=1\n#END\n"
                + "#UNITY_IOS\ne=1\n# note\nf=1\n#END\nveto=1\n");
            Assert.Equal(new[] { "1", null, null, null, "1", "1", null },
                new[] { "a", "b", "c", "d", "e", "f", "veto" }.Select(k => r.GetString(k)).ToArray());

            var file = Path.Combine(tmp, "kv.txt");
            File.WriteAllText(file, "k = v \n");
            // Spaces around key and value are trimmed, and a missing file gives an empty reader
            // rather than an exception.
            Assert.Equal("v", new KVReader(file).GetString("k"));
            Assert.Null(new KVReader(Path.Combine(tmp, "none.txt")).GetString("k"));
        }

        [Fact]
        public void SSConst_PathsAndPlaceholders()
        {
            // The Android project folder is a sibling of tmp, under MiteTo/AndroidProject.
            Assert.Equal(Path.GetDirectoryName(tmp) + "/MiteTo/AndroidProject", SSConst.AndroidPortDir);
            Assert.Equal(tmp + "/" + SSConst.ScriptsRootPath, SSConst.AbsoluteScriptsRootPath);
            // Nulls and strings without placeholders pass through unchanged.
            var list = SSConst.FixStrList(new System.Collections.Generic.List<string> { "{ScriptsRootPath}", null, "x" });
            Assert.Equal(new[] { SSConst.ScriptsRootPath, null, "x" }, list);
            Assert.Null(SSConst.FixString(null));
            StubHost.dataPath = Path.Combine(tmp, "none");
            // dataPath now names a folder that was never created, and its parent directory reads
            // as null.
            Assert.Null(KUtil.GetParentDir(StubHost.dataPath));
        }

        [Fact]
        public void J13_LocaleTextShowsTheCurrentLanguage()
        {
            // The quotes keep the leading space, "\n" decodes to a newline and {0} is filled from
            // the arguments.
            Res("locale/j13", "j13_hi = \" Hi {0}\\n\"\nj13_title=Title\n");
            KLocale.ResetLan("j13");
            Assert.Equal("j13", KLocale.curLan);
            Assert.Equal(" Hi Bob\n", KLocale.LocaleString("j13_hi", "Bob"));

            var go = new GameObject("label");
            var t = go.AddComponent<Text>();
            var lt = go.AddComponent<KLocaleText>();
            lt.key = "j13_title";
            // Setting the key alone shows nothing. The text is written on the next frame.
            StubHost.Frame();
            Assert.Equal("Title", t.text);
        }

        [Fact]
        public void Locale_LaterFilesOverlayAndTextKeepsOnBadKeys()
        {
            Res("locale/j13a", "j13_x=A\nj13_y=A\n");
            Res("locale/j13b", "j13_y=B\\tb\n");
            KLocale.ResetLan("j13a");
            // Loading a second file keeps keys it lacks (j13_x stays "A") and replaces the ones it
            // has (j13_y). "\t" decodes to a tab, and an unknown key gives an empty string.
            KLocale.ResetLan("j13b");
            Assert.Equal(new[] { "A", "B\tb", "" },
                new[] { KLocale.LocaleString("j13_x"), KLocale.LocaleString("j13_y"), KLocale.LocaleString("j13_none") });

            Res("locale/j13c", "j13_fmt=need {0}\n");
            KLocale.ResetLan("j13c");
            var go = new GameObject("label");
            var t = go.AddComponent<Text>();
            var lt = go.AddComponent<KLocaleText>();
            lt.SetKey("j13_x");
            // SetKey does not write the text at once. It appears after a frame.
            Assert.Equal(string.Empty, t.text);
            StubHost.Frame();
            Assert.Equal("A", t.text);
            // j13_fmt needs a format argument that SetKey does not give, so the text keeps "A" and
            // a log line starting "key:j13_fmt" is written.
            lt.SetKey("j13_fmt");
            Assert.Equal("A", t.text);
            Assert.Contains(StubHost.logs, l => l.StartsWith("key:j13_fmt"));
        }
    }
}
