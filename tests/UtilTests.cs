/*
 * Tests for utility classes: scrambled JSON save files and plain resource reads, the KEncode bit
 * swap, time, hash, query-string and random helpers, the flag store, player prefs, and hex, URL
 * and text helpers. Files are written in TestBase's temporary folders, and Res places text where
 * Resources.Load reads it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using KMono;
using RennoTo;
using RennoTo.Net.Base;
using RennoTo.TEST;
using RennoTo.Util;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class UtilTests : TestBase
    {
        [Fact]
        public void J14_SaveFilesAreScrambledAndReadBack()
        {
            string p = Path.Combine(StubHost.persistentDataPath, "user.dat");
            KJSON.WriteFile(p, new Dictionary<string, int> { { "best", 42 } });
            // The key "best" does not appear in the file, so the save is not plain JSON, yet
            // ReadFile still gets 42 back.
            Assert.DoesNotContain("best", File.ReadAllText(p));
            Assert.Equal(42, KJSON.ReadFile<Dictionary<string, int>>(p)["best"]);
            KFileTool.WriteAllText(p, "plain");
            Assert.Equal("plain", KFileTool.ReadAllText(p));
            Res("json/j14", "{\"best\":7}");
            // The resource is written as plain JSON by Res, and ReadResource reads it as it is.
            Assert.Equal(7, KJSON.ReadResource<Dictionary<string, int>>("json/j14")["best"]);
        }

        [Fact]
        public void Encode_SwapsBitPairsAndDecodeUndoesIt()
        {
            Assert.Equal(new byte[] { 0x80, 0x20, 0x10, 0x02 }, KEncode.Encode(new byte[] { 0x01, 0x02, 0x04, 0x08 }));
            // ExchangeBit swaps the two numbered bit positions: 0x01 becomes 0x80 and back again,
            // and swapping position 3 with itself leaves 0x05 as it is.
            Assert.Equal(new byte[] { 0x80, 0x01, 0x05 },
                new[] { KEncode.ExchangeBit(0x01, 1, 8), KEncode.ExchangeBit(0x80, 1, 8), KEncode.ExchangeBit(0x05, 3, 3) });
            var all = Enumerable.Range(0, 256).Select(i => (byte)i).ToArray();
            // Encode is given a copy, so all keeps its values for the comparison below.
            var enc = KEncode.Encode((byte[])all.Clone());
            // 256 distinct outputs show that Encode maps the byte values one to one, which is what
            // lets Decode reverse it.
            Assert.Equal(256, enc.Distinct().Count());
            Assert.Equal(all, KEncode.Decode(enc));
        }

        [Fact]
        public void Json_MissingOrBadInputGivesDefault()
        {
            string p = Path.Combine(tmp, "plain.json");
            File.WriteAllText(p, "{\"best\":1}");
            Res("json/bad", "{not json");
            Assert.Null(KJSON.ReadFile<Dictionary<string, int>>(Path.Combine(tmp, "none")));
            // Plain, unscrambled JSON in a save file also gives null.
            Assert.Null(KJSON.ReadFile<Dictionary<string, int>>(p));
            Assert.Null(KJSON.ReadResource<Dictionary<string, int>>("json/bad"));
            Assert.Null(KJSON.ReadResource<Dictionary<string, int>>("json/none"));
        }

        [Fact]
        public void J15_UtilitiesWork()
        {
            // 1 h 2 min 3 s is 3600 + 120 + 3 = 3723 seconds.
            Assert.Equal(3723, KUtil.ParseTime("1:02:03"));
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", KUtil.GetMD5Hash("abc"));
            Assert.InRange(KUtil.getUTCTime() - DateTimeOffset.UtcNow.ToUnixTimeSeconds(), -2, 2);
            Assert.Equal("a-null", KString.FormatStr("{0}-{1}", "a", null));
            // A key with no value, such as c, reads as the empty string.
            var q = KQueryString.Parse("http://h/p?a=1&b=x%20y&c");
            Assert.Equal(new object[] { "1", "x y", "" }, new[] { q["a"], q["b"], q["c"] });
            // The input is reversed, but the output is sorted by key and writes the space as '+'.
            Assert.Equal("a=1&b=x+y&c=", KQueryString.StringifySorted(q.Reverse().ToDictionary(k => k.Key, k => k.Value)));
            // The upper bound is left out, so RandInt(3, 5) gives 3 or 4.
            Assert.InRange(KRand.RandInt(3, 5), 3, 4);
            Assert.InRange(KRand.RandFloat(0.5f, 1.5f), 0.5f, 1.49f);
            Assert.Equal("1/null", KDebug.Log("{0}/{1}", 1, null));
            Assert.Equal("1/null", StubHost.logs.Last());
            Assert.IsType<StringBuilder>(KCreator.CreateClass<object>("System.Text.StringBuilder"));
            Assert.Null(KCreator.CreateClass<object>("No.Such"));
            KTest.T1("RennoTo.Util.KArg");
            Assert.Equal("Type:RennoTo.Util.KArg is  null :False", StubHost.logs.Last());
            // Pop removes the value, so a second Pop gives null.
            KFlag<object>.Instance.Push("k", 3);
            Assert.Equal(new object[] { 3, null }, new[] { KFlag<object>.Instance.Pop("k"), KFlag<object>.Instance.Pop("k") });
            Assert.Equal("KArg", KMonoUtil.GetName<KArg>());
            PlayerPrefs.SetInt("tic", 4);
            // The stored 4 is raised to 5; the false call reads 5 without raising it again.
            Assert.Equal(new[] { 5, 5, 5 }, new[] { KPlayerPrefs.GetTicInt("tic"), KPlayerPrefs.GetTicInt("tic", false), PlayerPrefs.GetInt("tic") });
            // The check passes only when the policy error value is 0, SslPolicyErrors.None.
            Assert.True(new KSSLPolicy().CheckValidationResult(null, null, null, 0));
            Assert.False(new KSSLPolicy().CheckValidationResult(null, null, null, 1));
        }

        [Theory]
        [InlineData("lv12", 12)]
        [InlineData("123", 123)]
        [InlineData("a1b", 0)]
        [InlineData("é7", 7)]
        [InlineData(null, 0)]
        public void String_TierFromIdReadsTheTrailingNumber(string id, int tier)
        {
            // Only trailing digits count: "a1b" ends in a letter and gives 0, and null also gives
            // 0.
            Assert.Equal(tier, KString.GetTierFromId(id));
        }

        [Fact]
        public void Util_BytesUrlsAndText()
        {
            var b = new byte[] { 0x01, 0x02, 0xAB };
            Assert.Equal("2 Bytes: 02 AB ", KUtil.Hex2Str(b, 1));
            Assert.Equal("null", KUtil.Hex2Str(null));
            Assert.Equal("02 AB ", KUtil.ToHexString(b, 1, 2, 1));
            // The URL is trimmed, an existing trailing '?' is not doubled, and null parameters
            // leave the URL as it is.
            Assert.Equal(new[] { "u?a=1", "u?a=1", "u" }, new[] {
                KUtil.PatchGetURL(" u ", new Dictionary<string, object> { { "a", 1 } }),
                KUtil.PatchGetURL("u?", new Dictionary<string, object> { { "a", 1 } }),
                KUtil.PatchGetURL("u", (Dictionary<string, object>)null) });
            // {TAB} becomes one tab and {TAB3} becomes three.
            Assert.Equal("\tx\t\t\t", KUtil.FixStringWithTab("{TAB}x{TAB3}"));
            Assert.Equal(new[] { "c", "a" }, new[] { KUtil.GetSubString("a/b/c"), KUtil.GetSubString("a/b/c", 0) });
            // Alpha goes in the high byte, then red, green and blue.
            Assert.Equal(0xFF010203u, KUtil.Color2Uint(new Color32(1, 2, 3, 255)));
            // SetFlag with a value of 1 sets bit 0, 0x04 to 0x05; without one it clears bit 0,
            // 0x05 to 0x04.
            Assert.Equal(new byte[] { 0x05, 0x04 }, new[] { KUtil.SetFlag(0x04, 0, 1), KUtil.SetFlag(0x05, 0) });
            Assert.True(KUtil.ISFlagTrue(0x04, 2) && !KUtil.ISFlagTrue(0x04, 1));
            // The four-byte UTF-8 character is dropped, and the characters around it are kept.
            Assert.Equal("ab", KUtil.filterInvalidUTF83Char("a\U0001F600b"));
            // Only real booleans count: the string "True" is not true, and null is not false.
            Assert.Equal(new[] { true, false, true, false }, new[] {
                KUtil.isTrue(true), KUtil.isTrue("True"), KUtil.isFalse(false), KUtil.isFalse(null) });
        }

        [Fact]
        public void PlayerPrefs_BackUpRestoresSavedKeysOnce()
        {
            PlayerPrefs.SetString("s", "old");
            KPlayerPrefs.BackUp("s", "missing");
            PlayerPrefs.SetString("s", "new");
            KPlayerPrefs.ReStore();
            Assert.Equal("old", PlayerPrefs.GetString("s"));
            // Backing up a key that does not exist does not create it when the backup is restored.
            Assert.False(PlayerPrefs.HasKey("missing"));
            PlayerPrefs.SetString("s", "new");
            KPlayerPrefs.ReStore();
            // The backup is restored only once: a second ReStore leaves the new value in place.
            Assert.Equal("new", KPlayerPrefs.GetEncodeString("s"));
        }
    }
}
