/*
 * Tests for KTweener and its vector and colour variants, run frame by frame on StubHost: linear
 * interpolation over a duration, end callbacks, pausing and playing by tag, and restarts with
 * custom easing. Each tween is started with StartTween, and the tests read its current value from
 * tmp, percent or offsetValue, or from the setter passed in.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class TweenTests : TestBase
    {
        public override void Dispose()
        {
            // Tags live in a static table: leave them all on for the next test.
            KTweener.Play();
            KTweener.Play("ui");
            base.Dispose();
        }

        [Fact]
        public void J19_TweensMoveAndColourOnTheLoop()
        {
            var go = new GameObject("panel", typeof(RectTransform));
            var color = Color.white;
            var move = go.AddComponent<KTweenVector3>();
            move.duration = 1;
            move.end = new Vector3(100, -50, 10);
            var ends = new List<bool>();
            move.endAction = b => ends.Add(b);
            move.StartTween(v => go.transform.localPosition = v);
            var fade = go.AddComponent<KTweenColor>();
            fade.duration = 0.5f;
            fade.start = Color.white;
            fade.end = new Color(0, 0.5f, 1, 0);
            fade.StartTween(c => color = c);

            StubHost.Frame(0.25f);
            // A quarter of the way through one second from the zero position gives a quarter of
            // (100, -50, 10).
            Assert.Equal(new Vector3(25, -12.5f, 2.5f), go.transform.localPosition);
            // The fade lasts 0.5 s, so 0.25 s is halfway from white to (0, 0.5, 1, 0), which gives
            // (0.5, 0.75, 1, 0.5).
            Assert.Equal(new Color(0.5f, 0.75f, 1, 0.5f), color);
            Assert.Equal(0.25f, move.percent);

            StubHost.Run(0.75f, 0.25f);
            Assert.Equal(new Vector3(100, -50, 10), go.transform.localPosition);
            Assert.Equal(fade.end, color);
            Assert.False(move.isPlaying);
            // Reaching the end calls endAction with true exactly once.
            Assert.Equal(1, ends.Count(b => b));
        }

        [Fact]
        public void TagsPauseAndPlayTheirTweensOnly()
        {
            var go = new GameObject("t");
            var tagged = go.AddComponent<KTweener>();
            tagged.tweenTag = "ui";
            tagged.duration = 1;
            tagged.end = 4;
            var plain = go.AddComponent<KTweener>();
            plain.duration = 1;
            plain.end = 4;
            tagged.StartTween();
            plain.StartTween();

            KTweener.Pause("ui");
            StubHost.Frame(0.25f);
            // The paused "ui" tween has not moved, while the untagged one has advanced by a
            // quarter of 4.
            Assert.Equal(0f, tagged.percent);
            Assert.Equal(1f, plain.tmp);

            KTweener.Pause();
            KTweener.Play("ui");
            StubHost.Frame(0.25f);
            // After Play("ui"), the tagged tween moves 0 to 1, but the untagged one stays at 1
            // under Pause() while still reporting isPlaying.
            Assert.Equal(1f, tagged.tmp);
            Assert.Equal(1f, plain.tmp);
            Assert.True(plain.isPlaying);
            // A tag that was never paused counts as on.
            Assert.True(KTweener.isOn("never used"));
        }

        [Fact]
        public void RestartBeginsAgainAndEasingShapesTheValue()
        {
            var tw = new GameObject("t").AddComponent<KTweener>();
            tw.duration = 1;
            tw.start = 10;
            tw.end = 20;
            tw.realTweenFunc = p => p * p;
            var ends = new List<bool>();
            tw.endAction = b => ends.Add(b);
            tw.StartTween();
            StubHost.Frame(0.5f);
            // Easing p*p turns 0.5 into an offset of 0.25, so the value is 10 + 0.25 * 10 = 12.5.
            Assert.Equal(12.5f, tw.tmp);
            Assert.Equal(0.25f, tw.offsetValue);

            // A restart ends the running tween and starts again from the start value.
            ends.Clear();
            tw.StartTween();
            // Restarting a running tween first ends it with true, then starts over from 10, so 0.5
            // s again gives 12.5.
            Assert.Equal(new[] { true }, ends);
            StubHost.Frame(0.5f);
            Assert.Equal(12.5f, tw.tmp);
            Assert.True(tw.isPlaying);
        }
    }
}
