/*
 * Tests for motion and display components that run on StubHost's simulated frame loop: a shake
 * that swings between two positions, a rotation, a timed bomb, a number that rolls toward a
 * target, and a button panel that runs the function bound to the clicked cell. Each test builds
 * its objects, moves time forward with StubHost.Frame or StubHost.Run, and then checks positions,
 * text, activity or logs. The nested Panel records which of its buttons ran, so the click tests
 * can compare that list with what they expect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MotionTests : TestBase
    {
        /// <summary>
        /// Registers three buttons in order: two that append their own name to ran and one that
        /// throws, so a test can tell from ran which cell a click reached.
        /// </summary>
        public class Panel : KBaseTest
        {
            public List<string> ran = new List<string>();

            protected override void InitBtnDic()
            {
                base.InitBtnDic();
                Add("a", () => ran.Add("a"));
                Add("b", () => ran.Add("b"));
                // This entry never touches ran; the placement test expects its exception to show
                // up as an "On GUI Exception" log line rather than end the test.
                Add("boom", () => { throw new InvalidOperationException("boom"); });
            }
        }

        /// <summary>
        /// Builds a prefab carrying KBomb with its countdown and its destroy-or-hide choice, then
        /// returns a live instance of it.
        /// </summary>
        private static GameObject Bomb(float time, bool delete)
        {
            var prefab = StubHost.NewPrefab("bomb", typeof(KBomb));
            prefab.GetComponent<KBomb>().time = time;
            prefab.GetComponent<KBomb>().delete = delete;
            return UnityEngine.Object.Instantiate(prefab);
        }

        /// <summary>
        /// KTyingText sits on the same object as a fresh Text, and the tests read the rolled number
        /// back from that Text through the out parameter.
        /// </summary>
        private static KTyingText Roll(out Text text)
        {
            text = new GameObject("score").AddComponent<Text>();
            return text.gameObject.AddComponent<KTyingText>();
        }

        [Fact]
        public void J22_ShakeRotateAndBombRunOnTheLoop()
        {
            // The fixed step matches the 0.125 s frames below, so eight frames make exactly one
            // second: one shake loop, a 90 degree turn at 90 per second, and the bomb's whole
            // fuse.
            Time.fixedDeltaTime = 0.125f;
            var shake = new GameObject("shake", typeof(RectTransform)).AddComponent<KShake>();
            shake.posStart = new Vector3(0, 10, 0);
            shake.posEnd = new Vector3(0, -10, 0);
            shake.loopTime = 1;
            var spin = new GameObject("spin").AddComponent<KRotate>();
            spin.speed = new Vector3(0, 0, 90);
            var bomb = Bomb(1, true);

            var ys = new List<float>();
            for (int i = 0; i < 8; i++)
            {
                StubHost.Frame(0.125f);
                ys.Add(shake.transform.localPosition.y);
                // Unity's overloaded != treats a destroyed object as null, so the bomb counts as
                // alive for the first seven frames (0.875 s) and as gone once the eighth frame
                // brings the total to its 1 s time.
                Assert.Equal(i < 7, bomb != null);
            }
            // Over one loop it swings from one end to the other and back, through the middle.
            Assert.Equal(new[] { 0f, 0f }, new[] { ys[1], ys[5] });
            // ys[3] is at 0.5 s and ys[7] at 1.0 s; the test does not fix which end comes first,
            // so the two values are sorted before being compared with -10 and 10.
            Assert.Equal(new[] { -10f, 10f }, new[] { ys[3], ys[7] }.OrderBy(y => y));
            Assert.Equal(new Vector3(0, 0, 90), spin.transform.localRotation.eulerAngles);
        }

        [Fact]
        public void PooledBombHidesAndArmsAgainOnEachEnable()
        {
            // With delete false, the bomb only deactivates its object when the 0.5 s runs out, and
            // the object stays alive.
            var go = Bomb(0.5f, false);
            StubHost.Run(0.5f, 0.25f);
            Assert.False(go.activeSelf);
            Assert.True(go != null);

            // Enabling the object again restarts the full 0.5 s: it is still active after 0.25 s
            // and is hidden only after the second 0.25 s.
            go.SetActive(true);
            StubHost.Run(0.25f, 0.25f);
            Assert.True(go.activeSelf);
            StubHost.Run(0.25f, 0.25f);
            Assert.False(go.activeSelf);
        }

        [Fact]
        public void J23_NumberRollsToItsTarget()
        {
            Text text;
            var roll = Roll(out text);
            StubHost.Frame(0.25f);
            Assert.Equal("0", text.text);

            roll.targetInt = 300;
            // 75 after 0.75 s means the roll climbs toward 300 at 100 per second, so the further 3
            // s are enough to land exactly on the target.
            StubHost.Frame(0.75f);
            Assert.Equal("75", text.text);
            StubHost.Run(3f, 0.25f);
            Assert.Equal("300", text.text);
        }

        [Fact]
        public void RollKeepsToItsRateAndRetargetsFromTheShownValue()
        {
            Text text;
            var roll = Roll(out text);
            // The cap is 100 per second; maxTime is raised to 10 so that the cap is what limits
            // the roll in the steps below.
            roll.limitIntPerSecond = 100;
            roll.maxTime = 10;
            StubHost.Frame(0.25f);

            roll.targetInt = 250;
            // Two seconds at 100 per second from 0 reaches 200, which is still short of 250.
            StubHost.Run(2f, 0.25f);
            Assert.Equal("200", text.text);

            // A lower target continues from the shown 200, so it drops 50 in 0.5 s to 150 instead
            // of starting over.
            roll.targetInt = 100;
            StubHost.Frame(0.5f);
            Assert.Equal("150", text.text);

            // ResetTargetInt makes the next frame show 7 directly instead of rolling toward it.
            roll.ResetTargetInt(7);
            StubHost.Frame(0.5f);
            Assert.Equal("7", text.text);
        }

        [Fact]
        public void J24_ButtonPanelRunsTheClickedFunction()
        {
            var panel = new GameObject("test").AddComponent<Panel>();
            // 1280x720, two columns, two rows: "b" is the second cell of the first row.
            StubHost.Click(new Vector2(950, 185));
            StubHost.Frame();
            Assert.Equal(new[] { "b" }, panel.ran);
        }

        [Fact]
        public void PanelPlacesButtonsInItsRectAndLogsWhatThrows()
        {
            var panel = new GameObject("test").AddComponent<Panel>();
            // x and height in pixels, y and width as parts of the screen: 200,360 640x300.
            panel.DrawRect = new Rect(200, 0.5f, 0.5f, 300);
            // Inside the 200..840 by 360..660 rect, each cell is 320 by 150, so this click lands
            // in the first cell of the second row, the throwing "boom".
            StubHost.Click(new Vector2(370, 580));
            // First cell of the first row, which is "a".
            StubHost.Click(new Vector2(370, 440));
            // This is where "b" sat when the panel filled the screen; it now lies outside the
            // rect, so "b" must not run.
            StubHost.Click(new Vector2(950, 185));
            StubHost.Frame();
            StubHost.Frame();

            // Only "a" ran: "boom" threw and was logged, and the third click missed every cell.
            Assert.Equal(new[] { "a" }, panel.ran);
            Assert.Contains(StubHost.logs, l => l.StartsWith("On GUI Exception"));
        }
    }
}
