using UnityEngine;

public class CarRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns one degree per frame around y, so speed follows frame rate.
        transform.Rotate(0, 1, 0);
	}
}
