/*
 * Drives KMenuController through pushes, replaces, pops and the back key, using prefabs A, B and C
 * stored as StubHost assets. Each menu logs its push and pop data into the static TMenu.log, and a
 * Watch controller records the MENU_PUSHED and MENU_POPED notices. After each frame the tests
 * compare both logs and the menu ids that Stack reads from the controller's children in sibling
 * order.
 */
using System.Collections.Generic;
using KMono;
using KMono.Feature;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class MenuTests : TestBase
    {
        public class TMenuCtl : KMenuController<KMonoTests.TCfg, KMonoTests.TData, KMonoTests.TNet>
        {
        }

        public class TMenu : KMonoController
        {
            public static List<string> log = new List<string>();
            public bool takeBack;
            protected override void OnPush(object d = null) { log.Add(menuId + ".push:" + d); }
            protected override void OnPop(object d = null) { log.Add(menuId + ".pop:" + d); base.OnPop(d); }
            /// <summary>
            /// Returning true makes the menu take the back key, so it stays on the stack.
            /// </summary>
            public override bool OnBackPress() { return takeBack; }
        }

        private readonly List<string> seen = new List<string>();
        private TMenuCtl ctl;
        private KLoadingController loading;

        /// <summary>
        /// The static log is cleared because each test gets a new instance. The prefabs are stored
        /// inactive, and the closing frame runs Start for the controller, the loading object and
        /// the watcher.
        /// </summary>
        public MenuTests()
        {
            TMenu.log.Clear();
            foreach (var id in new[] { "A", "B", "C" })
            {
                var prefab = new GameObject(id);
                prefab.AddComponent<TMenu>();
                prefab.SetActive(false);
                StubHost.SetAsset(id, prefab);
            }
            ctl = new GameObject("menus").AddComponent<TMenuCtl>();
            loading = new GameObject("loading").AddComponent<KLoadingController>();
            var watch = new GameObject("watch").AddComponent<Watch>();
            watch.seen = seen;
            StubHost.Frame();
        }

        public class Watch : KMonoController
        {
            public List<string> seen;
            protected override void InitNoticeList()
            {
                AddInterest(KConstants.Notice.MENU_PUSHED, (n, b, t) => seen.Add("pushed:" + b));
                AddInterest(KConstants.Notice.MENU_POPED, (n, b, t) => seen.Add("poped:" + b));
            }
        }

        /// <summary>
        /// Ids come in sibling order with the bottom first, so the last entry is the top menu.
        /// </summary>
        private List<string> Stack()
        {
            var ids = new List<string>();
            for (int i = 0; i < ctl.transform.childCount; i++)
                ids.Add(ctl.transform.GetChild(i).GetComponent<TMenu>().menuId);
            return ids;
        }

        [Fact]
        public void J05_PushReplacePopAndBack()
        {
            ctl.PushMenu("A", "da");
            StubHost.Frame();
            Assert.Equal(new[] { "A" }, Stack());
            Assert.False(loading.gameObject.activeSelf); // it shows only behind "main"
            ctl.PushMenu("B");
            StubHost.Frame();
            // Replace pops B (B.pop:) before C is pushed with data dc.
            ctl.ReplaceMenu("C", "dc");
            StubHost.Frame();
            Assert.Equal(new[] { "A", "C" }, Stack());

            var top = ctl.transform.GetChild(1).GetComponent<TMenu>();
            top.takeBack = true;
            // With takeBack set, the top menu takes the back key and the stack is unchanged; once
            // it is cleared, the next back pops C.
            KFacade.GetInstance().SendNotice(KConstants.Notice.KEY_BACK);
            StubHost.Frame();
            Assert.Equal(new[] { "A", "C" }, Stack());
            top.takeBack = false;
            KFacade.GetInstance().SendNotice(KConstants.Notice.KEY_BACK);
            // PopMenu with id A then removes A with data pa, which leaves the stack empty.
            ctl.PopMenu("A", "pa");
            StubHost.Frame();
            Assert.Empty(Stack());
            Assert.Equal(new[] { "A.push:da", "B.push:", "B.pop:", "C.push:dc", "C.pop:", "A.pop:pa" }, TMenu.log);
            Assert.Equal(new[] { "pushed:A", "pushed:B", "poped:B", "pushed:C", "poped:C", "poped:A" }, seen);

            ctl.ReplaceMenu("A");
            ctl.ReplaceMenu("B"); // A leaves before its Start
            StubHost.Frame();
            Assert.Equal(new[] { "B" }, Stack());
        }

        [Fact]
        public void LayersAndPopByIdPickTheRightMenu()
        {
            // The last argument is the layer. A on layer 1 stays above the later pushes on layer
            // 0, so it ends up as the top child.
            ctl.PushMenu("A", "a1", false, 1);
            ctl.PushMenu("B", null, false, 0);
            ctl.PushMenu("A", "a2", false, 0);
            StubHost.Frame();
            // The layer 1 menu stays on top of the later pushes.
            Assert.Equal(new[] { "B", "A", "A" }, Stack());
            Assert.Equal("a1", ctl.transform.GetChild(2).GetComponent<TMenu>().data);

            // PopMenu with an id that is not on the stack does nothing. PopMenu with no id removes
            // the top menu, here the layer 1 A holding a1.
            ctl.PopMenu("C");
            ctl.PopMenu();
            StubHost.Frame();
            Assert.Equal(new[] { "B", "A" }, Stack());
            Assert.Equal("a2", ctl.transform.GetChild(1).GetComponent<TMenu>().data);
            // Popping by id removes B even though it is below A.
            ctl.PopMenu("B");
            StubHost.Frame();
            Assert.Equal(new[] { "A" }, Stack());
        }
    }
}
