/*
 * Runs a passenger pickup-and-drop level for the player vehicle. Touching the "stop" trigger
 * freezes the vehicle, counts the passengers and walks them toward the first target. Once no
 * active "passenger" object remains, the vehicle is freed and the second circle appears. Touching
 * "Stop2" moves the passengers to the first target and walks them to the second. It then adds
 * score for each passenger and reports success four seconds later. Touching an "enemy" trigger, or
 * Terrain just above the vehicle, fails the level. All flow calls go to the ManagerScript on the
 * MainCamera object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PlayerColliders : MonoBehaviour {
    RaycastHit hit;
    public Text passnger;
    public Text passengertext2;
    int parkingCounter=0;
    public bool isParking;
    public bool isParking2;
	public GameObject passengerTarget;
	public GameObject passengerTarget2;
    
    public GameObject[] passengers;
    public GameObject parkingCircle1;
    public GameObject parkingCircle2;
    public bool  chk;
    /// <summary>
    /// Shown in both texts; each first stop adds one for each element of passengers.
    /// </summary>
    public int passenger;

    




	 /// <summary>
	 /// Started by name at Stop2: after four seconds it resumes play through Continue, then shows
	 /// the success dialog.
	 /// </summary>
	 IEnumerator WaitfewSeconds() {
				 	  yield return new WaitForSeconds (4);
				      GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().Continue();
					  GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().Dia_Success();
		
				 }
	void Start () {
		chk = false;

	}
	
	// Update is called once per frame
	void Update () {

 		    


         
        // The ray starts one unit along the vehicle's up axis and reaches two units further in
        // that direction.
        if (Physics.Raycast(transform.position + transform.up, transform.TransformDirection(Vector3.up), out hit, 2f)) //for checking upward collider
        {
            Debug.Log (hit.collider.name);
            if ( hit.collider.name == "Terrain")
            	{
            		  GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().Dia_Failed();
            	}
        } 

          // FindWithTag finds only active objects, so this holds once every passenger has been
          // hidden in OnTriggerEnter; chk makes the release below run once.
          if(GameObject.FindWithTag("passenger") == null)
         {
		 if(!chk){

		
            GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().Continue();
			// Undoes the freeze set at the first stop.
			this.GetComponent<Rigidbody>().isKinematic = false;
           
            ManagerScript.isStop=false;
            parkingCircle2.SetActive(true);
            chk = true;
			
		}
	}
            // Both walks run every frame while their flag is set; Stop2 clears isParking so only
            // the second walk continues.
            if (isParking)
            {

                foreach (GameObject passengerObject in passengers) { 
                    passengerObject.transform.animation.Play("walk");
			// Moves at most 2 units per second without overshooting; for example, a 0.05 s frame
			// moves 0.1 units.
			passengerObject.transform.position = Vector3.MoveTowards(passengerObject.transform.position,passengerTarget.transform.position ,2 *Time.deltaTime);
                }
            }
            if (isParking2)
            {

                foreach (GameObject passengerObject in passengers)
                    {
                        passengerObject.transform.animation.Play("walk");
                     passengerObject.transform.position = Vector3.MoveTowards(passengerObject.transform.position,passengerTarget2.transform.position ,passengerObject.GetComponent<CharacterMoving>().speed*Time.deltaTime);
                }
            }
        }
        
	
 


//------------------------------------------------------
    void OnTriggerEnter(Collider other)
    {  
        
        if(other.collider.tag == "enemy")
            {
          
            GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().Dia_Failed();
            }
        
        // The isParking check stops a second entry from counting the passengers again.
        if (other.collider.tag == "stop"  && !isParking)
        {
             
             isParking = true;
            GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().Stop();
            parkingCircle1.SetActive(false);
            // A kinematic body ignores physics forces, so the vehicle stays put while parked.
            this.GetComponent<Rigidbody>().isKinematic = true;
            
            
            
            
            // With three passengers the count rises by three and reads "Passengers 3".
            foreach (GameObject passengerObject in passengers) {

                passenger++;
                passnger.text = "Passengers " +passenger;
                passengertext2.text = passenger+"" ;

            }

                  

        }
         if (other.collider.tag == "passenger")
             {
				  // Hiding the passenger is what empties the FindWithTag check in Update.
				  other.gameObject.SetActive(false);
             }

        if (other.gameObject.tag == "Stop2" && !isParking2)
        {
            this.GetComponent<Rigidbody>().isKinematic = true;


            isParking2 = true;
            isParking = false;
            parkingCircle2.SetActive(false);
            foreach (GameObject passengerObject in passengers)
            {
				// The passengers reappear at the first target and walk from there.
				passengerObject.transform.position = passengerTarget.transform.position;
                passengerObject.SetActive(true);
            }
            GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().Stop();
            
            foreach (GameObject passengerObject in passengers)
            {

                

                // SetScore is called once for each passenger.
                GameObject.FindWithTag("MainCamera").GetComponent<ManagerScript>().SetScore();
            }

         
            StartCoroutine("WaitfewSeconds");

            // Stores the scene build index minus two, and only raises it; for example, index 5
            // stores 3 if the saved value is lower.
            if (PlayerPrefs.GetInt("unlockedLevels") < Application.loadedLevel-2)
            {
                PlayerPrefs.SetInt("unlockedLevels" , Application.loadedLevel-2);
            }        
        }
	}   

}
