// The start: it does the engine's part on the stand-in of stubs/UnityEngine. It makes the objects that the two
// scenes would hold, with their inspector values, and plays them from typed commands (the user's head and mouse).
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene's objects through PlayerLoop.Boot and plays them one command at a time. Every
/// handled command returns the status line that Status builds once its frames have run.
/// </summary>
public static class Program
{
    public const string MenuScene = "Control_Love_Scene", ExerciseScene = "Exercise_Scene";
    const int turnFrames = 10;
    /// <summary>
    /// The three arrays are parallel: entry i of each belongs to one button, whose object is named
    /// by its word plus "Button", the name Status finds it by.
    /// </summary>
    static readonly string[] buttons = { "start", "exit", "music" };
    static readonly string[] buttonTags = { "StartExercisesButton", "ExitApplicationButton", "SwitchMusicOnOff" };
    /// <summary>
    /// All three sit 4 ahead at height -1, 2 apart along x. With radius 0.5 their spheres leave a
    /// gap of 1 between them, so a gaze can leave one before it reaches the next.
    /// </summary>
    static readonly Vector3[] buttonPositions = { new Vector3(-2, -1, 4), new Vector3(2, -1, 4), new Vector3(0, -1, 4) };

    public static void Main()
    {
        Start();
        string line;
        while (!PlayerLoop.quitting && (line = Console.ReadLine()) != null) Console.WriteLine(Execute(line));
    }

    public static void Start() => PlayerLoop.Boot((MenuScene, BuildMenu), (ExerciseScene, BuildExercises));

    static GameObject MainCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        return camera;
    }

    static void BuildMenu()
    {
        // A gaze fire time of 2: the tests fire a button with 2.5 seconds of gaze and not with
        // 1.5.
        MainCamera().AddComponent<GazeManager>().gazeFireTime = 2;
        var cursor = new GameObject("Cursor") { tag = "Cursor" };
        cursor.AddComponent<CursorHandeler>().distance = 2;
        cursor.AddComponent<Image>();
        var music = new GameObject("MusicPlayer");
        music.AddComponent<AudioSource>();
        new GameObject("GameManagerObject").AddComponent<AppManager>().MusicPlayer = music;
        for (int i = 0; i < buttons.Length; i++)
        {
            var button = new GameObject(buttons[i] + "Button") { tag = buttonTags[i] };
            button.transform.position = buttonPositions[i];
            // A button's fill starts empty, and it is the value Status reports for that button.
            button.AddComponent<Image>().fillAmount = 0;
            button.AddComponent<SphereCollider>().radius = 0.5f;
        }
    }

    static void BuildExercises()
    {
        // The exercise scene has a camera but no gaze manager or cursor.
        MainCamera();
        var message = new GameObject("TextMessage");
        var text = new GameObject("Text");
        text.transform.parent = message.transform;
        text.AddComponent<Text>().text = "Well done! Rest your eyes, the next exercise follows";
        var exercises = new GameObject("Sphere").AddComponent<StartExercises>();
        exercises.TextMessage = message;
        exercises.distance = 2;
        exercises.Amplitudes = new[] { 1f, 1f, .7f, .7f, 1f, 1f };
        exercises.MaxReps = new[] { 4, 4, 4, 4, 4, 4 };
    }

    public static string Execute(string command)
    {
        // Repeated spaces give no empty words, so "look   music" still has two words.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.Length > 0 ? words[0] : "";
        // An unknown name gives -1 and falls through to the other verbs, so "look foo" is reported
        // as unknown.
        int button = words.Length == 2 && verb == "look" ? Array.IndexOf(buttons, words[1]) : -1;
        if (button >= 0) Look(buttonPositions[button]);
        else if (words.Length == 4 && verb == "look" && Number(words[1], out float x) && Number(words[2], out float y) && Number(words[3], out float z)) Look(new Vector3(x, y, z));
        else if (words.Length == 2 && verb == "wait" && Number(words[1], out float seconds)) Play((int)Math.Round(seconds / PlayerLoop.step));
        else if (words.Length == 1 && verb == "click")
        {
            // The press is made before the frame is played, so that frame's scripts see it.
            PlayerLoop.PressMouseButton(0);
            Play(1);
        }
        else return "unknown command, skipped: " + command;
        return PlayerLoop.quitting ? Status() + "\nApplication.Quit was called: the program ends" : Status();
    }

    /// <summary>
    /// The invariant culture reads "0.5" the same whatever the machine's locale.
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static void Play(int frames)
    {
        for (int i = 0; i < frames && !PlayerLoop.quitting; i++) PlayerLoop.Frame();
    }

    // The head turns over a few frames, so that the gaze crosses what lies between.
    static void Look(Vector3 point)
    {
        Transform camera = Camera.main.transform;
        Vector3 from = camera.forward, to = (point - camera.position).normalized;
        for (int i = 1; i <= turnFrames && !PlayerLoop.quitting; i++)
        {
            // Camera.main is found again each frame because a frame may load a scene, which builds
            // a new camera.
            camera = Camera.main.transform;
            // At step i the direction is i tenths of the way from the old forward to the point, so
            // the tenth step looks straight at it.
            camera.LookAt(camera.position + Vector3.Lerp(from, to, (float)i / turnFrames));
            PlayerLoop.Frame();
        }
    }

    public static string Status()
    {
        string status = FormattableString.Invariant($"time={Time.time:0.00} scene={PlayerLoop.sceneName} music=")
            + (GameObject.Find("MusicPlayer").GetComponent<AudioSource>().isPlaying ? "playing" : "stopped");
        foreach (string name in buttons)
        {
            GameObject button = GameObject.Find(name + "Button");
            // Buttons absent from the scene, as in the exercise scene, are left out.
            if (button != null) status += FormattableString.Invariant($" {name}={button.GetComponent<Image>().fillAmount:0.00}");
        }
        GameObject cursor = GameObject.Find("Cursor"), sphere = GameObject.Find("Sphere"), message = GameObject.Find("TextMessage");
        if (cursor != null) status += " cursor=" + cursor.transform.position;
        if (sphere != null) status += " sphere=" + sphere.transform.position;
        Transform text = message?.transform.GetChild(0);
        // A hidden message is left out, and line breaks become spaces so that the status stays on
        // one line.
        if (text != null && text.gameObject.activeInHierarchy) status += " message=\"" + text.GetComponent<Text>().text.Replace("\n", " ") + "\"";
        return status;
    }
}
