using UnityEngine;

/*
 * This script is to place the Cursor so it is always beside me not Rotating
 */
public class CursorHandeler : MonoBehaviour {

    public int distance;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // This recomputes the position every frame, so the cursor stays a fixed distance straight
        // ahead of the view and turns with the head.
        this.gameObject.transform.position = Camera.main.transform.position + Camera.main.transform.forward * distance;
        this.gameObject.transform.rotation = Camera.main.transform.rotation;
	}
}
