// Stand-in for the Unity engine, not Unity itself: time, input, saved settings and PlayerLoop, the stand-in's own
// frame loop, which the host drives as Unity's player would: scenes by build index, frames, the mouse, the quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        // Game time advances by this fixed step a frame, so that every run is the same.
        public const float step = 0.02f;
        static long frame;
        static int? pendingScene;
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly bool[] pressed = new bool[3];
        internal static bool loading;
        internal static readonly List<MonoBehaviour> awaking = new List<MonoBehaviour>();

        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal long frame;
            internal double due;
        }

        internal static double now => frame * (double)step;
        public static bool quitting { get; internal set; }
        public static string sceneName { get; private set; }

        // Starts the player anew, as a new process would: no objects, time 0, then scene 0 of these build settings.
        public static void Boot(params (string name, Action build)[] buildSettings)
        {
            scenes.Clear();
            scenes.AddRange(buildSettings);
            frame = 0;
            quitting = false;
            pendingScene = null;
            Array.Clear(pressed);
            Load(0, true);
        }

        public static void PressMouseButton(int button) => pressed[button] = true;

        public static void Frame()
        {
            frame++;
            Array.Copy(pressed, Input.down, pressed.Length);
            Array.Clear(pressed);
            List<MonoBehaviour> behaviours = GameObject.Active<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            behaviours.ForEach(b => b.Send("Update"));
            foreach (Routine routine in routines.Where(r => r.frame < frame && now >= r.due).ToList()) Step(routine);
            if (pendingScene is int index)
            {
                pendingScene = null;
                Load(index, false);
            }
        }

        internal static void RequestScene(int index) => pendingScene = index;
        internal static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

        // Runs a coroutine to its next yield and sets when it resumes: the next frame, or once WaitForSeconds has passed.
        internal static void Step(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext()) return;
            routine.frame = frame;
            // Any yield other than WaitForSeconds, such as WaitForEndOfFrame or the Coroutine from
            // StartCoroutine, resumes on the next frame in this stub, unlike Unity, which resumes
            // the first at the end of the same frame and the second once that coroutine has
            // finished.
            routine.due = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(routine);
        }

        static void Load(int index, bool all)
        {
            foreach (GameObject gone in GameObject.live.Where(o => all || !o.keptOnLoad).ToList())
            {
                gone.destroyed = true;
                GameObject.live.Remove(gone);
            }
            routines.RemoveAll(r => r.owner.gameObject.destroyed);
            sceneName = scenes[index].name;
            loading = true;
            scenes[index].build();
            loading = false;
            awaking.ForEach(b => b.Send("Awake"));
            awaking.Clear();
        }
    }

    public static class Time
    {
        public static float time => (float)PlayerLoop.now;
        public static float deltaTime => PlayerLoop.step;
    }

    public static class Input
    {
        internal static readonly bool[] down = new bool[3];

        public static bool GetMouseButtonDown(int button) => down[button];
    }

    public static class Application
    {
        /// <summary>
        /// Quit only raises the flag, and frames still run whenever the host calls Frame, unlike a
        /// Unity player, which ends the application.
        /// </summary>
        public static void Quit() => PlayerLoop.quitting = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI * 2F / 360F;

        public static float Clamp01(float value) => value < 0 ? 0 : value > 1 ? 1 : value;
        public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
    }

    public static class PlayerPrefs
    {
        static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in", "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        // The stand-in's own: the file that Save writes; setting it reads that file anew, as a new process would.
        public static string filePath
        {
            get => file;
            set
            {
                file = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('\t')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Values[key] = value;

        /// <summary>
        /// Values reach the file only through Save in this stub, unlike Unity, which also writes
        /// PlayerPrefs to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, Values.Select(pair => pair.Key + "\t" + pair.Value));
        }
    }
}
