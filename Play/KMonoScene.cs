// The start program's part of Unity: it builds, with plain values, the scenes that the editor would
// hold for the game, and fills the stand-in's asset table with the prefabs, blank sprites and clips.
using System;
using System.IO;
using KMono;
using RennoTo;
using RennoTo.Inner;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Holds the components of a built game scene so a caller can reach them; BuildGame fills each
    /// of the nine fields, while BuildKMonoTest makes no instance and returns only its menu
    /// controller.
    /// </summary>
    public class KMonoScene
    {
        public AppMgr app;
        public KADS ads;
        public KAudio audio;
        public KCanvas canvas;
        public KLoadingController loading;
        public GMenuController menus;
        public FGameController game;
        public HFly fly;
        public FloatItem floater;

        /// <summary>
        /// Points Application.dataPath at the shipped Resources and persistentDataPath at the save
        /// folder: KMONO_SAVE_DIR, or ~/.kmono/save.
        /// </summary>
        public static void Setup(string saveDir = null)
        {
            // Call this before building a scene: the host's state is reset first, then both paths
            // are set.
            StubHost.Reset();
            StubHost.dataPath = AppContext.BaseDirectory;
            if (saveDir == null)
            {
                // The environment variable is read only when no folder is passed in.
                saveDir = Environment.GetEnvironmentVariable("KMONO_SAVE_DIR");
            }
            if (string.IsNullOrEmpty(saveDir))
            {
                // An unset or empty variable falls back to the save folder under the user's home.
                saveDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".kmono", "save");
            }
            // Creating a folder that already exists does nothing, so repeated setups keep earlier
            // saves.
            Directory.CreateDirectory(saveDir);
            StubHost.persistentDataPath = saveDir;
        }

        /// <summary>
        /// Extra component types are added as the object is made, and the parent is set without
        /// keeping world position, so the child's local transform stays at the identity under its
        /// parent.
        /// </summary>
        static GameObject Child(GameObject parent, string name, params Type[] comps)
        {
            var go = new GameObject(name, comps);
            go.transform.SetParent(parent.transform, false);
            return go;
        }

        /// <summary>
        /// The prefab is registered as an asset under its name, and the MItem is returned because
        /// the game keeps its item prefabs as that component.
        /// </summary>
        static MItem ItemPrefab(string name, Sprite sprite)
        {
            var go = StubHost.NewPrefab(name);
            var item = go.AddComponent<MItem>();
            item.render = go.AddComponent<SpriteRenderer>();
            item.render.sprite = sprite;
            item.rig2d = go.AddComponent<Rigidbody2D>();
            StubHost.SetAsset(name, go);
            return item;
        }

        /// <summary>
        /// Wires each reference of the main menu's controller and helper components to a fresh
        /// child, then registers the whole tree as the "main" asset.
        /// </summary>
        static GameObject MainMenuPrefab()
        {
            var root = StubHost.NewPrefab("main", typeof(RectTransform));
            var main = root.AddComponent<GMainController>();
            main.goPlay = Child(root, "play", typeof(RectTransform));
            main.goStart = Child(root, "start", typeof(RectTransform));
            main.goResume = Child(root, "resume", typeof(RectTransform));
            main.goFTE = Child(root, "fte", typeof(RectTransform));
            // Of the root's direct children, only this one starts inactive.
            main.goFTE.SetActive(false);
            main.slider = Child(root, "engine").AddComponent<Slider>();
            // The slider's minimum stays at its default 0, so the engine value runs from 0 to 100.
            main.slider.maxValue = 100;
            main.t_Time = Child(root, "time").AddComponent<Text>();
            main.t_Best = Child(root, "best").AddComponent<Text>();
            main.t_Score = Child(root, "score").AddComponent<Text>();

            var set = Child(root, "settings", typeof(RectTransform));
            var toggle = Child(set, "sound").AddComponent<Toggle>();
            set.AddComponent<KMenuSet>().u_toggle = toggle;

            var fan = Child(root, "fan", typeof(RectTransform));
            var fanSet = fan.AddComponent<KToggleSet>();
            fanSet.u_Toggle = Child(fan, "toggle").AddComponent<Toggle>();
            var container = Child(fan, "items", typeof(RectTransform));
            fanSet.u_Container = container.transform;
            for (int i = 0; i < 3; i++)
            {
                // These are three hidden image slots in the toggle set's container.
                Child(container, "item" + i, typeof(Image)).SetActive(false);
            }

            var gc = Child(root, "gc", typeof(RectTransform));
            gc.AddComponent<KGCButton>().target = Child(gc, "icon", typeof(Image));

            StubHost.SetAsset("main", root);
            return root;
        }

        /// <summary>The game scene: the app, plug-ins, ads, audio, canvas, menus and the flight.</summary>
        public static KMonoScene BuildGame()
        {
            var s = new KMonoScene();
            // The camera sees x -12..12 and y 0..24; the craft starts at y 11.
            StubHost.viewRect = new Rect(-12, 0, 24, 24);
            // One 64 by 64 sprite is shared by the craft, the floater and the plain item prefab.
            Sprite blank = StubHost.NewSprite("blank", 64, 64);
            StubHost.SetAsset("blank", blank);
            // 22050 samples at 44100 Hz on one channel make a half-second clip.
            StubHost.SetAsset("boom", AudioClip.Create("boom", 22050, 1, 44100, false));
            // The menu prefab is registered before any controller is created.
            MainMenuPrefab();

            // The facade comes first: AddComponent on an active object runs Awake at once, so the
            // facade exists before any Awake below runs.
            KFacade.InitMono();
            s.app = new GameObject("app").AddComponent<AppMgr>();
            new GameObject("plugins").AddComponent<KPluginController>();
            s.ads = new GameObject("ads").AddComponent<KADS>();

            // KAudio reads its two managers in Awake, so they are set before it wakes.
            var audioGo = new GameObject("audio");
            audioGo.SetActive(false);
            s.audio = audioGo.AddComponent<KAudio>();
            s.audio.musMgr = Child(audioGo, "music").AddComponent<KAudioMgr>();
            s.audio.musMgr.isMusic = true;
            s.audio.sfxMgr = Child(audioGo, "sfx").AddComponent<KAudioMgr>();
            audioGo.SetActive(true);

            var canvasGo = new GameObject("canvas", typeof(RectTransform));
            var screen = new GameObject("screen", typeof(RectTransform));
            ((RectTransform)screen.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            s.canvas = canvasGo.AddComponent<KCanvas>();
            // The canvas targets a separate screen-sized rectangle that is not its child.
            s.canvas.target = (RectTransform)screen.transform;
            s.loading = Child(canvasGo, "loading", typeof(RectTransform)).AddComponent<KLoadingController>();
            s.menus = Child(canvasGo, "menus", typeof(RectTransform)).AddComponent<GMenuController>();

            var gameGo = new GameObject("game");
            s.game = gameGo.AddComponent<FGameController>();
            var flyGo = Child(gameGo, "fly");
            flyGo.transform.localPosition = new Vector3(0, 11, 0);
            flyGo.AddComponent<SpriteRenderer>().sprite = blank;
            s.fly = flyGo.AddComponent<HFly>();
            s.fly.hTop = Child(flyGo, "top").transform;
            s.game.rig = flyGo.AddComponent<Rigidbody2D>();
            // The body is kinematic, so gravity and collisions do not move the craft by
            // themselves.
            s.game.rig.isKinematic = true;
            s.game.fly = s.fly;
            s.game.force = new Vector2(0, 15);
            s.game.itemContainer = Child(gameGo, "items").transform;
            s.game.itemPrefab = ItemPrefab("item", blank);
            // The ice prefab gets its own 64 by 64 sprite.
            s.game.icePrefab = ItemPrefab("ice", StubHost.NewSprite("ice", 64, 64));
            // All creators stand at x 14, two units past the right edge of the view (-12 + 24 =
            // 12). They sit at heights 5 and 18 in the first list and at the craft's start height
            // of 11 in the second list.
            s.game.creatorList1 = new[] { Creator(gameGo, 14, 5), Creator(gameGo, 14, 18) };
            s.game.creatorList2 = new[] { Creator(gameGo, 14, 11) };
            var floatGo = Child(gameGo, "float");
            // At y 20 the floater sits inside the 0 to 24 view, nine units above the craft.
            floatGo.transform.localPosition = new Vector3(0, 20, 0);
            floatGo.AddComponent<SpriteRenderer>().sprite = blank;
            s.floater = floatGo.AddComponent<FloatItem>();
            return s;
        }

        static MCreator Creator(GameObject parent, float x, float y)
        {
            var go = Child(parent, "creator");
            go.transform.localPosition = new Vector3(x, y, 0);
            var c = go.AddComponent<MCreator>();
            // Every creator gets the same offsets; only its position differs.
            c.creatOffset = new Vector2(0, 3);
            c.scaleOffset = new Vector2(0.5f, 0.5f);
            return c;
        }

        public GMainController main
        {
            // This is looked up on each read, so it is null until a main menu is an active child
            // under menus.
            get { return menus.GetComponentInChildren<GMainController>(); }
        }

        /// <summary>
        /// The framework's example scene: a KMonoTest object, and a GMenuController whose "Loading"
        /// prefab is run by KVC.
        /// </summary>
        public static GMenuController BuildKMonoTest()
        {
            var prefab = StubHost.NewPrefab("Loading", typeof(RectTransform));
            prefab.AddComponent<KVC>();
            StubHost.SetAsset("Loading", prefab);

            var test = new GameObject("KMonoTest");
            var menus = Child(test, "menus", typeof(RectTransform)).AddComponent<GMenuController>();
            // KMonoTest is added after the menu controller, so that controller already exists when
            // KMonoTest's Awake runs.
            test.AddComponent<KMonoTest>();
            return menus;
        }
    }
}
