/*
 * Tests for framework pieces that run on the simulated frame loop: timers, asset loading, a TCP
 * socket with a length-prefixed pack decoder and byte stream, the audio managers, the ad and
 * social bridges, a background image, and sprite-based text and animation. Time moves forward
 * through StubHost.Frame and Run, and the results are read from StubHost logs, registered assets
 * and a Recorder that stores socket actions. The socket tests use a loopback TcpListener as the
 * server. Pump mixes frames with real sleeps because socket reads happen on another thread and
 * only reach the handler on a frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using RennoTo;
using RennoTo.AD;
using RennoTo.Core;
using RennoTo.Inner;
using RennoTo.Net;
using RennoTo.Plugins;
using RennoTo.Social;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class RuntimeTests : TestBase
    {
        /// <summary>
        /// The sprite is registered under its path, so KAssets.Load and the sprite-prefix
        /// components can find it by that name.
        /// </summary>
        static Sprite MakeSprite(string path, int w, int h)
        {
            var s = StubHost.NewSprite(path, w, h);
            StubHost.SetAsset(path, s);
            return s;
        }

        /// <summary>Runs frames, with short real pauses for the socket's thread, until done or about 5 s.</summary>
        static bool Pump(Func<bool> done)
        {
            // The condition is checked before each frame and once more after the loop, so the
            // result covers the last frame even when the limit runs out.
            for (int i = 0; i < 250 && !done(); i++)
            {
                StubHost.Frame(0.02f);
                Thread.Sleep(20);
            }
            return done();
        }

        #region J06 timers
        [Fact]
        public void J06_TimersRunNextFrameAfterTimeoutUnlessCleared()
        {
            int next = 0, timed = 0, cleared = 0;
            KCoroutines.NextFrame(() => next++);
            KCoroutines.SetTimeout(() => timed++, 100);
            // ClearTimeout takes the handle that SetTimeout returns; clearing it straight away
            // means this callback never fires.
            KCoroutines.ClearTimeout(KCoroutines.SetTimeout(() => cleared++, 100));
            Assert.Equal(0, next);
            StubHost.Frame(0.02f);
            Assert.Equal(1, next);
            // This brings the total to 0.07 s, still under the 100 ms delay, so the timeout has
            // not fired.
            StubHost.Run(0.05f);
            Assert.Equal(0, timed);
            // A total of 0.27 s is past 100 ms: the kept timeout has fired once and the cleared
            // one never did.
            StubHost.Run(0.2f);
            Assert.Equal(new[] { 1, 1, 0 }, new[] { next, timed, cleared });
        }

        [Fact]
        public void Timers_TakeNullAndStaleHandlesAndOutliveTheirRunner()
        {
            int n = 0;
            // A zero delay fires on the next frame; clearing its spent handle afterwards, and
            // clearing null, must both be harmless.
            object fired = KCoroutines.SetTimeout(() => n++, 0);
            StubHost.Frame();
            KCoroutines.ClearTimeout(fired);
            KCoroutines.ClearTimeout(null);
            object old = KCoroutines.SetTimeout(() => n += 10, 50);
            StubHost.Reset();           // the runner goes with the scene
            // The 50 ms callback went away with the runner, so it never adds 10; NextFrame after
            // the reset still runs, which gives 1 + 100 = 101.
            KCoroutines.ClearTimeout(old);
            KCoroutines.NextFrame(() => n += 100);
            StubHost.Run(0.2f);
            Assert.Equal(101, n);
        }
        #endregion

        [Fact]
        public void KAssets_LoadsByPath()
        {
            var s = MakeSprite("ui/star", 4, 4);
            Assert.Same(s, KAssets.Load<Sprite>("ui/star"));
            Assert.Null(KAssets.Load<Sprite>("ui/none"));
        }

        #region J08 sockets
        /// <summary>
        /// Keeps every action in the order it arrived; Of filters the stored data by action type.
        /// </summary>
        class Recorder : IActionHandler
        {
            public readonly List<KeyValuePair<string, object>> got = new List<KeyValuePair<string, object>>();
            public void handleAction(string type, object data, object sender) { got.Add(new KeyValuePair<string, object>(type, data)); }
            public object[] Of(string type) { return got.Where(g => g.Key == type).Select(g => g.Value).ToArray(); }
        }

        public class TPack : IKPack
        {
            /// <summary>
            /// Filled in by TPackMgr's step 1, not by DecodeByte.
            /// </summary>
            public string text;
            public void DecodeByte(byte[] buffer, int offset, int length) { }
        }

        /// <summary>A pack is a big-endian short length (step 0), then that many UTF-8 bytes (step 1).</summary>
        class TPackMgr : KBasePackMgr<TPack>
        {
            public TPackMgr() : base(2, Endian.BIG_ENDIAN, 10) { }
            /// <summary>
            /// Step 0 waits for 2 bytes, the short length that comes first in every pack.
            /// </summary>
            protected override void KPostInit() { SetStepSize(2, 0); }
            /// <summary>
            /// Step 0 turns the length into the size of step 1, so "héllo" (6 UTF-8 bytes) makes
            /// step 1 wait for 6 bytes; step 1 then reads that many bytes as the text.
            /// </summary>
            protected override int DecodePackWithStep(int step)
            {
                if (step == 0) SetStepSize(byteStream.ReadShort());
                else curPack.text = byteStream.ReadString(pstatusMgr.GetStepSize(1));
                return 1;
            }
        }

        class TSocket : KSocket<TPack>
        {
            /// <summary>
            /// Exposes the base class's exception lock, so the test can hold it while it closes the
            /// socket.
            /// </summary>
            public object ExceptionLock { get { return _lock_exception; } }
        }

        class TCmd : IKCommand
        {
            public byte[] EncodeToSend() { return Encoding.UTF8.GetBytes("cmd"); }
        }

        /// <summary>
        /// Each string becomes a two-byte big-endian length followed by its UTF-8 bytes, so "ab"
        /// becomes 0, 2, 'a', 'b'; the lengths have to fit in 16 bits.
        /// </summary>
        static byte[] Packs(params string[] texts)
        {
            return texts.SelectMany(t =>
            {
                var b = Encoding.UTF8.GetBytes(t);
                return new byte[] { (byte)(b.Length >> 8), (byte)b.Length }.Concat(b);
            }).ToArray();
        }

        [Fact]
        public void J08_SocketConnectsAndHandsPacks()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                var rec = new Recorder();
                var sock = new TSocket { packMgr = new TPackMgr(), actionHandler = rec };
                // The socket connects before the accept call, and the listener's backlog holds the
                // connection until AcceptTcpClientAsync picks it up.
                sock.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                var accept = listener.AcceptTcpClientAsync();
                Assert.True(accept.Wait(5000));
                var server = accept.Result;
                var ns = server.GetStream();
                ns.ReadTimeout = 5000;
                byte[] two = Packs("ab", "héllo");
                // The last 3 bytes of "héllo" are held back, so the first pack is complete and the
                // second one has to wait for the next write.
                ns.Write(two, 0, two.Length - 3);       // the second pack comes in two reads
                Assert.True(Pump(() => rec.Of(KNetConst.AC_SOCKET_PACKAGE_RECEIVED).Length == 1));
                ns.Write(two, two.Length - 3, 3);
                Assert.True(Pump(() => rec.Of(KNetConst.AC_SOCKET_PACKAGE_RECEIVED).Length == 2));
                Assert.Equal(new[] { "ab", "héllo" }, rec.Of(KNetConst.AC_SOCKET_PACKAGE_RECEIVED).Select(p => ((TPack)p).text));

                // The three sends must arrive in order: the string gets "\r\n" added, while the
                // byte array and the command's bytes go out unchanged, 4 + 2 + 3 = 9 bytes in all.
                sock.Send("hi");
                sock.Send(new byte[] { 1, 2 });
                sock.Send(new TCmd());
                var got = new byte[9];
                // A single Read may return fewer bytes than asked for, so the loop keeps reading
                // until all 9 have arrived.
                for (int n = 0; n < got.Length;)
                    n += ns.Read(got, n, got.Length - n);
                Assert.Equal("hi\r\n\u0001\u0002cmd", Encoding.UTF8.GetString(got));

                // The reader, woken by this close, logs what it read or queues its error; either way it
                // waits till the close is done.
                var closed = new ManualResetEventSlim();
                // The handler stays subscribed for the rest of the run; once closed is set, its
                // Wait returns at once.
                Application.logMessageReceived += (c, st, t) => { if (c.StartsWith("Socket Rec:")) closed.Wait(5000); };
                // DEBUG turns on the reader's "Socket Rec:" log, which is what the handler above
                // waits on.
                sock.DEBUG = true;
                // Close runs while the test holds the exception lock, so the reader cannot take
                // that lock until Close has returned.
                lock (sock.ExceptionLock) sock.Close();
                closed.Set();
                // Read returning 0 means the server side has seen the end of the stream.
                Assert.Equal(0, ns.Read(got, 0, 1));   // the server sees the connection end
                Assert.True(Pump(() => rec.Of(KNetConst.AC_SOCKET_STATUS_CHANGED).Contains(KSocketStatus.Disconnected)));
                Assert.True(Pump(() => rec.Of(KNetConst.AC_SOCKET_STATUS_CHANGED).Contains(KSocketStatus.Disconnecting)));
                StubHost.Frame();   // the reader's own close, flagged after the one above, settles it
                Assert.Equal(KSocketStatus.Disconnected, sock.status);
                // Whatever happened during the close, the first two status changes must be
                // Connecting and then Connected.
                Assert.Equal(new object[] { KSocketStatus.Connecting, KSocketStatus.Connected },
                    rec.Of(KNetConst.AC_SOCKET_STATUS_CHANGED).Take(2));
                Assert.False(sock.IsConnected);
            }
            finally
            {
                listener.Stop();
            }
        }

        [Fact]
        public void Socket_DelayedConnectWaitsForItsTickAndReportsRefusal()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // With the listener stopped, the connect attempt to this port is refused.
            listener.Stop();            // nothing listens there now
            var rec = new Recorder();
            var sock = new KSocket<TPack> { packMgr = new TPackMgr(), actionHandler = rec, host = "127.0.0.1", port = port };
            sock.Connect(0.2f);
            StubHost.Run(0.4f);
            Assert.Empty(rec.got);      // the first half-second tick has not come yet
            Assert.True(Pump(() => rec.Of(KNetConst.AC_SOCKET_STATUS_CHANGED).Contains(KSocketStatus.Disconnected)));
            // Exactly one exception is reported, and it is a SocketException.
            Assert.IsAssignableFrom<SocketException>(Assert.Single(rec.Of(KNetConst.AC_SOCKET_EXCEPTION)));
            // The extra 1.5 s shows that a refused connect is not retried: there are exactly three
            // status changes.
            StubHost.Run(1.5f);         // no second attempt
            Assert.Equal(new object[] { KSocketStatus.Connecting, KSocketStatus.Disconnecting, KSocketStatus.Disconnected },
                rec.Of(KNetConst.AC_SOCKET_STATUS_CHANGED));
            // Assert.Throws requires exactly Exception and not a subclass; here Connect is called
            // on a socket with no host set.
            Assert.Throws<Exception>(() => new KSocket<TPack>().Connect(0));
        }

        [Fact]
        public void PackMgr_DecodesPacksByteByByteAndSeveralPerRead()
        {
            var pm = new TPackMgr();
            byte[] all = Packs("one", "two", "three");
            // Four single bytes are the length of "one" followed by "on", which is one byte short
            // of a pack, so nothing is counted yet.
            for (int i = 0; i < 4; i++)
                pm.PackBuffer(all, i, 1);
            Assert.Equal(0, pm.packCount);
            pm.PackBuffer(all, 4, all.Length - 4);
            Assert.Equal(new[] { "one", "two", "three" }, new[] { pm.PopPack().text, pm.PopPack().text, pm.PopPack().text });
            // Once all three packs are popped, an empty queue gives null.
            Assert.Null(pm.PopPack());
        }

        [Theory]
        [InlineData(Endian.BIG_ENDIAN, new byte[] { 0, 0, 1, 2, 0, 3 })]
        [InlineData(Endian.LITTLE_ENDIAN, new byte[] { 2, 1, 0, 0, 3, 0 })]
        public void ByteStream_KeepsByteOrderAndGrows(Endian endian, byte[] wire)
        {
            // The stream starts at 4 bytes, so the six bytes written next already force it to
            // grow.
            var bs = new KByteStream(4) { Endian = endian };
            bs.Write(0x102);
            bs.Write((short)3);
            Assert.Equal(wire, bs.CopyUnReadBytes());
            Assert.Equal(0x102, bs.ReadInt());
            Assert.Equal(3, bs.ReadShort());
            var big = Enumerable.Range(0, 10000).Select(i => (byte)i).ToArray();
            bs.Write(big);
            // After skipping 9000 of the 10000 bytes, an append must keep the 1000 unread bytes in
            // front of the new 5000.
            bs.ReadSkip(9000);
            bs.Write(big, 0, 5000);
            Assert.Equal(big.Skip(9000).Concat(big.Take(5000)), bs.CopyUnReadBytes());

            var small = new KByteStream(4);   // a partial pack stays: the bytes read before it make room
            small.Write(new byte[] { 1, 2, 3 });
            small.ReadSkip(2);
            small.Write(new byte[] { 4, 5, 6 });
            Assert.Equal(new byte[] { 3, 4, 5, 6 }, small.CopyUnReadBytes());
            // The array stays at 4 bytes because the two bytes already read free enough room for
            // the three new ones.
            Assert.Equal(4, small.BytesArray.Length);
        }
        #endregion

        #region J16 audio
        static KAudio MakeAudio()
        {
            var go = new GameObject("audio");
            // Unity defers a component's start-up while its object is inactive, so KAudio only
            // starts once musMgr and sfxMgr are both assigned.
            go.SetActive(false);
            var a = go.AddComponent<KAudio>();
            a.musMgr = go.AddComponent<KAudioMgr>();
            a.musMgr.isMusic = true;
            a.sfxMgr = go.AddComponent<KAudioMgr>();
            go.SetActive(true);
            foreach (var n in new[] { "bgm", "m2", "a", "b", "c" })
                StubHost.SetAsset(n, AudioClip.Create(n, 22050, 1, 44100, false));    // half a second each
            return a;
        }

        static string[] Playing(KAudio a)
        {
            // "~" marks a looping source, and the names are sorted so the result does not depend
            // on the order of the sources.
            return a.GetComponentsInChildren<AudioSource>().Where(s => s.isPlaying)
                .Select(s => s.clip.name + (s.loop ? "~" : "")).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void J16_AudioPlaysMusicAndEffectsAndKeepsFlags()
        {
            var a = MakeAudio();
            KAudio.DefaultMusic = "bgm";
            KAudio.PlayMusic();
            KAudio.PlaySFX("a");
            // Music loops and the effect does not.
            Assert.Equal(new[] { "a", "bgm~" }, Playing(a));
            KAudio.sfxEnable = false;
            KAudio.PlaySFX("a");
            // After sfxEnable is turned off, the earlier effect is no longer listed and the new
            // PlaySFX adds nothing.
            Assert.Equal(new[] { "bgm~" }, Playing(a));
            KAudio.StopMusic("bgm");
            Assert.Empty(Playing(a));
            // A second KAudio does not reset the flags: music stays on and effects stay off.
            MakeAudio();
            Assert.True(KAudio.musicEnable);
            Assert.False(KAudio.sfxEnable);
        }

        [Fact]
        public void AudioMgr_LimitsEffectsReusesFreeSourcesAndReplacesMusic()
        {
            var a = MakeAudio();
            // With at most two effect sources, a third effect has to take over a source that is
            // busy.
            KAudio.SetMaxSFX(2);
            KAudio.PlaySFX("a");
            StubHost.Run(0.1f);
            KAudio.PlaySFX("b");
            KAudio.PlaySFX("c");        // both busy: "a", played first, gives way
            Assert.Equal(new[] { "b", "c" }, Playing(a));
            // The half-second clips have all ended after 1 s.
            StubHost.Run(1f);           // effects end
            KAudio.PlaySFX("a");
            KAudio.PlayMusic("bgm");
            KAudio.PlayMusic("m2");
            StubHost.Run(1f);           // music loops on
            Assert.Equal(new[] { "m2~" }, Playing(a));
            // Two effect sources plus one music source: "m2" replaced "bgm" on the same source
            // instead of adding another one.
            Assert.Equal(3, a.GetComponentsInChildren<AudioSource>().Length);
            KAudio.PlaySFX("b");
            KAudio.PlaySFX("c", 44100); // one second late, so it lasts 1.5 s
            // StopSFX ends only "b"; turning music off stops "m2", and the next PlayMusic starts
            // nothing.
            KAudio.StopSFX("b");
            KAudio.musicEnable = false;
            KAudio.PlayMusic("bgm");
            Assert.Equal(new[] { "c" }, Playing(a));
            StubHost.Run(1f);
            // "c" starts one second late and runs for 0.5 s, so after 1 s it is still playing.
            Assert.Equal(new[] { "c" }, Playing(a));
        }
        #endregion

        #region J17 ads
        [Fact]
        public void J17_AdsReachTheNativeSideAndAnswersComeBack()
        {
            KAD_Base ad = new KAD_AGoogle();
            ad.InitAD();
            var answers = new List<string>();
            ad.adsMgr.nativeCallBackAction = (t, c) => answers.Add(t + ":" + c);
            ad.ShowBanner(true, false);
            ad.ShowSplash();
            ad.ShowInterstitial();
            string j = "AndroidJava com.ccc.Plat.A_Google.KAdsMgr_Google ";
            // getInstance is called once; banner, splash and interstitial become actions 1, 2 and
            // 3, and the banner passes its two flags.
            Assert.Equal(new[] { j + "static getInstance()", j + "CallNativeAction(1, [true,false])",
                j + "CallNativeAction(2, [])", j + "CallNativeAction(3, [])" },
                StubHost.logs.Where(l => l.StartsWith("AndroidJava")));
            // Native answers arrive as "type|content" strings; "11|banner" reaches the callback as
            // 11 and "banner".
            GameObject.Find("LAB_ADS_MGR").SendMessage("NativeCallBack", "11|banner");
            Assert.Equal(new[] { "11:banner" }, answers);
        }

        [Fact]
        public void NativeBridge_EditorOnlyLogsAndTheLatestMgrGetsAnswers()
        {
            // In the editor, native actions are only logged and never reach Android.
            StubHost.isEditor = true;
            var first = new KADMgr();
            var got = new List<string>();
            first.nativeCallBackAction = (t, c) => got.Add("first");
            first.CallNativeAction(2, new object[] { });
            Assert.DoesNotContain(StubHost.logs, l => l.StartsWith("AndroidJava"));
            Assert.Contains(StubHost.logs, l => l.Contains("CallNativeAction action:2"));
            // A newer KADMgr takes over the answers, so the first callback never runs; everything
            // after the first '|' stays whole, so "5|a|b" gives 5 and "a|b".
            new KADMgr().nativeCallBackAction = (t, c) => got.Add(t + ":" + c);
            GameObject.Find("LAB_ADS_MGR").SendMessage("NativeCallBack", "5|a|b");
            Assert.Equal(new[] { "5:a|b" }, got);
        }
        #endregion

        #region J18 social
        [Fact]
        public void J18_SocialSignInAndReportsReachTheService()
        {
            var gs = KGameSocial.GetInstance();
            gs.Authenticate();
            // The stub has no account, so authentication fails, and each call below logs "no
            // account".
            Assert.False(gs.IsAuthenticated());
            gs.ShowGamecenter();
            gs.ShowAchievement();
            gs.UpdateScore(42, "maxTime");
            gs.UpdateAchievment("first", 30);
            Assert.Equal(new[] { "Social Authenticate: no account", "Failed to authenticate",
                "Social ShowLeaderboardUI: no account", "Social ShowAchievementsUI: no account",
                "Social ReportScore(42, maxTime): no account", "Social ReportProgress(first, 30): no account" },
                StubHost.logs);
        }

        [Fact]
        public void Social_ClampsProgressAndStaysOffInEditor()
        {
            var gs = KGameSocial.GetInstance();
            // Progress is clamped to 0..100 before it is reported: -5 becomes 0 and 250 becomes
            // 100.
            gs.UpdateAchievment("a", -5);
            gs.UpdateAchievment("a", 250);
            Assert.Equal(new[] { "Social ReportProgress(a, 0): no account", "Social ReportProgress(a, 100): no account" },
                StubHost.logs);
            StubHost.logs.Clear();
            StubHost.isEditor = true;
            // In the editor, even a forced Authenticate and every report stay silent.
            gs.Authenticate(true);
            gs.ShowGamecenter();
            gs.ShowAchievement();
            gs.UpdateScore(1, "b");
            gs.UpdateAchievment("a", 1);
            Assert.Empty(StubHost.logs);
        }
        #endregion

        /// <summary>
        /// The image is scaled by the larger of the two parent-to-sprite ratios: 200x100 in 100x100
        /// uses max(0.5, 1) = 1 and gives 200x100; 50x50 in 100x200 uses max(2, 4) = 4 and gives
        /// 200x200.
        /// </summary>
        [Theory]
        [InlineData(200, 100, 100, 100, 200, 100)]
        [InlineData(50, 50, 100, 200, 200, 200)]
        public void BGImage_CoversItsParent(int sw, int sh, int pw, int ph, int ew, int eh)
        {
            var parent = new GameObject("p", typeof(RectTransform));
            ((RectTransform)parent.transform).sizeDelta = new Vector2(pw, ph);
            var go = new GameObject("bg", typeof(RectTransform));
            go.transform.SetParent(parent.transform);
            go.AddComponent<Image>().sprite = MakeSprite("bg", sw, sh);
            go.AddComponent<KBGImage>();
            StubHost.Frame();
            StubHost.Frame();
            Assert.Equal(new Vector2(ew, eh), ((RectTransform)go.transform).sizeDelta);
        }

        #region J21 sprite text and animation
        static KImageText MakeText(string prefix, bool prefabActive)
        {
            var prefab = new GameObject("digit", typeof(RectTransform)).AddComponent<Image>();
            // The scale of 2 is expected to carry over to every clone made from this prefab.
            prefab.transform.localScale = new Vector3(2, 2, 1);
            prefab.gameObject.SetActive(prefabActive);
            var txt = new GameObject("txt", typeof(RectTransform)).AddComponent<KImageText>();
            txt.imagePrefab = prefab;
            txt.spritePrefix = prefix;
            return txt;
        }

        [Fact]
        public void J21_ImageTextAndSpriteAnimationShowTheirSprites()
        {
            Sprite s1 = MakeSprite("n1", 10, 20), s2 = MakeSprite("n2", 30, 40);
            var txt = MakeText("n", true);
            // "12" makes two children showing n1 and n2, each sized to its own sprite (30x40 for
            // n2) and keeping the prefab's scale.
            txt.text = "12";
            Assert.Equal(2, txt.transform.childCount);
            var second = txt.transform.GetChild(1).GetComponent<Image>();
            Assert.Same(s2, second.sprite);
            Assert.Equal(new Vector2(30, 40), second.rectTransform.sizeDelta);
            Assert.Equal(new Vector3(2, 2, 1), second.transform.localScale);

            var anim = new GameObject("anim", typeof(RectTransform));
            var img = anim.AddComponent<Image>();
            var sa = anim.AddComponent<KSpriteAnimation>();
            sa.spritePrefix = "n";
            sa.endInx = 2;
            var seen = new List<Sprite>();
            for (int i = 0; i < 4; i++)
            {
                StubHost.Frame(0.06f);
                seen.Add(img.sprite);
            }
            // Four 0.06 s frames show n1, n2, n2, n1, so the animation wraps back to the first
            // sprite after reaching endInx.
            Assert.Equal(new[] { s1, s2, s2, s1 }, seen);
        }

        [Fact]
        public void ImageText_MapsCharsShrinksAndTakesNull()
        {
            MakeSprite("d_dot", 5, 5);
            MakeSprite("d_7", 8, 8);
            var txt = MakeText("d_", false);
            // '.' is mapped to "dot" so that d_dot is loaded; every other character uses itself
            // after the prefix.
            txt.spriteCharAction = c => c == '.' ? "dot" : c.ToString();
            txt.text = "7.7";
            Assert.False(txt.transform.GetChild(0).gameObject.activeSelf);   // clones take the prefab's state
            txt.text = ".";
            StubHost.Frame();
            // Going from three characters to one removes the extra children after a frame.
            Assert.Equal(1, txt.transform.childCount);
            // The child that remains is resized to the dot sprite's 5x5.
            Assert.Equal(new Vector2(5, 5), txt.transform.GetChild(0).GetComponent<Image>().rectTransform.sizeDelta);
            txt.text = null;
            // null is stored as the empty string, and after a frame every child is gone.
            Assert.Equal("", txt.text);
            StubHost.Frame();
            Assert.Equal(0, txt.transform.childCount);
        }
        #endregion
    }
}
