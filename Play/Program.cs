// The start: does the host's part that Unity would do — builds the scene, runs the player loop —
// and lets a player play through standard input, one command a line.
using System;
using System.Linq;
using KMono;
using KMono.Feature;
using UnityEngine;

namespace Play
{
    public static class Program
    {
        /// <summary>
        /// Printed at start and again after any line that no command accepts, such as a blank line,
        /// an unknown word, or wait or sound with a bad argument.
        /// </summary>
        const string HELP = "commands: start, play, hold, release, wait SECONDS, pause, resume, back, sound on|off, fan, gc, mail, quit";

        /// <summary>
        /// How many entries of StubHost.logs have already been printed; PrintLogs starts after them
        /// and then moves this to the end.
        /// </summary>
        static int logged;

        public static int Main(string[] args)
        {
            // Debug lines are not printed as they happen; they come out through PrintLogs after
            // each command instead.
            StubHost.echoLogs = false;
            KMonoScene.Setup();
            if (args.Length > 0 && args[0] == "kmonotest")
            {
                return RunKMonoTest();
            }
            var scene = KMonoScene.BuildGame();
            // With its 0.02 s default step, this gives the new scene five frames, so Start and the
            // first Updates have run before the first state is printed.
            StubHost.Run(0.1f);
            Console.WriteLine(HELP);
            Print(scene);
            string line;
            // The loop ends when input runs out or once quitRequested is set, which the quit
            // command does through Application.Quit; the state after quit is still printed first.
            while (!StubHost.quitRequested && (line = Console.ReadLine()) != null)
            {
                // Each line is trimmed, lowercased and split on spaces with empty pieces dropped,
                // so "  WAIT   2 " reaches Command as ["wait", "2"].
                if (!Command(scene, line.Trim().ToLowerInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)))
                {
                    Console.WriteLine(HELP);
                    continue;
                }
                Print(scene);
            }
            return 0;
        }

        static bool Command(KMonoScene scene, string[] w)
        {
            if (w.Length == 0) return false;
            var main = scene.main;
            switch (w[0])
            {
                case "start": main.OnClickStart(); break;
                case "play": main.OnClickPlay(); break;
                case "hold": StubHost.SetMouse(true); break;
                case "release": StubHost.SetMouse(false); break;
                case "wait":
                    float s;
                    // The invariant culture makes "." the decimal point everywhere; "wait 2" runs
                    // 0.02 s frames (the fixedDeltaTime default) until the clock has moved about 2
                    // s, which is 100 frames, and returns without the extra frame below.
                    if (w.Length < 2 || !float.TryParse(w[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)) return false;
                    StubHost.Run(s, Time.fixedDeltaTime);
                    return true;
                case "pause": StubHost.SendToAll("OnApplicationPause", true); break;
                case "resume": StubHost.SendToAll("OnApplicationPause", false); break;
                case "back": KFacade.GetInstance().SendNotice(KConstants.Notice.KEY_BACK); break;
                case "sound":
                    if (w.Length < 2 || (w[1] != "on" && w[1] != "off")) return false;
                    var set = main.GetComponentInChildren<KMenuSet>();
                    // The toggle's on state stands for sound off: "sound off" sets isOn true and
                    // passes that value to OnSFXChange.
                    set.u_toggle.isOn = w[1] == "off";
                    set.OnSFXChange(set.u_toggle.isOn);
                    break;
                case "fan": main.GetComponentInChildren<KToggleSet>().OnClick(); break;
                case "gc": main.GetComponentInChildren<KGCButton>().OnGCClick(); break;
                case "mail": main.GetComponentInChildren<KMenuSet>().OnOpenMail(); break;
                case "quit": Application.Quit(); break;
                default: return false;
            }
            // Each other accepted command gets one frame as long as the fixed step, so
            // FixedUpdate, Update, coroutines and OnGUI all see its effect before the state is
            // printed.
            StubHost.Frame(Time.fixedDeltaTime);
            return true;
        }

        static void Print(KMonoScene scene)
        {
            var main = scene.main;
            Console.WriteLine("---- clock {0:0.00}s", Time.time);
            if (main != null)
            {
                // Ten bars stand for a value of 100: for example, 47 gives 4 '#' and 6 '-'.
                int bars = (int)(main.slider.value / 10);
                Console.WriteLine("time {0}  score {1}  best {2}  engine [{3}{4}] {5:0}%", main.t_Time.text, main.t_Score.text,
                    main.t_Best.text, new string('#', bars), new string('-', 10 - bars), main.slider.value);
                // These are the names of those of the four panels whose own active flag is set, in
                // this fixed order.
                var shown = new[] { main.goPlay, main.goStart, main.goResume, main.goFTE }.Where(g => g.activeSelf).Select(g => g.name);
                Console.WriteLine("panels: {0}", string.Join(", ", shown));
                var fan = main.GetComponentInChildren<KToggleSet>();
                Console.WriteLine("fan: {0}  sound: {1}", fan.isShow ? "open" : "closed", RennoTo.KAudio.sfxEnable ? "on" : "off");
            }
            Console.WriteLine("craft: height {0:0.0}  {1}", scene.fly.transform.localPosition.y, scene.game.rig.isKinematic ? "parked" : "flying");
            Console.WriteLine("float: x {0:0.0}", scene.floater.transform.localPosition.x);
            // Items whose local x is -100 or less are left out of the list.
            var items = scene.game.itemContainer.GetComponentsInChildren<MItem>()
                .Where(i => i.transform.localPosition.x > -100).ToArray();
            Console.WriteLine("items: {0}", items.Length == 0 ? "none" : string.Join(", ",
                items.Select(i => string.Format("{0} at ({1:0.0}, {2:0.0})", i.itemType, i.transform.localPosition.x, i.transform.localPosition.y))));
            PrintLogs();
        }

        static void PrintLogs()
        {
            var lines = StubHost.logs.Skip(logged).ToList();
            logged = StubHost.logs.Count;
            int skip = Math.Max(0, lines.Count - 10);
            if (skip > 0) Console.WriteLine("log: ({0} earlier lines)", skip);
            foreach (var l in lines.Skip(skip)) Console.WriteLine("log: " + l);
        }

        /// <summary>Runs KMonoTest's scene until its "Loading" menu has been pushed and popped.</summary>
        static int RunKMonoTest()
        {
            KMonoScene.BuildKMonoTest();
            bool pushed = false, popped = false;
            // This runs at most 600 frames of 1/60 s, ten seconds on the game clock, and checks
            // for a KVC object after each frame.
            for (int i = 0; i < 600 && !StubHost.quitRequested; i++)
            {
                StubHost.Frame(1f / 60f);
                bool shows = UnityEngine.Object.FindObjectOfType<KVC>() != null;
                if (shows && !pushed)
                {
                    pushed = true;
                }
                // Once a KVC object has been seen and none is found, one more frame runs and the
                // loop stops.
                if (pushed && !shows)
                {
                    popped = true;
                    StubHost.Frame(1f / 60f);
                    break;
                }
            }
            foreach (var l in StubHost.logs) Console.WriteLine("log: " + l);
            Console.WriteLine(popped ? "Loading pushed and popped." : pushed ? "Loading was pushed but never popped." : "Loading never showed.");
            // The exit code is 0 only when the object appeared and then went away; otherwise it is
            // 1.
            return popped ? 0 : 1;
        }
    }
}
