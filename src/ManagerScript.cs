using UnityEngine;

public class ManagerScript : MonoBehaviour {

	public static bool isGamePaused;
	public static bool isGameOver;
	public static bool isStop;
	public GameObject diaSuccess;
	public GameObject diaFailed;

	void Start () {
		// The flags are static, so they outlive a scene: each level starts them afresh.
		isGamePaused = false;
		isGameOver = false;
		isStop = false;
	}

	public void Stop()
	{
		isStop = true;
	}

	public void Continue()
	{
		isStop = false;
	}

	// Each passenger dropped off adds 100 to the points that the garage spends.
	public void SetScore()
	{
		PlayerPrefs.SetInt("totalScore", PlayerPrefs.GetInt("totalScore") + 100);
	}

	public void Dia_Success()
	{
		isGameOver = true;
		diaSuccess.SetActive(true);
		// The main menu shows the rating prompt once on its next visit.
		PlayerPrefs.SetInt("RateUs", 1);
	}

	public void Dia_Failed()
	{
		isGameOver = true;
		diaFailed.SetActive(true);
	}
}
