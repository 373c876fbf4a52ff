/*
 * Runs a main menu that loads scene 1 on play and swaps the hideAll objects for the exit dialog,
 * with isExitCalled stopping a second open until ButtonNo resets it.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {

	public GameObject[] hideAll;
	public GameObject exitDia;
	private bool isExitCalled;

	void Start () {
		AdsTest.LoadAdmobIntertitial();
		isExitCalled = false;
		// A stored RateUs of 1 shows the prompt once, and setting it back to 0 stops it repeating
		// on later starts.
		if (PlayerPrefs.GetInt("RateUs") == 1)
		{
			AdsTest.RateUs();
			PlayerPrefs.SetInt("RateUs", 0);
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			AdsTest.ExitDialog();
		}
	}

	public void ButtonPlay()
	{
		Application.LoadLevel (1);
	}

	public void ButtonMore()
	{
		AdsTest.MoreApps ();
	}

	public void ButtonYes()
	{
		Application.Quit ();
	}

	public void ButtonNo()
	{
		isExitCalled = false;
		exitDia.SetActive (false);
		foreach (GameObject thisObject in hideAll) 
		{
			thisObject.SetActive (true);
		}
	}

	public void ButtonExit()
	{
		if (!isExitCalled) 
		{
			AdsTest.LoadAdmobIntertitial();
			isExitCalled = true;
			exitDia.SetActive (true);
			foreach (GameObject thisObject in hideAll) {
				thisObject.SetActive (false);
			}
		}
	}
}
