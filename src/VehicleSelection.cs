/*
 * Runs a vehicle picker that shows one GOList entry at a time, cycles with wraparound and saves
 * the index as "SelectedTruck". Vehicles 1 and 2 are locked until their PlayerPrefs flags,
 * Vehicle2 and Vehicle3, are set. setLocks mirrors those flags into the lockedBuses[0] overlay and
 * isVehicleLocked, and Play checks isVehicleLocked. Buying deducts the price from the saved
 * totalScore. isBusLocked stays true while the locked dialog is open, and it freezes navigation
 * and label refresh until ButtonOK.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System.Collections;
using UnityEngine.UI;

public class VehicleSelection : MonoBehaviour
{

	public GameObject[] GOList;

	/// <summary>
	/// Index of the shown GOList entry, kept in range by ShowID.
	/// </summary>
	private int _currentID;
	public Transform GOLocationSpot;
	public Text totalCash;
	public Text handling;
	public Text suspension;
	public Text topSpeed;
	public Text price;

	/// <summary>
	/// Cached saved totalScore, displayed every frame and refreshed after a purchase.
	/// </summary>
	private int totalEarning;

	public GameObject lockedInfo;
	
	public GameObject[] lockedBuses;

	public int bus1Price;
	public int bus2Price;
	public int bus3Price;
	public GameObject diaBusLocked;
	/// <summary>
	/// True while the locked dialog is open.
	/// </summary>
	public bool isBusLocked;

	private bool isPlayTrue;
	/// <summary>
	/// Set by setLocks; while true, Play opens the dialog instead of loading the next scene.
	/// </summary>
	private bool isVehicleLocked;
	public void BackButton()
	{

		Application.LoadLevel(Application.loadedLevel - 1);
	}

	void Awake()
	{
		AdsTest.InitializAds();
	}

	/// <summary>
	/// Alternates on each call through the GameOver pref: 0 calls AdsTest.LoadAdmobIntertitial and
	/// stores 1, and any other value waits for AdTapsy and stores 0.
	/// </summary>
	void CallAd()
	{
		if(PlayerPrefs.GetInt("GameOver") == 0)
		{
			AdsTest.LoadAdmobIntertitial();
			PlayerPrefs.SetInt("GameOver", 1);
		}
		else
		{
			StartCoroutine(ShowAdTapsy());
			PlayerPrefs.SetInt("GameOver", 0);
		}
	}
	private IEnumerator ShowAdTapsy()
	{
		// Polls once per frame with no timeout.
		while(AdTapsy.IsInterstitialReadyToShow() == false)
		{
			yield return null;
		}
		AdTapsy.ShowInterstitial();
	}
	void Start()
	{
		Advertisement.Initialize(AdsTest.UnityAdsId, false);
		CallAd();
		// timeScale persists across scene loads, so it is reset here.
		Time.timeScale = 1;
		isVehicleLocked = false;
		totalEarning = PlayerPrefs.GetInt("totalScore");
		PlayerPrefs.SetInt("SelectedTruck", 0);

		_currentID = 0;
		
		if (GOLocationSpot == null)
		{
			GOLocationSpot = transform;
		}
		
		// Hides every entry so ShowID(0) leaves exactly one active.
		foreach (var go in GOList)
		{
			go.SetActive(false);		
		}
		
		ShowID(0);
	}
	
	IEnumerator ShowUnityAdWhenReady()
	{
		while (!Advertisement.isReady())
			yield return null;
		
		Advertisement.Show();
	}
	
	public void Play()
	{
		if(!isVehicleLocked)
		{
			Application.LoadLevel(Application.loadedLevel + 1);
		}
		else
		{
			diaBusLocked.SetActive(true);
			isBusLocked = true;

		}
	}


	/// <summary>
	/// The ad coroutine only starts here; the purchase attempt runs immediately without waiting for
	/// the ad.
	/// </summary>
	public void UnlockButton()
	{
		StartCoroutine(ShowUnityAdWhenReady());
		unlockFunction();
	}
	
	/// <summary>
	/// Indexes other than 0–2 leave the labels unchanged.
	/// </summary>
	public void UiManager(int n)
	{
		
		switch(n)
		{
		case 0:
			handling.text = "Average";
			suspension.text = "Good";
			topSpeed.text = "Average";
			price.text = "Free";
			break;
			
		case 1:
			handling.text = "Average";
			suspension.text = "Good";
			topSpeed.text = "Normal";
			price.text = bus2Price.ToString();
			break;
			
		case 2:
			handling.text = "Average";
			suspension.text = "Good";
			topSpeed.text = "Good";
			price.text = bus3Price.ToString();
			break;
		}
	}
	
	public void Show_Next()
	{
		ShowNext();	
	}
	
	public void Show_Previous()
	{
		ShowPrevious();	
	}

	// Update is called once per frame
	void Update ()
	{
		if(!isBusLocked)
		{
			UiManager(_currentID);
			totalCash.text = totalEarning.ToString();
			if (Input.GetKeyDown(KeyCode.RightArrow))
			{
				ShowNext();
			}
			
			if (Input.GetKeyDown(KeyCode.LeftArrow))
			{
				ShowPrevious();
			}
		}
	}
	
	void ShowNext()
	{
		if(!isBusLocked)
		{
			// ShowID runs first so setLocks evaluates the new index.
			ShowID(_currentID + 1);

			setLocks();
			PlayerPrefs.SetInt("SelectedTruck", _currentID);
		}
	}
	
	void ShowPrevious()
	{
		if(!isBusLocked)
		{

			// This call uses the old index; the setLocks after ShowID decides the final state.
			setLocks();

			ShowID(_currentID - 1);

			setLocks();
			PlayerPrefs.SetInt("SelectedTruck", _currentID);	
		}
	}
	
	/// <summary>
	/// Wraps one step past either end, e.g. with 3 vehicles 3 becomes 0 and -1 becomes 2.
	/// </summary>
	void ShowID(int ID)
	{
		if (ID == GOList.Length)
		{
			ID = 0;
		}
		else if (ID <= -1)
		{
			ID = GOList.Length - 1;
		}
		
		// The old entry is deactivated before the index changes, so only one entry stays visible.
		GOList[_currentID].SetActive(false);
		_currentID = ID;
		GOList[_currentID].SetActive(true);
		Debug.Log(_currentID);

	}

	/// <summary>
	/// Only indexes 1 and 2 can be bought, and index 0 does nothing. A purchase sets the vehicle's
	/// flag to 1 and hides the overlay. A shortfall opens the dialog and freezes navigation.
	/// </summary>
	void unlockFunction()
	{
		// The score must reach the price. With a price of 500, a score of 500 buys and leaves 0.
		if(_currentID == 1 && PlayerPrefs.GetInt("totalScore") >= bus2Price)
		{
			Debug.Log("Unlocked");
			PlayerPrefs.SetInt("totalScore",(PlayerPrefs.GetInt("totalScore") - bus2Price));
			totalEarning = PlayerPrefs.GetInt("totalScore");
			PlayerPrefs.SetInt("Vehicle2",1);
			lockedBuses[0].SetActive(false);
			isBusLocked = false;
			isVehicleLocked = false;
		}
		else 
		if(_currentID == 1)
		{
			AdsTest.LoadAdmobIntertitial();
			Debug.Log("locked");
			diaBusLocked.SetActive(true);
			isBusLocked = true;
		}

		if(_currentID == 2 && PlayerPrefs.GetInt("totalScore") >= bus3Price)
		{
			Debug.Log("Unlocked2");
			PlayerPrefs.SetInt("totalScore",(PlayerPrefs.GetInt("totalScore") - bus3Price));
			totalEarning = PlayerPrefs.GetInt("totalScore");
			PlayerPrefs.SetInt("Vehicle3",1);
			// Every vehicle shares the single overlay lockedBuses[0].
			lockedBuses[0].SetActive(false);
			isBusLocked = false;
			isVehicleLocked = false;
		}
		else
		if(_currentID == 2)
		{
			AdsTest.LoadAdmobIntertitial();
			Debug.Log("locked1");
			diaBusLocked.SetActive(true);
			isBusLocked = true;
		}
	}

	public void ButtonOK()
	{
		diaBusLocked.SetActive(false);
		isBusLocked = false;
	}

	
   /// <summary>
   /// A missing flag reads as 0, so vehicles 1 and 2 start locked. Index 0 is always unlocked, and
   /// other indexes keep the previous state.
   /// </summary>
   void setLocks()
	{
		Debug.Log("currnt id = " + _currentID);
		if(_currentID == 0)
		{
			lockedBuses[0].SetActive(false);
			isVehicleLocked = false;
		}

		if(_currentID == 1 && PlayerPrefs.GetInt("Vehicle2") == 0)
		{
			lockedBuses[0].SetActive(true);
			isVehicleLocked = true;
			
		}
		else
		if(_currentID == 1 && PlayerPrefs.GetInt("Vehicle2") == 1)
		{
			lockedBuses[0].SetActive(false);
			isVehicleLocked = false;
		}
		
		if(_currentID == 2 && PlayerPrefs.GetInt("Vehicle3") == 0)
		{
			lockedBuses[0].SetActive(true);
			isVehicleLocked = true;
			
		}
		else
		if(_currentID == 2 && PlayerPrefs.GetInt("Vehicle3") == 1)
		{
			lockedBuses[0].SetActive(false);
			isVehicleLocked = false;
		}
		
	}

}
