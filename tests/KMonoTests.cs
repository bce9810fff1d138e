/*
 * Exercises the KMono notice framework through the shared KFacade instance. View controllers and
 * mono controllers subscribe to notice names, proxies are registered and looked up by name, and
 * commands registered under a notice name run when that notice is sent. The nested test types
 * write what they receive into lists, and each test sends notices and then asserts on those lists.
 * Tests that depend on Start or on destruction call StubHost.Frame first, because that is when
 * mono controllers wire their notices and tear down.
 */
using System.Collections.Generic;
using KMono;
using KMono.Feature;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class KMonoTests : TestBase
    {
        /// <summary>
        /// Logs each notice as name:body and counts OnRegister and OnRemove calls. NoticeList names
        /// only a and b, so the c notice in J01 never reaches it.
        /// </summary>
        public class TVC : KViewController
        {
            public List<string> got = new List<string>();
            public int reg, rem;
            public TVC(string name) : base(name) { }
            public override IList<string> NoticeList() { return new List<string> { "a", "b" }; }
            public override void HandleNotice(INotice notice) { got.Add(notice.Name + ":" + notice.Body); }
            public override void OnRegister() { reg++; }
            public override void OnRemove() { rem++; }
        }

        public class TCfg : KConfigProxy { public TCfg(string name) : base(name) { } }
        public class TData : KDataProxy { public TData(string name) : base(name) { } }
        public class TNet : KNetProxy { public TNet(string name) : base(name) { } }

        /// <summary>
        /// Exposes the three proxies that KBaseViewController fills, so J02 can compare them with
        /// the ones a registered KBaseProxy holds.
        /// </summary>
        public class TBaseVC : KBaseViewController<TCfg, TData, TNet>
        {
            public TCfg Cfg { get { return cfgProxy; } }
            public TData Data { get { return dataProxy; } }
            public TNet Net { get { return netProxy; } }
        }

        /// <summary>
        /// Static and shared by all command instances, since the framework builds the commands and
        /// the tests cannot reach them any other way; tests clear it before sending.
        /// </summary>
        public static List<string> ran = new List<string>();
        /// <summary>
        /// Appends its hash code so two runs can be told apart, which J03 uses to show that a new
        /// instance is made for each notice.
        /// </summary>
        public class CmdA : KSimpleCmd { public override void Execute(INotice n) { ran.Add("A" + GetHashCode()); } }
        public class CmdB : KSimpleCmd { public override void Execute(INotice n) { ran.Add("B"); } }
        public class Macro : KMacroCmd
        {
            /// <summary>
            /// B is added before A, and J03 asserts that they run in that order.
            /// </summary>
            protected override void InitMacroCmd() { AddSumCmd<CmdB>(); AddSubCmd(typeof(CmdA)); }
        }

        public class TMono : KMonoController
        {
            public List<string> got = new List<string>();
            /// <summary>
            /// act gets an action that logs its body; plain has no action, so plain falls through
            /// to MonoHandleNotice, as do names given in noticeList.
            /// </summary>
            protected override void InitNoticeList() { AddInterest("act", (n, b, t) => got.Add("act:" + b)); AddInterest("plain"); }
            protected override void MonoHandleNotice(INotice notice) { got.Add("mono:" + notice.Name); }
            protected override void OnPush(object d = null) { got.Add("push:" + d); }
            protected override void OnPop(object d = null) { got.Add("pop:" + d); base.OnPop(d); }
        }

        /// <summary>
        /// Sets noticeList on the fresh component before any frame runs, so the list is already in
        /// place when Start wires the notices during StubHost.Frame.
        /// </summary>
        private static T Add<T>(string[] notices = null) where T : KMonoController
        {
            var go = new GameObject(typeof(T).Name);
            var mc = go.AddComponent<T>();
            mc.noticeList = notices;
            return mc;
        }

        [Fact]
        public void J01_NoticesReachViewControllers()
        {
            var fd = KFacade.GetInstance();
            var vc = new TVC("tvc");
            Assert.True(fd.RegVC(vc));
            // a with body 1 is logged as a:1, and b with no body as b: with an empty body; c is
            // not in NoticeList and is dropped.
            fd.SendNotice("a", 1);
            fd.SendNotice("b");
            fd.SendNotice("c");
            Assert.Equal(new[] { "a:1", "b:" }, vc.got);
            Assert.True(fd.RemoveVC("tvc"));
            // After RemoveVC the controller gets no more notices, so the count stays at 2, and
            // each hook has run once.
            fd.SendNotice("a");
            Assert.Equal(2, vc.got.Count);
            Assert.Equal(1, vc.reg);
            Assert.Equal(1, vc.rem);
            // Only checks that the two remote data notice names are distinct.
            Assert.NotEqual(KConstants.Notice.REMOTE_DATA_WILL_RECV, KConstants.Notice.REMOTE_DATA_DID_RECV);
        }

        [Fact]
        public void J02_ProxiesAndTheBaseTrio()
        {
            var fd = KFacade.GetInstance();
            var p = new TData("d1");
            Assert.True(fd.RegProxy(p));
            Assert.Same(p, fd.GetProxy<TData>("d1"));
            // Lookup goes by name and type. The same name with another proxy type gives null, and
            // the default name for TData finds nothing because d1 was registered under its own
            // name.
            Assert.Null(fd.GetProxy<TCfg>("d1"));
            Assert.Null(fd.GetProxy<TData>());
            Assert.True(fd.RemoveProxy("d1"));
            Assert.Null(fd.GetProxy<TData>("d1"));

            // Registering the trio by type creates its three members under their type names, as
            // the TCfg name and the default GetProxy<TData>() lookup show.
            var bp = fd.RegProxy<KBaseProxy<TCfg, TData, TNet>>();
            Assert.Equal("TCfg", bp.cfgProxy.Name);
            Assert.Same(bp.dataProxy, fd.GetProxy<TData>());
            // A second trio takes the net proxy that is already registered instead of making its
            // own.
            var other = new KBaseProxy<TCfg, TData, TNet>("other");
            fd.RegProxy(other);
            Assert.Same(bp.netProxy, other.netProxy);

            var vc = Add<TBaseVC>();
            // The view controller's Start runs here and fills its three proxies from those in the
            // facade.
            StubHost.Frame();
            Assert.Same(bp.cfgProxy, vc.Cfg);
            Assert.Same(bp.dataProxy, vc.Data);
            Assert.Same(bp.netProxy, vc.Net);

            Assert.True(fd.RemoveProxy("TData")); // the config is found, the data proxy is made again
            // third takes the existing config proxy and the newly made data proxy, which is also
            // what the facade now returns under the default name.
            var third = new KBaseProxy<TCfg, TData, TNet>("third");
            fd.RegProxy(third);
            Assert.Same(bp.cfgProxy, third.cfgProxy);
            Assert.Same(fd.GetProxy<TData>(), third.dataProxy);
            Assert.NotNull(third.dataProxy);
            // KNetRequest keeps the string it is given as its url field.
            Assert.Equal("http://h/p", new KNetRequest("http://h/p").url);
        }

        [Fact]
        public void J03_CommandsRunFreshOnEachNotice()
        {
            // ran is static, so it is cleared first to drop entries left by other tests.
            ran.Clear();
            var fd = KFacade.GetInstance();
            Assert.True(fd.RegCmd("c", typeof(CmdA)));
            Assert.True(fd.RegCmd("m", typeof(Macro)));
            fd.SendNotice("c");
            fd.SendNotice("c");
            Assert.Equal(2, ran.Count);
            // The two entries differ by hash code, which shows that each notice built its own
            // CmdA.
            Assert.NotEqual(ran[0], ran[1]);
            ran.Clear();
            fd.SendNotice("m");
            Assert.Equal("B", ran[0]);
            Assert.StartsWith("A", ran[1]);
            Assert.True(fd.RemoveCmd("c"));
            ran.Clear();
            fd.SendNotice("c");
            Assert.Empty(ran);
        }

        [Fact]
        public void J04_MonoControllerLifecycle()
        {
            // other comes from noticeList. The K_PUSH value pushed before Start is handed to
            // OnPush, which gives push:pd as the first entry.
            var mc = Add<TMono>(new[] { "other" });
            mc.PushV<object>(KMonoController.K_PUSH, "pd");
            StubHost.Frame();
            // The default name is the type name, an underscore and the monoId.
            Assert.Equal("TMono_" + mc.monoId, mc.Name);
            KFacade.GetInstance().SendNotice("act", 1);
            KFacade.GetInstance().SendNotice("other");
            KFacade.GetInstance().SendNotice("plain");
            // The action takes its notice; the rest go to MonoHandleNotice.
            Assert.Equal(new[] { "push:pd", "act:1", "mono:other", "mono:plain" }, mc.got);

            // Create runs OnPush at once with no data, logged as push:, but notices are only wired
            // at the next frame.
            var made = KMonoController.Create<TMono>("made");
            Assert.Equal(new[] { "push:" }, made.got);
            StubHost.Frame(); // its Start wires the notices of its list
            KFacade.GetInstance().SendNotice("act", 2);
            Assert.Equal(new[] { "push:", "act:2" }, made.got);

            // Destroy takes effect at the frame. Teardown calls OnPop with no data and removes the
            // controller from the facade, so a later RemoveVC under its name fails.
            Object.Destroy(mc.gameObject);
            StubHost.Frame();
            Assert.Contains("pop:", mc.got);
            Assert.False(KFacade.GetInstance().RemoveVC("TMono_" + mc.monoId));
        }

        [Fact]
        public void DuplicateAndNullNamedRegistrationsAreRefused()
        {
            var fd = KFacade.GetInstance();
            var first = new TVC("same");
            var second = new TVC("same");
            Assert.True(fd.RegVC(first));
            // A second view controller with a name already in use is refused: it gets no notices
            // and its OnRegister never runs.
            Assert.False(fd.RegVC(second));
            fd.SendNotice("a");
            Assert.Single(first.got);
            Assert.Empty(second.got);
            Assert.Equal(0, second.reg);

            var p = new TCfg("p");
            Assert.True(fd.RegProxy(p));
            // A proxy name or command name already taken is refused, and the first registration
            // stays in place.
            Assert.False(fd.RegProxy(new TCfg("p")));
            Assert.Same(p, fd.GetProxy<TCfg>("p"));
            Assert.True(fd.RegCmd("c", typeof(CmdA)));
            Assert.False(fd.RegCmd("c", typeof(CmdB)));

            // Unnamed: skipped by Create, registered by its Start under the default name.
            var mc = KMonoController.Create<TMono>(null);
            // Nothing is logged until Start, unlike Create with a name in J04.
            Assert.Empty(mc.got);
            StubHost.Frame();
            Assert.Equal(new[] { "push:" }, mc.got);
            Assert.True(fd.RemoveVC("TMono_" + mc.monoId));
        }

        /// <summary>
        /// Each row sets receiveNotice, enabled and receiveInDisable, and expected says whether
        /// both n (through MonoHandleNotice) and act (through its action) arrive; one is subtracted
        /// for the push: entry that Start logs. Received and enabled gets both notices; received
        /// but disabled gets them only with receiveInDisable; receiveNotice off gets none, even
        /// when enabled with receiveInDisable.
        /// </summary>
        [Theory]
        [InlineData(true, true, false, true)]
        [InlineData(true, false, false, false)]
        [InlineData(true, false, true, true)]
        [InlineData(false, true, true, false)]
        public void ReceiveNoticeAndReceiveInDisable(bool receive, bool enabled, bool inDisable, bool expected)
        {
            var mc = Add<TMono>(new[] { "n" });
            StubHost.Frame();
            mc.receiveNotice = receive;
            mc.receiveInDisable = inDisable;
            mc.enabled = enabled;
            KFacade.GetInstance().SendNotice("n");
            KFacade.GetInstance().SendNotice("act");
            Assert.Equal(expected ? 2 : 0, mc.got.Count - 1);
        }

        [Fact]
        public void PushedValuesArePerControllerAndTakenOnce()
        {
            var a = Add<TMono>();
            var b = Add<TMono>();
            // Each controller has its own monoId, and pushed values are kept per controller.
            Assert.NotEqual(a.monoId, b.monoId);
            a.PushV<object>("k", 1);
            a.PushV<object>("k", 2);
            b.PushV<object>("k", 3);
            // The second push to k replaces the first, and PopV removes the value, so the next
            // PopV for k returns null.
            Assert.Equal(2, a.PopV<object>("k"));
            Assert.Null(a.PopV<object>("k"));
            Assert.Equal(3, b.PopV<object>("k"));

            // Popped by OnRegister: registering again gets nothing.
            a.PushV<object>(KMonoController.K_PUSH, "x");
            // RemoveVC calls OnPop (pop:). RegVC then calls OnPush with nothing, because the
            // K_PUSH value was already taken at the first registration.
            StubHost.Frame();
            KFacade.GetInstance().RemoveVC(a.Name);
            KFacade.GetInstance().RegVC(a);
            Assert.Equal(new[] { "push:x", "pop:", "push:" }, a.got);
        }
    }
}
