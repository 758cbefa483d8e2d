/*
 * Drives Program through its text commands, as the console would, and checks the outcome through
 * GameObject.Find, the components' fields and PlayerPrefs. Boot points PlayerPrefs at the test's
 * own file before starting. Every scenario then advances time only through Run, whose result is
 * the status of the last command. Parallel runs are disabled because the frame loop, the live
 * objects and PlayerPrefs.filePath are static and shared by all tests.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each use of the program played through example/'s scenes and commands; each test has a PlayerPrefs file of its own.
public class ProgramTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh random name and no saved
    /// state from another test.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    void Boot()
    {
        PlayerPrefs.filePath = prefs;
        Program.Start();
    }

    static string Run(params string[] commands)
    {
        string status = null;
        foreach (string command in commands) status = Program.Execute(command);
        return status;
    }

    static bool MusicPlaying => GameObject.Find("MusicPlayer").GetComponent<AudioSource>().isPlaying;
    static float MusicFill => GameObject.Find("musicButton").GetComponent<Image>().fillAmount;
    static bool Near(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-3f;

    // Plays frame by frame until done, failing rather than hanging when it never comes.
    static void RunUntil(Func<bool> done)
    {
        for (int frame = 0; !done(); frame++)
        {
            Assert.True(frame < 10000, "the awaited state never came");
            Run("wait 0.02");
        }
    }

    void EnterExercises()
    {
        Boot();
        Run("look start");
        RunUntil(() => PlayerLoop.sceneName == Program.ExerciseScene);
    }

    [Fact]
    public void MusicDwellTogglesTheMusicAndTheSavedStateHoldsAcrossRestarts()
    {
        Boot();
        Run("wait 0.1");
        Assert.True(MusicPlaying);
        Run("look music", "wait 2.5");
        Assert.False(MusicPlaying);
        Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_STATUS"));
        // Booting again with the same file stands for a restart: the state saved by the dwell must
        // come back.
        Boot();
        Run("wait 0.1");
        Assert.False(MusicPlaying);
        Run("look music", "wait 2.5");
        Boot();
        Run("wait 0.1");
        Assert.True(MusicPlaying);
    }

    [Fact]
    public void StartDwellLoadsTheExerciseSceneAndTheMusicCarriesOver()
    {
        EnterExercises();
        Assert.NotNull(GameObject.Find("GameManagerObject"));
        Assert.True(MusicPlaying);
        Assert.Null(GameObject.Find("Cursor"));
        Assert.NotNull(GameObject.Find("Sphere"));
    }

    [Fact]
    public void ExitDwellQuits()
    {
        Boot();
        Assert.Contains("Application.Quit", Run("look exit", "wait 2.5"));
        Assert.True(PlayerLoop.quitting);
    }

    [Fact]
    public void FillGrowsWithTheDwellAndEmptiesWhenTheGazeLeavesAndAFiredButtonWaitsForIt()
    {
        Boot();
        Run("look music", "wait 0.5");
        float early = MusicFill;
        Run("wait 0.5");
        Assert.InRange(early, 0.1f, MusicFill - 0.1f);
        // Gazing on for four more seconds fires nothing again, so the music, turned off once,
        // stays off.
        Run("wait 4");
        Assert.False(MusicPlaying);
        // A point at height 2, above the buttons at -1 with radius 0.5, so the gaze rests on
        // nothing.
        Run("look 0 2 4");
        Assert.Equal(0, MusicFill);
        Run("look music", "wait 2.5");
        Assert.True(MusicPlaying);
    }

    [Fact]
    public void ShortDwellFiresNothingAndAGazeOnNothingResetsTheTimer()
    {
        Boot();
        // Each dwell is 1.5 seconds, under the 2 seconds a firing needs, though together they
        // would exceed it. The music still playing shows that looking away reset the timer.
        Run("look music", "wait 1.5", "look 0 2 4", "look music", "wait 1.5");
        Assert.True(MusicPlaying);
        Assert.InRange(MusicFill, 0.5f, 0.99f);
    }

    [Fact]
    public void CursorStaysDistanceAheadOfTheCameraWithItsRotation()
    {
        Boot();
        Run("look 1 1 2");
        Transform camera = Camera.main.transform, cursor = GameObject.Find("Cursor").transform;
        Assert.True(Near(camera.position + camera.forward * cursor.GetComponent<CursorHandeler>().distance, cursor.position));
        Assert.Equal(camera.rotation, cursor.rotation);
        Assert.True(Near(new Vector3(1, 1, 2).normalized, camera.forward));
    }

    // Labels a frame: a and b for the ends of the current path, m for the message, ? for a point off the path.
    [Fact]
    public void SessionSweepsFiveStraightPathsThenTheEllipseWithTheMessageBetween()
    {
        EnterExercises();
        Transform sphere = GameObject.Find("Sphere").transform, text = GameObject.Find("TextMessage").transform.GetChild(0);
        var exercises = sphere.GetComponent<StartExercises>();
        float d = exercises.distance;
        float[] A = exercises.Amplitudes;
        // Each exercise's two ends, a before b. The sixth is the ellipse, whose start and end are
        // the same point to its right.
        var ends = new[]
        {
            (new Vector3(-A[0], 0, d), new Vector3(A[0], 0, d)), (new Vector3(0, A[1], d), new Vector3(0, -A[1], d)),
            (new Vector3(-A[2], A[2], d), new Vector3(A[2], -A[2], d)), (new Vector3(A[3], A[3], d), new Vector3(-A[3], -A[3], d)),
            (new Vector3(0, 0, d + A[4]), new Vector3(0, 0, d - A[4])), (new Vector3(A[5], 0, d), new Vector3(A[5], 0, d)),
        };
        string expected = "", log = "", last = "";
        for (int i = 0; i < 6; i++)
        {
            // With four repetitions a straight path gives ababa and the ellipse aaaaa, each
            // followed by m, so six exercises make ababam five times and then aaaaam.
            for (int rep = 0; rep <= exercises.MaxReps[i]; rep++) expected += rep % 2 == 1 && i < 5 ? "b" : "a";
            expected += "m";
        }
        int exercise = 0;
        for (int frame = 0; frame < 10000 && !text.GetComponent<Text>().text.StartsWith("Congratulations"); frame++)
        {
            Run("wait 0.02");
            Vector3 p = sphere.position;
            var (a, b) = ends[Math.Min(exercise, 5)];
            // On a segment, the distances to its two ends add up to its length and off it to more.
            // The ellipse has half axes A[5] across and 0.7 A[5] upright, since 0.49 is 0.7
            // squared, and lies in the plane z = d.
            bool onPath = exercise < 5
                ? Math.Abs((p - a).magnitude + (p - b).magnitude - (a - b).magnitude) < 1e-3f
                : Math.Abs(p.x * p.x / (A[5] * A[5]) + p.y * p.y / (0.49f * A[5] * A[5]) - 1) < 1e-3f && Math.Abs(p.z - d) < 1e-3f;
            string label = text.gameObject.activeInHierarchy ? "m" : Near(p, a) ? "a" : Near(p, b) ? "b" : onPath || Near(p, new Vector3(0, 0, d)) ? "" : "?";
            // Blank labels are skipped and a label is logged only when it changes, so a run of
            // frames at one end logs one letter. A blank between two visits to the same end lets
            // both visits count.
            if (label != last && label != "") log += label;
            if (label == "m" && last != "m") exercise++;
            last = label;
        }
        Assert.Equal(expected, log);
    }

    [Fact]
    public void ClickRecentresTheNextExerciseOnWhereTheCameraLooks()
    {
        EnterExercises();
        Run("wait 0.5", "look 2 0 2", "click");
        Transform camera = Camera.main.transform, text = GameObject.Find("TextMessage").transform.GetChild(0);
        RunUntil(() => text.gameObject.activeInHierarchy);
        RunUntil(() => !text.gameObject.activeInHierarchy);
        var exercises = GameObject.Find("Sphere").GetComponent<StartExercises>();
        // After the message the vertical exercise comes next, whose first end is A[1] above its
        // centre, and that centre must now lie distance along where the camera looked at the
        // click.
        Assert.True(Near(camera.forward * exercises.distance + camera.up * exercises.Amplitudes[1], exercises.transform.position));
    }
}
