/*
 * Stops the object dead by zeroing its Rigidbody's velocity when BrakeCar is called.
 */
using UnityEngine;

public class VehicleControl : MonoBehaviour {

	public void BrakeCar()
	{
		GetComponent<Rigidbody>().velocity = Vector3.zero;
	}
}
