/*
 * Checks how KCanvas, KAdapater and KPlatAdapater fit the screen under a StubHost screen size and
 * platform. Objects are built as RectTransforms, then one StubHost.Frame lets their components act
 * before the sizes, positions, scales and active flags are asserted.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
    public class LayoutTests : TestBase
    {
        /// <summary>
        /// Passing false to SetParent keeps the local values, so the size set next is the child's
        /// own.
        /// </summary>
        private static RectTransform Rect(string name, Transform parent, float w, float h)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            var rt = (RectTransform)go.transform;
            rt.sizeDelta = new Vector2(w, h);
            return rt;
        }

        /// <summary>
        /// Instantiates a copy of a prefab that holds KPlatAdapater with InAndroid set, so the copy
        /// decides its own active state when the frame runs.
        /// </summary>
        private static GameObject Plat(bool inAndroid)
        {
            var prefab = StubHost.NewPrefab("plat", typeof(KPlatAdapater));
            prefab.GetComponent<KPlatAdapater>().InAndroid = inAndroid;
            return Object.Instantiate(prefab);
        }

        [Fact]
        public void J20_CanvasAndAdaptersFitTheScreen()
        {
            StubHost.SetScreen(960, 640);
            var screen = Rect("screen", null, 960, 640);
            var canvasRt = Rect("canvas", screen, 0, 0);
            var canvas = canvasRt.gameObject.AddComponent<KCanvas>();
            // A 960x640 screen with canvas height 320 gives scale 640/320 = 2 and a canvas size of
            // 480x320. So canvas point (15,30) maps to screen (30,60), and 15 screen units map to
            // 7.5.
            canvas.height = 320;
            canvas.target = screen;
            var bar = Rect("bar", canvasRt, 100, 50);
            bar.anchoredPosition = new Vector2(10, 10);
            var ad = bar.gameObject.AddComponent<KAdapater>();
            // With these values the width becomes 100+20 = 120 and the height stays 50, position
            // (10,10) is moved by (0,-5) to (10,5), and scale becomes (0.5,0.5) with z left at 1.
            ad.offsetSize = new Vector2(20, 0);
            ad.offsetPosition = new Vector2(0, -5);
            ad.scale = new Vector2(0.5f, 0.5f);
            // On the default stub platform InAndroid decides: the Android copy stays active and
            // the other is hidden.
            var android = Plat(true);
            var ios = Plat(false);
            StubHost.Frame();

            Assert.Same(canvas, KCanvas.Instance);
            Assert.Equal(new Vector3(2, 2, 1), canvasRt.localScale);
            Assert.Equal(new Vector2(480, 320), canvasRt.sizeDelta);
            Assert.Equal(new Vector2(480, 320), KCanvas.cavasSize);
            Assert.Equal(new Vector2(30, 60), canvas.CanvasToScreen(new Vector2(15, 30)));
            Assert.Equal(7.5f, canvas.ScreenToCanvas(15f));
            Assert.Equal(new Vector2(120, 50), bar.sizeDelta);
            Assert.Equal(new Vector2(10, 5), bar.anchoredPosition);
            Assert.Equal(new Vector3(0.5f, 0.5f, 1), bar.localScale);
            Assert.True(android.activeSelf);
            Assert.False(ios.activeSelf);
            StubHost.platform = RuntimePlatform.IPhonePlayer; // there InIOS, on by default, decides
            var onIOS = Plat(false);
            StubHost.Frame();
            Assert.True(onIOS.activeSelf);
        }

        [Theory]
        [InlineData(1280, 720, true, true, false)]
        [InlineData(960, 640, true, false, true)]
        [InlineData(1024, 768, false, true, true)]
        [InlineData(960, 640, false, true, false)]
        [InlineData(1024, 768, true, false, false)]
        public void AdapterActsOnItsRatiosOnlyAndResetsNeverStack(int w, int h, bool wh32, bool wh43, bool acts)
        {
            // 960x640 is 3:2 and 1024x768 is 4:3. The offset applies only when the flag for that
            // ratio is on, and 1280x720 matches neither flag, so it is left alone.
            StubHost.SetScreen(w, h);
            var bar = Rect("bar", null, 100, 50);
            var ad = bar.gameObject.AddComponent<KAdapater>();
            ad.WH_3_2 = wh32;
            ad.WH_4_3 = wh43;
            ad.offsetSize = new Vector2(20, 0);
            var want = acts ? new Vector2(120, 50) : new Vector2(100, 50);
            StubHost.Frame();
            Assert.Equal(want, bar.sizeDelta);

            // Two forced updates leave the size unchanged, so each update starts from the original
            // size rather than adding 20 again; updateNow is cleared afterwards.
            ad.updateNow = true;
            StubHost.Frame();
            ad.updateNow = true;
            StubHost.Frame();
            Assert.Equal(want, bar.sizeDelta);
            Assert.False(ad.updateNow);
        }
    }
}
