using UnityEngine;

public class CharacterMoving : MonoBehaviour {

	// Walking speed at the drop-off, in units per second.
	public float speed;
}
