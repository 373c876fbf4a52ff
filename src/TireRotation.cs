using UnityEngine;

public class TireRotation : MonoBehaviour {
    public float x;
    public float y;
    public float z;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Rotates by x, y, z degrees each frame, so speed follows frame rate.
        transform.Rotate(new Vector3(x, y, z));
	}
}
