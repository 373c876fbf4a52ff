using UnityEngine;

public class TyreRotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
    public Vector3 forceDirection;
    
	void Update () {
        // Spins 20 degrees per frame around local y, tied to frame rate.
        transform.Rotate(0, 20, 0);
      
	}
}
