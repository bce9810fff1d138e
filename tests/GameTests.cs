/*
 * Runs the game through StubHost's frame loop: scenes built by KMonoScene or single components
 * added to fresh GameObjects, with time advanced by Frame and Run and input set by SetMouse. Tests
 * observe results through scene objects, the KFacade's GDataProxy, notices recorded by Watch and
 * the lines collected in StubHost.logs. Several values are static and outlive a test, such as the
 * analytics online config, MItem.paused and FlyVO.MAX_HOT_TIME, so the constructor resets them
 * before each test and Dispose clears the online config again. Tests that need a second start call
 * StubHost.Reset and keep only what the game persisted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using KMono;
using KMono.Core;
using KMono.Feature;
using Play;
using RennoTo;
using RennoTo.Inner;
using RennoTo.Util;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Tests
{
    /// <summary>The game: each job runs the start program's scene, or the part of it that it needs,
    /// on the stand-in's loop, with the game's shipped Resources as Application.dataPath.</summary>
    public class GameTests : TestBase
    {
        /// <summary>
        /// This is the start of the log line written for each native ads call, and the tests append
        /// the action number and its JSON arguments.
        /// </summary>
        const string Google = "com.ccc.Plat.A_Google.KAdsMgr_Google CallNativeAction action:";

        public GameTests()
        {
            // Resources are loaded from the test output folder, which holds the game's shipped
            // files.
            StubHost.dataPath = AppContext.BaseDirectory;
            KConfig.GetInstance("lab_config").LoadResourceConfig(); // cached from its first load
            // Clears any online config file a previous test set, then has analytics re-read the
            // now empty config.
            Online(null);
            Umeng.Analytics.UpdateOnlineConfig();
            MItem.paused = false;
            // Flying while super hot raises this static limit (see FlyVO_SpeedStepsAndHeatLimits),
            // so it is set back to 1.5 for each test.
            FlyVO.MAX_HOT_TIME = 1.5f;
        }

        public override void Dispose()
        {
            Online(null);
            base.Dispose();
        }

        /// <summary>The analytics stand-in's online config file.</summary>
        void Online(string text)
        {
            // With null, no file is written and SetEnvironmentVariable deletes the variable.
            string p = text == null ? null : Path.Combine(tmp, "online.txt");
            if (p != null) File.WriteAllText(p, text);
            Environment.SetEnvironmentVariable("UMENG_ONLINE_CONFIG", p);
        }

        static T Add<T>(string name, Transform parent = null) where T : Component
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps the new object's local transform as created.
            if (parent != null) go.transform.SetParent(parent, false);
            return go.AddComponent<T>();
        }

        static void Send(string n) { KFacade.GetInstance().SendNotice(n); }
        static GDataProxy Data() { return KFacade.GetInstance().GetProxy<GDataProxy>(); }
        static bool Logged(string s) { return StubHost.logs.Any(l => l.Contains(s)); }

        /// <summary>
        /// Records the name of each watched notice, in the order it arrives.
        /// </summary>
        public class Watch : KMonoController
        {
            public List<string> seen = new List<string>();
            protected override void InitNoticeList()
            {
                foreach (var n in new[] { "GAME_OVER", "GAME_START", "GAME_PAUSE", "GAME_RESUME", KConstants.Notice.KEY_BACK })
                    AddInterest(n, (a, b, c) => seen.Add(a));
            }
        }

        /// <summary>The start program's game scene, after its first frames: the main menu shows.</summary>
        static KMonoScene Game()
        {
            var s = KMonoScene.BuildGame();
            StubHost.Run(0.1f);
            return s;
        }

        /// <summary>An item placed as MCreator places one.</summary>
        static MItem Place(FGameController fg, MItem prefab, ItemType type, float x, float y, float sy, float speed)
        {
            var m = Object.Instantiate(prefab);
            m.transform.SetParent(fg.itemContainer);
            m.SetAll(x, y, 1, sy, speed);
            m.itemType = type;
            return m;
        }

        [Fact]
        public void G01_StartReadsBuildConfigLocaleAndPushesMain()
        {
            // Plain Chinese selects the "zs" locale, and the simplified and traditional variants
            // map to "zs" as well.
            StubHost.systemLanguage = SystemLanguage.Chinese;
            var s = Game();
            Assert.Equal("A_Google", SSBuild.platString);
            Assert.Equal("https://studio.example/kmono/A_Google", AppMgr.Instance.download_URL);
            Assert.Equal("zs", KLocale.curLan);
            StubHost.systemLanguage = SystemLanguage.ChineseSimplified;
            Assert.Equal("zs", AppMgr.GetSystemLanuage());
            StubHost.systemLanguage = SystemLanguage.ChineseTraditional;
            Assert.Equal("zs", AppMgr.GetSystemLanuage());
            Assert.Equal("main", s.main.menuId);
            // While the app is enabled its log handler adds each error's stack trace.
            int n = StubHost.logs.Count;
            Debug.Log("plain");
            Debug.LogError("bad");
            AppMgr.Instance.enabled = false;
            Debug.LogError("bad");
            // Four lines are added: one for "plain", two for the first error (message plus stack
            // trace) and one for the error logged after the app was disabled.
            Assert.Equal(n + 4, StubHost.logs.Count);
        }

        [Fact]
        public void G02_PluginsStartAnalyticsAndReadOnlineConfig()
        {
            // The online config mixes good values with bad ones: "abc" is no integer, "1.5.2" no
            // float and "{oops" no valid JSON.
            Online("level=7\nrate=0.5\nbanner_all=true\nboard={\"a\":3}\nn=abc\nf=1.5.2\nb=yes\nj={oops");
            Add<AppMgr>("app");
            Add<KPluginController>("plugins");
            StubHost.Frame();
            // The channel passed to analytics is the platform string, A_Google.
            Assert.Contains("Umeng StartWithAppKeyAndChannelId(kmono_app_key, A_Google)", StubHost.logs);
            Assert.Equal(7, KPluginController.GetUMInt("level"));
            Assert.Equal(0.5f, KPluginController.GetUMFloat("rate"));
            Assert.True(KPluginController.GetUMBool("banner_all"));
            Assert.Equal(3, KPluginController.GetUM<Dictionary<string, int>>("board")["a"]);
            // Bad or missing values give the defaults.
            Assert.Equal(4, KPluginController.GetUMInt("n", 4));
            Assert.Equal(4, KPluginController.GetUMInt("missing", 4));
            Assert.Equal(2.5f, KPluginController.GetUMFloat("f", 2.5f));
            Assert.True(KPluginController.GetUMBool("b", true));
            // Invalid JSON gives null instead of throwing.
            Assert.Null(KPluginController.GetUM<int[]>("j"));
            Assert.Null(KPluginController.GetUM<int[]>("missing"));
        }

        [Theory]
        [InlineData("1.0.1", "1.0.1", true)]
        [InlineData("2", "2.0.0", true)]
        [InlineData("1.0.0", "1.0.0", false)]
        [InlineData("0.9.12", "0.9.12", false)]
        [InlineData("", "0.0.0", false)]
        public void G03_VersionCheckComparesOnlineVersion(string online, string remote, bool newer)
        {
            // The local version is 1.0.0. The remote version is padded to three parts, so "2"
            // becomes "2.0.0" and an empty string "0.0.0", and the callback gets local, remote and
            // whether the remote one is newer.
            Online("gameVersion=" + online);
            var app = Add<AppMgr>("app");
            Add<KPluginController>("plugins");
            StubHost.Frame();
            string seen = null;
            app.CheckGameVersion((c, r, b) => seen = c + " " + r + " " + b);
            Assert.Equal("1.0.0 " + remote + " " + newer, seen);
        }

        [Fact]
        public void G04_MainScreenStartPauseResumeAndBack()
        {
            var main = Game().main;
            var watch = Add<Watch>("watch");
            StubHost.Frame();
            Assert.True(main.goStart.activeSelf && !main.goPlay.activeSelf && !main.goResume.activeSelf);
            Assert.Equal("0.1 0.1 0.1", main.t_Score.text + " " + main.t_Best.text + " " + main.t_Time.text);
            main.OnClickStart();
            Assert.True(main.goPlay.activeSelf && !main.goStart.activeSelf && main.goFTE.activeSelf);
            // An app pause during play shows the resume panel, which also raises GAME_PAUSE for
            // Watch.
            StubHost.SendToAll("OnApplicationPause", true);
            Assert.True(main.goResume.activeSelf && !main.goPlay.activeSelf);
            main.OnClickPlay();
            Assert.True(main.goPlay.activeSelf && !main.goResume.activeSelf);
            Send(KConstants.Notice.KEY_BACK);
            Assert.Equal(new[] { "GAME_START", "GAME_PAUSE", "GAME_RESUME", KConstants.Notice.KEY_BACK }, watch.seen);
            // The back notice at the main screen leads to a quit request.
            Assert.True(StubHost.quitRequested);
        }

        [Fact]
        public void FirstTimePanelOnlyForFirstTwoStarts()
        {
            var main = Game().main;
            var shown = new List<bool>();
            // The first-time panel shows on the first two starts only.
            for (int i = 0; i < 3; i++)
            {
                main.OnClickStart();
                shown.Add(main.goFTE.activeSelf);
            }
            Assert.Equal(new[] { true, true, false }, shown);
        }

        [Fact]
        public void G05_FlightThrustHeatSpeedDragAndSpawns()
        {
            var s = Game();
            var fg = s.game;
            s.main.OnClickStart();
            StubHost.SetMouse(true);
            // Holding thrust for 0.5 s lifts the craft above 11.3 and heats the engine past 0.45.
            // About 1.2 s more pushes heat past the 1.5 limit, and the engine stops.
            StubHost.Run(0.5f);
            var vo = Data().flyVO;
            Assert.True(fg.fly.transform.position.y > 11.3f && vo.hotTime > 0.45f && !vo.engineStoped);
            StubHost.Run(1.2f);
            Assert.True(vo.engineStoped); // overheated while held
            float hot = vo.hotTime;
            StubHost.SetMouse(false);
            // After 0.9 s without thrust the engine has cooled somewhat, speed is above 3 and the
            // craft is falling with drag above 0.38.
            StubHost.Run(0.9f);
            Assert.True(vo.hotTime < hot && vo.speed > 3);
            Assert.True(fg.rig.velocity.y < 0 && fg.rig.drag > 0.38f);
            // The start platform, then the items of the chosen list (two or one) after 2.5 seconds.
            Assert.InRange(fg.itemContainer.childCount, 2, 3);
        }

        [Fact]
        public void FlyVO_SpeedStepsAndHeatLimits()
        {
            var vo = new FlyVO();
            // 1250 steps of 0.02 s make 25 s, after which speed has stepped up to 6.01 and maxDY
            // to 2.0.
            for (int i = 0; i < 1250; i++)
            {
                vo.AddFrozeTime(0.02f);
                vo.CalcSpeed();
            }
            Assert.Equal(6.01f, vo.speed, 2);
            Assert.Equal(2.0f, vo.maxDY, 1);
            vo.hotTime = 0.75f;
            // Heat 0.75 cools by 0.1 to 0.65, but heat 1.5 cooled by 0.14 gives 1.4, not 1.36.
            vo.AddFrozeTime(0.1f);
            Assert.Equal(0.65f, vo.hotTime, 4);
            vo.hotTime = 1.5f;
            vo.AddFrozeTime(0.14f);
            Assert.Equal(1.4f, vo.hotTime, 4);
            vo.CoolEngine();
            vo.AddFlyTime(1.2f);
            Assert.True(vo.isHot && !vo.isSuperHot);
            vo.AddFlyTime(0.4f);
            Assert.True(vo.isSuperHot);
            // 1.6 s of flight in total has raised MAX_HOT_TIME by 1.6/190 above 1.5.
            Assert.Equal(1.5f + 1.6f / 190, FlyVO.MAX_HOT_TIME, 4);
            vo.AddFrozeTime(5);
            // Cooling longer than the heat floors it at 0.
            Assert.Equal(0, vo.hotTime);
        }

        [Fact]
        public void PauseFreezesItemsAndCraft()
        {
            var fg = Game().game;
            // The view is widened because leaving the view ends the run (see the ice test), and
            // this test lets the craft fall.
            StubHost.viewRect = new Rect(-100, -100, 200, 200); // the craft falls and stays in view
            Send("GAME_START");
            StubHost.Run(2.6f);
            // Child 0 is the start platform, so child 1 is the first spawned item after 2.6 s.
            var item = fg.itemContainer.GetChild(1);
            Send("GAME_PAUSE");
            Vector3 pos = item.position, craft = fg.fly.transform.position;
            StubHost.Run(0.5f);
            Assert.Equal(pos, item.position);
            Assert.Equal(craft, fg.fly.transform.position);
            Send("GAME_RESUME");
            StubHost.Run(0.1f);
            // After resume the item moves left again and the craft keeps falling.
            Assert.True(item.position.x < pos.x && fg.fly.transform.position.y < craft.y);
        }

        [Fact]
        public void G06_ItemsTakeKindsDriftBobShrinkAndLeave()
        {
            var game = Game().game;
            var items = new GameObject("items").transform;
            // Every item must land between y 2 and 8, that is 5 ± 3.
            var creator = game.creatorList1[0]; // at (14, 5), 3 up or down
            for (int i = 0; i < 30; i++) creator.CreateOne(items, game.itemPrefab, game.icePrefab, 4, 1);
            var floater = Add<FloatItem>("float");
            floater.transform.localPosition = new Vector3(10, 0, 0);
            var all = items.GetComponentsInChildren<MItem>();
            var start = all.Select(m => m.transform.localPosition).ToArray();
            foreach (var m in all)
            {
                if (m.itemType == ItemType.RED) Assert.Equal((Color)new Color32(0xFF, 0x19, 0x50, 0xFF), m.render.color);
                if (m.itemType == ItemType.GREEN) Assert.Equal((Color)new Color32(0x78, 0xFF, 0x4B, 0xFF), m.render.color);
                if (m.itemType == ItemType.ICE) Assert.Equal(Vector3.one, m.transform.localScale);
                Assert.InRange(m.transform.localPosition.y, 2, 8);
            }
            StubHost.Run(1f);
            for (int i = 0; i < all.Length; i++)
            {
                var p = all[i].transform.localPosition;
                // At speed 4, one second moves each item 4 to the left. Green items keep their
                // height, and the others bob.
                Assert.Equal(start[i].x - 4, p.x, 2);
                Assert.Equal(all[i].itemType == ItemType.GREEN, p.y == start[i].y); // the others bob
            }
            Assert.InRange(floater.transform.localPosition.x, 9, 11); // turned back after x = 11
            all[0].ScaleToDisappear();
            // ScaleToDisappear destroys the first item within 1.3 s and leaves the others.
            StubHost.Run(1.3f);
            Assert.True(all[0] == null && all[1] != null);
            StubHost.Run(6f); // all leave the view on the left
            Assert.Equal(0, items.childCount);
        }

        [Fact]
        public void G07_RedHitEndsRunWithGameOverNextFrame()
        {
            var s = Game();
            var fg = s.game;
            var watch = Add<Watch>("watch");
            s.main.OnClickStart();
            StubHost.Frame(0.02f);
            watch.seen.Clear();
            var red = Place(fg, fg.itemPrefab, ItemType.RED, 2.5f, 11, 4, 3);
            // Runs up to 60 frames of 0.02 s and stops once the hit makes the body kinematic.
            for (int i = 0; i < 60 && !fg.rig.isKinematic; i++) StubHost.Frame(0.02f);
            Assert.True(fg.rig.isKinematic);
            // The red item that was hit is parked off screen at x -100, and the boom clip plays.
            Assert.Equal(-100, red.transform.localPosition.x);
            Assert.Equal("boom", s.audio.sfxMgr.GetComponent<AudioSource>().clip.name);
            // GAME_OVER is not sent in the frame of the hit but in the frame after it.
            Assert.Empty(watch.seen);
            StubHost.Frame(0.02f);
            Assert.Equal(new[] { "GAME_OVER" }, watch.seen);
        }

        [Fact]
        public void IceCoolsAndShrinksThenLeavingScreenEndsRun()
        {
            var fg = Game().game;
            StubHost.viewRect = new Rect(-12, -10, 24, 30);
            Send("GAME_START");
            StubHost.SetMouse(true);
            StubHost.Run(0.5f);
            var p = fg.fly.transform.position;
            var ice = Place(fg, fg.icePrefab, ItemType.ICE, p.x + 0.5f, p.y, 1, 0);
            StubHost.Frame(0.02f);
            // Touching ice drops the heat to 0 within one frame.
            Assert.Equal(0, Data().flyVO.hotTime);
            StubHost.SetMouse(false);
            StubHost.Run(0.6f);
            // After 0.6 s the ice is gone and the run goes on. Then the craft falls out of the
            // view rect, which ends the run and logs OnBecameInvisible.
            Assert.True(ice == null && !fg.rig.isKinematic);
            StubHost.Run(4f);
            Assert.True(fg.rig.isKinematic);
            Assert.Contains("HFLY OnBecameInvisible", StubHost.logs);
        }

        [Fact]
        public void G08_BestTimeWrittenWhenBeatenAndReadNextRun()
        {
            Add<AppMgr>("app");
            StubHost.Frame();
            var d = Data();
            string file = Path.Combine(StubHost.persistentDataPath, "user.dat");
            d.flyVO.AddFlyTime(5);
            d.RecoredTime();
            // The saved file holds the best time without the plain key "maxTime" in it.
            Assert.DoesNotContain("maxTime", File.ReadAllText(file)); // scrambled
            File.Delete(file);
            // An equal time (5) and, after Reset, a lower one (3) write nothing. Adding 3 more
            // makes 6, which beats 5 and is written.
            d.RecoredTime(); // equal
            d.Reset();
            d.flyVO.AddFlyTime(3);
            d.RecoredTime(); // lower
            Assert.False(File.Exists(file));
            d.flyVO.AddFlyTime(3);
            d.RecoredTime();
            StubHost.Reset(); // the next run
            // Notice registrations are cleared so the second AppMgr starts as on a fresh run.
            KNoticeCenter.Instance.ClearAll();
            Add<AppMgr>("app");
            StubHost.Frame();
            Assert.Equal(6.1f, Data().dvo.maxTime, 3);
        }

        static KADS Ads()
        {
            Add<AppMgr>("app");
            var ads = Add<KADS>("ads");
            StubHost.Frame();
            return ads;
        }

        [Fact]
        public void G09_AdsPickChannelNetworkBannerSplashAndNativeBack()
        {
            var ads = Ads();
            var watch = Add<Watch>("watch");
            StubHost.Frame();
            // Action 1 shows the banner, and after the 30 s given here it is sent again with false
            // to hide it.
            ads.ShowAD(true, 30);
            Assert.Contains(Google + "1 args:[true,true]", StubHost.logs);
            StubHost.Run(31f, 0.5f);
            Assert.Contains(Google + "1 args:[false,true]", StubHost.logs);
            // Coming back after 600 s shows no splash (action 2), but coming back after 1400 s
            // does, as more than 1368 s have passed.
            foreach (var away in new[] { 600f, 1400f }) // splash after 1368 s away
            {
                StubHost.SendToAll("OnApplicationPause", true);
                StubHost.Run(away, 1f);
                StubHost.SendToAll("OnApplicationPause", false);
                Assert.Equal(away > 1368, Logged(Google + "2"));
            }
            var native = GameObject.Find("LAB_ADS_MGR");
            // A native callback is read as "type|content": type 1 sends KEY_BACK, and type 11 goes
            // to adClickAction as type and content.
            native.SendMessage("NativeCallBack", "1|back");
            Assert.Equal(new[] { KConstants.Notice.KEY_BACK }, watch.seen);
            string click = null;
            ads.adClickAction = (t, c) => click = t + c;
            native.SendMessage("NativeCallBack", "11|banner");
            Assert.Equal("11banner", click);
            ads.adEnable = false;
            // Turning ads off is saved, so a new KADS starts with adEnable false.
            Assert.False(Add<KADS>("next start").adEnable);
        }

        [Theory]
        [InlineData(71, false)]
        [InlineData(73, true)]
        [InlineData(-1, true)]
        public void AdsStayOffForAdOffMaxTimeHours(int hoursAgo, bool on)
        {
            // An off time 71 hours ago keeps ads off, one 73 hours ago no longer does, and one an
            // hour in the future does not keep them off either.
            PlayerPrefs.SetInt("AD_OFF_TIME", (int)(KUtil.getUTCTime() - hoursAgo * 3600));
            var ads = Ads();
            ads.ShowAD(true, 0);
            Assert.Equal(on, ads.adEnable);
            Assert.Equal(on, Logged(Google + "1"));
        }

        [Fact]
        public void InterstitialGates()
        {
            var ads = Ads();
            StubHost.Run(100f, 0.5f);
            // Only at 160 s, not at 100 s, has the 150 s interval passed. The ad (action 3)
            // follows 0.3 s later, and the interval then starts over.
            Assert.False(ads.ShowInterstitialADTime(150));
            StubHost.Run(60f, 0.5f);
            Assert.True(ads.ShowInterstitialADTime(150));
            StubHost.Run(0.3f);
            Assert.Contains(Google + "3 args:[]", StubHost.logs);
            Assert.False(ads.ShowInterstitialADTime(150));
            var shown = Enumerable.Range(0, 5).Select(i => ads.ShowInterstitialAD()).ToArray();
            // Of five plain requests, only the second and fifth show an interstitial.
            Assert.Equal(new[] { false, true, false, false, true }, shown);
        }

        static KMenuSet Settings()
        {
            return Game().main.GetComponentInChildren<KMenuSet>();
        }

        [Fact]
        public void G10_SettingsSoundToggleAndMail()
        {
            var set = Settings();
            Assert.False(set.u_toggle.isOn);
            // The toggle means muted, so turning it on disables sound effects, and after a restart
            // the saved choice shows it on again.
            set.OnSFXChange(true);
            Assert.False(KAudio.sfxEnable);
            set.OnOpenMail();
            Assert.Contains("OpenURL: mailto:support@studio.example", StubHost.logs);
            StubHost.Reset(); // the next start shows sound off
            Assert.True(Settings().u_toggle.isOn);
        }

        [Fact]
        public void G11_ToggleFanSpreadsAndHides()
        {
            var fan = Game().main.GetComponentInChildren<KToggleSet>();
            var b1 = fan.u_Container.GetChild(1);
            Assert.False(b1.gameObject.activeSelf);
            fan.OnClick();
            StubHost.Run(0.2f);
            Assert.True(fan.isShow && b1.gameObject.activeSelf);
            // The buttons spread on a radius of 100, so the middle one of three at 45 degrees sits
            // at 100 × cos 45° ≈ 70.71 on both axes. After about 5 s the fan folds back to the
            // origin and hides.
            Assert.Equal(70.71f, b1.localPosition.x, 1); // the middle of three, at 45 degrees
            Assert.Equal(70.71f, b1.localPosition.y, 1);
            StubHost.Run(5.1f);
            Assert.False(fan.isShow || b1.gameObject.activeSelf);
            Assert.Equal(Vector3.zero, b1.localPosition);

            fan.u_Container = new GameObject("one").transform; // a lone child sits at the start angle
            var only = new GameObject("only").transform;
            only.SetParent(fan.u_Container, false);
            fan.OnClick();
            StubHost.Run(0.2f);
            // A single child sits at the start angle, 0 degrees, so it lands at (100, 0, 0).
            Assert.Equal(new Vector3(100, 0, 0), only.localPosition);
        }

        [Fact]
        public void G12_GameCenterButtonPulsesAndOpensBoard()
        {
            var gc = Game().main.GetComponentInChildren<KGCButton>();
            float first = gc.target.transform.localScale.x;
            StubHost.Run(1f); // half its 2 s pulse from 1.5 to 1 and back: the mirror value
            // The scale pulses between 1.5 and 1 over 2 s, so one second later it mirrors the
            // first value and the two sum to 2.5.
            Assert.Equal(2.5f, first + gc.target.transform.localScale.x, 2);
            Assert.NotEqual(1.5f, first, 2);
            gc.OnGCClick();
            Assert.Contains("Social ShowLeaderboardUI: no account", StubHost.logs);
        }

        [Fact]
        public void G13_KMonoTestSceneAndFacade()
        {
            var menus = KMonoScene.BuildKMonoTest();
            StubHost.Run(0.1f);
            // The test scene pushes a menu carrying TESTDATA, and it is popped again within about
            // 3 s.
            Assert.Contains(" push data:TESTDATA", StubHost.logs);
            Assert.Equal(1, menus.transform.childCount);
            StubHost.Run(3f);
            Assert.Contains("Pop data:TESTDATA", StubHost.logs);
            Assert.Equal(0, menus.transform.childCount);
            var fd = KFacade.GetInstance();
            fd.RegVC(new VC1());
            fd.RegProxy(new Data1());
            fd.RegCmd("cmd1", typeof(Cmd1));
            fd.SendNotice("vc2");
            fd.SendNotice("cmd1", "c");
            fd.RemoveVC("vc1");
            // Each facade step logs a line: the view's registration and notice, the command's name
            // and body, and the removal.
            foreach (var s in new[] { "VC1 OnRegister", "VC1 Handle Notice:vc2", "Name:cmd1,Body:c,Type:", "VC OnRemove" })
                Assert.Contains(s, StubHost.logs);
            // A proxy is found again by the name "d1" after registration.
            Assert.NotNull(fd.GetProxy<Data1>("d1"));
        }
    }
}
