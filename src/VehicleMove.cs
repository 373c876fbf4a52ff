using UnityEngine;

public class VehicleMove : MonoBehaviour {
	public int x;
	public int y;
	public int z;
	// Update is called once per frame
	void Update () {
		// Only y is scaled by deltaTime. x and z rotate by fixed degrees every frame.
		transform.Rotate(x, y*Time.deltaTime, z );
	}
}
