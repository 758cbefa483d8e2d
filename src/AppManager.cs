using UnityEngine;
using UnityEngine.SceneManagement;


/*
 * This script is created to manage the Loding of scenes i.e. Contro Love and ExerciseScene
 * Load the the Start Exercises Scene directly from the Control Love Scene
 * It is also to mange the Background music (i.e, on and off)
 * This script is attached to the GameManagerObject in the control love scene
 * This GameManagerObject is Dontdesctroyed when loading the Exercise Scene so the effect of this script is still available when we load the scene
 */

public class AppManager: MonoBehaviour {
    public GameObject MusicPlayer;
    private static string musicStatusStringKey = "MUSIC_STATUS";
    //This is the Audi Source that responsible for music, it is attched to the GameManagerObject so it is Dont destroyed with the GmaeManagerObject
    private static AudioSource myAudioSource;

    //here we have the state of the Music we save the state so if the player play the music at level one and be it on the music should be on in all Levels he play
    public static int isMusicOn;
    private void Awake()
    {
        // Both objects persist across scene loads so the static AudioSource and music state stay
        // usable in the exercise scene.
        DontDestroyOnLoad(this.gameObject);
        DontDestroyOnLoad(MusicPlayer);
    }
    // Use this for initialization
    void Start() {
        myAudioSource = MusicPlayer.GetComponent<AudioSource>();
        if (PlayerPrefs.HasKey(musicStatusStringKey))
        {
            // A stored value is only ever 0 or 1, because SwitchMusicState is the only writer.
            isMusicOn = PlayerPrefs.GetInt(musicStatusStringKey);
        }
        else
        {
            isMusicOn = 1;
        }
       ChangeAudioPlayerState(isMusicOn);

    }

    // Update is called once per frame
    void Update() {

    }
    //this function loads the Exercises Scene
    public static void StartExercisesScene()
    {
        SceneManager.LoadScene(1);
        SceneManager.LoadScene("Exercise_Scene");
    }
    // this funciton Quit the applcation when click on the Exit Buttion in the Control Love Scene
    public static void ExitApplication()
    {
        Application.Quit();
    }
    //this function chang the state of the music and save this state
   public static void SwitchMusicState()
    {
        if(isMusicOn == 1)
        {
            isMusicOn = 0;
        }else
        {
            isMusicOn = 1;
        }

        // The value is saved on every toggle, so the setting survives a restart.
        PlayerPrefs.SetInt(musicStatusStringKey, isMusicOn);
        PlayerPrefs.Save();
        ChangeAudioPlayerState(isMusicOn);

    }
    //this function change the state of the audio player
    static void ChangeAudioPlayerState(int state)
    {
        // Values other than 0 or 1 leave the player unchanged.
        if (state == 1)
        {
            myAudioSource.Play();

        }else if(state == 0)
        {
            myAudioSource.Stop();

        }
    }
}
