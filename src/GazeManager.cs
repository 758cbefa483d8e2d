using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
/*
 * This script is responsible to manage the Interaction with the buttons Control (i.e start/exit/music on-off Buttons)
 */
public class GazeManager : MonoBehaviour {
    
    //this is the Cursor to reset the fill amount to 0 at the end of each gaze interaction
    public  GameObject Cursor;
    //this is the time required to start the interaction when moving the cursor on the button e.g. start button
    public float gazeFireTime;

    //this to allow action to be trigered only one time to avoid looping when leaving the cursor stay on the button
    private bool isGazeEventFiredAlready;
    //this is with the gazefiretime to start gaze manage
    private float gazeStartTime;

    //we use this variables to move on the buttons and change the fill amount
    GameObject gazedAt; 
    RaycastHit HitInfo;
	// Use this for initialization
	void Start () {
    
        if (Cursor == null)
        {
            GameObject.FindWithTag("Cursor");
        }
        // A value of -1 means no gaze timer is running. A hit while it is -1 starts the timer on
        // the next frame.
        gazeStartTime = -1;
        gazedAt = null;
        isGazeEventFiredAlready = false;
    }
	
	// Update is called once per frame
	void Update () {

        //Raycast from the center of the eyes to the forword direction to detect the buttons
        //accroding to the HitInfo tag we run the responsible method for the button
    if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward, out HitInfo))
        {

            // Any collider the ray hits counts, not only buttons. The timer is reset when the ray
            // hits nothing or moves straight from one collider to another.
            if (gazedAt != null && gazedAt != HitInfo.collider.gameObject)
            {
                gazeStartTime = -1;
                ResetFillAmount(gazedAt.GetComponent<Image>());
                isGazeEventFiredAlready = false;
            }
            gazedAt = HitInfo.collider.gameObject;
            if(gazeStartTime == -1)
            {
                //here we start the gaze manage time until the gaze fire time
                gazeStartTime = Time.time;
            }else
            {
                if(Time.time - gazeStartTime > gazeFireTime)
                {
                    // After a button fires, it cannot fire again until the ray leaves it, which
                    // resets this flag.
                    if (!isGazeEventFiredAlready)
                    {
                        //the button is the Start button
                        if (gazedAt.tag.Equals("StartExercisesButton"))
                        {
                            isGazeEventFiredAlready = true;
                            AppManager.StartExercisesScene();
                        }
                        //the button is the exit button
                        else if (gazedAt.tag.Equals("ExitApplicationButton"))
                        {
                            isGazeEventFiredAlready = true;
                            AppManager.ExitApplication();
                        }
                        //the button is the switch music on/off button
                        else if (gazedAt.tag.Equals("SwitchMusicOnOff"))
                        {
                            isGazeEventFiredAlready = true;
                            AppManager.SwitchMusicState();
                        }
                    }
                   
                }else
                {
                    //here we change the fill amount after each second from gaze manage start
                    gazedAt.GetComponent<Image>().fillAmount = (Time.time - gazeStartTime) / gazeFireTime;
                }
            
            }

        }else
        {
            if (gazedAt != null)
            {
                gazeStartTime = -1;
                // This clears the fill of the last gazed object so a later gaze starts from empty.
                ResetFillAmount(gazedAt.GetComponent<Image>());
                gazedAt = null;
                isGazeEventFiredAlready = false;
                

            }
        }
       
    }

    //this method resets the fill amount to 0 at the end of the interaction
   void ResetFillAmount(Image img)
    {
        img.fillAmount = 0;

    }
}
