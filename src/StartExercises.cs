using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StartExercises : MonoBehaviour
{

    // This script managing the whole processes in the exercise scene i.e. playing messages before each exercise, swithcing to next exercise, counting repetitions and each exercise and showing the end messages
    //this enum hols the six types of motion
    public enum ExerciseType
    {
        HORIZONTAL,
        VERTICAL,
        DIAGONAL_FORWARD_SLASH,
        DIAGONAL_BACK_SLASH,
        NEAR_FAR,
        CIRCULAR
    }
    //this is the Text that will be showen and playd on the screen that will inform the user what is the exercise he is following
    public GameObject TextMessage;
    //specifies the distance of the sphere from my eyes - it depends on the preferred distance of head mounted device
    public float distance;
    //is contains the amplitudes for each exercise
    public float[] Amplitudes;
    //for each exercise we save the Starting and finishing location of the sphere and then we interpolate between them
    private Vector3[] StartingPos;
    private Vector3[] FinalPos;
    //to save the cmaera transform before the exercise started because in each exercise the player may turn his head and the game will consider the new  direction as the position to start then
    private Transform SavedCameraTransform;

    //is contains the number of reps for each exercise
    public int[] MaxReps;
    private static int nReps;
    private static int nExercise;
    // Use this for initialization
    void Start()
    {

        //at start exercises are always 0 and 0
        nReps = 0;
        nExercise = 0;
        //at first time we don't need the text message - it's futhre so we deactivate it
        TextMessage.transform.GetChild(0).gameObject.SetActive(false);
        //at first time we save the camera direction to display each exercise in the correct position
        SavedCameraTransform = Camera.main.transform;
        // The arrays match Amplitudes.Length, but only indices 0 to 4 are filled. Index 5 is used
        // by the elliptical motion instead.
        StartingPos = new Vector3[Amplitudes.Length];
        FinalPos = new Vector3[Amplitudes.Length];
        //calculate the starting and finish possition for all exercises to interpolate bwetween them
        CaluculateInitialFinalPositions(SavedCameraTransform);
        //start the process
        StartCoroutine(StartExercise());


    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {

            // A click recomputes all paths from the current view. A running exercise keeps its
            // copied endpoints, so the change shows from the next exercise.
            SavedCameraTransform = Camera.main.transform;
            CaluculateInitialFinalPositions(SavedCameraTransform);
        }
        //if the message is active then there is a message to display
        if ((TextMessage.transform.GetChild(0)).gameObject.activeInHierarchy)
        {

            // The message sits 3.5 times farther than the sphere, so it stays in front of the
            // view.
            TextMessage.transform.position = Camera.main.transform.position + Camera.main.transform.forward * 3.5f * distance;
            //each time the camera will face the user 
            TextMessage.transform.LookAt(Camera.main.transform);

        }

    }
    //Main control method that responsible for switching between exercises and counting repititions
    IEnumerator StartExercise()
    {
        // This loop runs every exercise except the last amplitude entry, which the elliptical
        // motion handles. MaxReps needs at least as many entries as Amplitudes.
        while (nExercise < Amplitudes.Length - 1)
        {
            //hide the message suring exercise
            TextMessage.transform.GetChild(0).gameObject.SetActive(false);

            float t = 0;
            //le the current position point to the starting point of the exercise's motion
            Vector3 StartingPosition = StartingPos[nExercise];
            Vector3 FinalPosition = FinalPos[nExercise];
            // Each rep is one sweep in one direction. A back-and-forth cycle therefore counts as
            // two reps.
            while (nReps < MaxReps[nExercise])
            {
                //interpolate between start and finish
                this.transform.position = Vector3.Lerp(StartingPosition, FinalPosition, t);
                //increment t
                if (t < 1)
                {
                    // t grows by real frame time, so a sweep takes about one second whatever the
                    // frame rate.
                    t += Time.deltaTime;
                    yield return new WaitForSeconds(.017F);
                }
                else
                {
                    //reset t
                    t = 0;
                    //increment repition
                    nReps++;
                    //switch the starting pposition with the fininshing position (to avoid jumping) and continue lerping
                    Vector3 temp = StartingPosition;
                    // The endpoints are swapped so the next rep starts where the sphere stopped.
                    StartingPosition = FinalPosition;
                    FinalPosition = temp;
                    //wait for 0.5 second to draw a break between repetitons
                    yield return new WaitForSeconds(.5F);
                }
            }
            //starting the process of finish each exercise, increment excersie nubmer, reset the repitions
            nExercise++;
            nReps = 0;
            //return the sphere position to the intial trial position in the middle of my field of view
            this.gameObject.transform.position = Camera.main.transform.position + Camera.main.transform.forward * distance;
            //set the message to active
            TextMessage.transform.GetChild(0).gameObject.SetActive(true);
            ////the message with play for 3 sec then repeat again naturaly in the intall while loop
            yield return new WaitForSeconds(3);
        }
        //at the end of the exercise deactive the textmessage
            TextMessage.transform.GetChild(0).gameObject.SetActive(false);
        //after the last square exercise (straight) set the sphere to eliptical motion (circular exercise)
            StartCoroutine(StartEllipticalMotion());
    }




    //circular motion uses the law of Ellipse: (X^2/a^2) + (Y^2/b^2)=1
    /*
     * the idea is to move on x,y by cos and sin of the angle while z stays at the fixed distance
     * the angle is interpolated from 0 to 360 degrees for each repetition
     * Mathf.Cos and Mathf.Sin needs the angle to be in radiant which is 2*pi
     * to convert the angle to the radiant value this equation must be true Pi---- 180 = currentAngle --- X
     * So if we solve the equation we will get the Angle = Pi * CurrentAngle / 180 that's why we multiply by Mathf.Deg2Rad (0.017453292)
     */
    
    IEnumerator StartEllipticalMotion()
    {
        // The centre and the camera's right and up are taken once, so the ellipse stays where it
        // started while the head turns.
        Vector3 FixedCentre = SavedCameraTransform.position + SavedCameraTransform.forward * distance;
        Vector3 FixedRight = SavedCameraTransform.right;
        Vector3 FixedUp = SavedCameraTransform.up;
        float angle = 0;
        float t = 0f;

        while (nReps < MaxReps[nExercise])
        {

            

            // The angle runs 0 to 360 over about one second per rep, the same pacing as the
            // straight exercises.
            angle = Mathf.Lerp(0f, 360f, t);
            if (t < 1)
            {
                t += Time.deltaTime;
                yield return new WaitForSeconds(.017F);
            }
            else
            {
                // Resetting the angle after out of the 360 degree
                t = 0;
                //increment repition
                nReps++;
                yield return new WaitForSeconds(.017F);

            }
            Vector3 currX = FixedRight * (Amplitudes[5] * (Mathf.Cos(angle * Mathf.Deg2Rad)));
            // The vertical radius is 0.7 of the horizontal. For example, amplitude 1 traces a 2 by
            // 1.4 ellipse. The offsets use the camera's right and up, as the straight paths do.
            Vector3 currY = FixedUp * (Amplitudes[5] * 0.7F * (Mathf.Sin(angle * Mathf.Deg2Rad)));

            this.transform.position = FixedCentre + currX + currY;


        }
        this.gameObject.transform.position = Camera.main.transform.position + Camera.main.transform.forward * distance;
        TextMessage.transform.GetChild(0).gameObject.SetActive(true);
        // This replaces the message text for the end of the session.
        TextMessage.transform.GetChild(0).GetComponent<Text>().text = "Congratulations!!\n You finished all the exercises";



    }
    void CaluculateInitialFinalPositions(Transform SavedCameraTransform)
    {


        StartingPos[0] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.right * -Amplitudes[0];
        FinalPos[0] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.right * Amplitudes[0];
        // The horizontal path is held at eye height, so head pitch does not tilt it.
        StartingPos[0].y = SavedCameraTransform.position.y;
        FinalPos[0].y = SavedCameraTransform.position.y;

        // The vertical path starts at the top.
        StartingPos[1] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.up * Amplitudes[1];
        FinalPos[1] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.up * -Amplitudes[1];


        StartingPos[2] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.right * -Amplitudes[2] + SavedCameraTransform.up * Amplitudes[2];
        FinalPos[2] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.right * Amplitudes[2] + SavedCameraTransform.up * -Amplitudes[2];

        // The back-slash diagonal starts top-right, mirroring the forward-slash diagonal, which
        // starts top-left.
        StartingPos[3] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.right * Amplitudes[3] + SavedCameraTransform.up * Amplitudes[3];
        FinalPos[3] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.right * -Amplitudes[3] + SavedCameraTransform.up * -Amplitudes[3];

        // The near-far path runs along the view line from distance + amplitude to distance −
        // amplitude. For example, distance 2 and amplitude 1 moves from 3 to 1 units away.
        StartingPos[4] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.forward * Amplitudes[4];
        FinalPos[4] = SavedCameraTransform.position + SavedCameraTransform.forward * distance + SavedCameraTransform.forward * -Amplitudes[4];

    }


}
