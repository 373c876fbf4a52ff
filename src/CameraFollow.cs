using UnityEngine;

public class CameraFollow : MonoBehaviour {

    public Transform Target;




	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
       
        // LateUpdate runs after the target moves; camera height stays fixed, only x and z follow.
        transform.position = new Vector3(Target.position.x,transform.position.y,Target.position.z);
	}
}
