using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Quaternion = System.Numerics.Quaternion;

// One class, so that nothing runs in parallel over the engine's static state. The scenes are the example's own.
public class GameTests
{
	readonly StringWriter log = new StringWriter();

	public GameTests()
	{
		Console.SetOut(log);
		PlayerPrefs.ints.Clear();
		Application.hasQuit = false;
		Engine.SceneBuilder = Program.Build;
	}

	static void Load(int scene)
	{
		// The request takes effect at the end of the next frame, and Play then plays one more
		// frame so the new scene's scripts have started.
		Application.LoadLevel(scene);
		Program.Play();
	}

	static void Wait(float seconds)
	{
		// Frames at 30 per second, rounded: Wait(0.3f) plays 9 frames and Wait(2.9f) plays 87.
		for (int i = 0; i < Math.Round(seconds * 30); i++) Program.Play();
	}

	static void Touch(float x, float y, TouchPhase phase)
	{
		Input.touches.Add(new Touch { position = new Vector2(x, y), phase = phase });
		Program.Play();
	}

	// The garage refreshes its texts before it reads the keys, so they follow a frame later.
	static void Press(KeyCode key)
	{
		Input.keys.Add(key);
		Program.Play();
		Program.Play();
	}

	static GameObject Find(string name) { return GameObject.all.Find(g => g.name == name); }

	static string Text(string name) { return Find(name).GetComponent<Text>().text; }

	int Logged(string line) { return log.ToString().Split('\n').Count(l => l.Trim() == line); }

	static float Turned(Quaternion from, Quaternion to)
	{
		// The angle between two rotations in degrees, 2·acos(|dot|): the absolute value treats q
		// and −q as the same rotation, and Min(1) keeps rounding error from giving NaN; half a
		// turn gives dot 0 and so 180.
		return MathF.Round(2 * MathF.Acos(MathF.Min(1, MathF.Abs(Quaternion.Dot(from, to)))) * 180 / MathF.PI, 1);
	}

	[Fact]
	public void MenuExitDialogButtonsAndPlay()
	{
		Load(0);
		var menu = Find("Menu").GetComponent<MainMenuScript>();
		menu.ButtonExit();
		menu.ButtonExit();
		Assert.True(Find("ExitDialog").activeSelf);
		Assert.False(Find("ButtonPlay").activeSelf);
		// Each of the two presses logs the interstitial, even though the second finds the dialog
		// already open.
		Assert.Equal(2, Logged("AdsTest.LoadAdmobIntertitial"));
		menu.ButtonNo();
		Assert.False(Find("ExitDialog").activeSelf);
		Assert.True(Find("ButtonExit").activeSelf);
		menu.ButtonMore();
		Press(KeyCode.Escape);
		Assert.Equal(1, Logged("AdsTest.MoreApps"));
		Assert.Equal(1, Logged("AdsTest.ExitDialog"));
		menu.ButtonYes();
		Assert.True(Application.hasQuit);
		// ButtonPlay only requests scene 1, so a frame must pass before loadedLevel changes.
		menu.ButtonPlay();
		Program.Play();
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void GarageBrowsingWrapsBothWaysWithStatsAndLocks()
	{
		Load(1);
		var garage = Find("Garage").GetComponent<VehicleSelection>();
		// Going back from the first bus wraps to the third, which is stored as index 2.
		garage.Show_Previous();
		Program.Play();
		Assert.True(Find("Bus3").activeSelf);
		Assert.False(Find("Bus1").activeSelf);
		Assert.Equal(("Good", "1000"), (Text("TopSpeed"), Text("Price")));
		Assert.True(Find("Lock").activeSelf);
		Assert.Equal(2, PlayerPrefs.GetInt("SelectedTruck"));
		Press(KeyCode.RightArrow);
		Assert.True(Find("Bus1").activeSelf);
		Assert.Equal(("Average", "Free"), (Text("TopSpeed"), Text("Price")));
		Assert.False(Find("Lock").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("SelectedTruck"));
		PlayerPrefs.SetInt("Vehicle2", 1);
		Press(KeyCode.RightArrow);
		Assert.True(Find("Bus2").activeSelf);
		Assert.Equal(("Normal", "500"), (Text("TopSpeed"), Text("Price")));
		Assert.False(Find("Lock").activeSelf);
		Press(KeyCode.LeftArrow);
		Assert.True(Find("Bus1").activeSelf);
		garage.BackButton();
		Program.Play();
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void GarageBuysAtExactlyThePriceAndLockedBusesOpenTheDialog()
	{
		// 500 points is exactly the second bus's price, so buying it must leave 0.
		PlayerPrefs.SetInt("totalScore", 500);
		Load(1);
		var garage = Find("Garage").GetComponent<VehicleSelection>();
		garage.Show_Next();
		garage.Play();
		Program.Play();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(Find("BusLockedDialog").activeSelf);
		garage.Show_Next();
		Assert.True(Find("Bus2").activeSelf);
		garage.ButtonOK();
		garage.UnlockButton();
		Program.Play();
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("Vehicle2")));
		Assert.Equal("0", Text("TotalCash"));
		Assert.False(Find("Lock").activeSelf);
		Assert.Equal(1, Logged("Advertisement.Show"));
		garage.Show_Next();
		garage.UnlockButton();
		Assert.True(Find("BusLockedDialog").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("Vehicle3"));
		garage.ButtonOK();
		garage.Show_Previous();
		garage.Play();
		Program.Play();
		Assert.Equal(2, Application.loadedLevel);
		// Entering a level leaves GameOver at 1 with no interstitial shown; loading the garage
		// again shows one and puts GameOver back to 0.
		Assert.Equal((1, 0), (PlayerPrefs.GetInt("GameOver"), Logged("AdTapsy.ShowInterstitial")));
		Load(1);
		Assert.Equal((0, 1), (PlayerPrefs.GetInt("GameOver"), Logged("AdTapsy.ShowInterstitial")));
	}

	[Fact]
	public void LevelBoardsAtStopOneAndWinsAtStopTwo()
	{
		// Any index other than 0 and 1 builds the level scene.
		Load(5);
		var bus = Find("Bus");
		var body = bus.GetComponent<Rigidbody>();
		// At 10 units a second the bus reaches the stop's overlap range at z 16.5 after about 1.65
		// s, within this two-second wait.
		body.velocity = new Vector3(0, 0, 10);
		Wait(2);
		Assert.True(body.isKinematic);
		Assert.True(ManagerScript.isStop);
		Assert.False(Find("ParkingCircle1").activeSelf);
		Assert.Equal(("Passengers 3", "3"), (Text("PassengerText"), Text("PassengerCount")));
		Assert.Equal("walk", Find("Passenger3").GetComponent<Animation>().clip);
		Wait(4);
		Assert.Null(GameObject.FindWithTag("passenger"));
		Assert.False(body.isKinematic);
		Assert.False(ManagerScript.isStop);
		Assert.True(Find("ParkingCircle2").activeSelf);
		bus.transform.position = new Vector3(0, 1.5f, 56);
		Wait(1);
		Assert.All(GameObject.all.Where(g => g.tag == "passenger"), p => Assert.True(p.activeSelf));
		var walked = Find("Passenger1").transform.position - Find("Door").transform.position;
		// The assertion expects 1.5 units a second over 28 frames, 1.4 units, measured in the x–z
		// plane from the door.
		Assert.Equal(1.5f * 28 / 30, MathF.Sqrt(walked.x * walked.x + walked.z * walked.z), 3);
		Assert.Equal((300, 3), (PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("unlockedLevels")));
		// The success dialog must appear between 2.9 and 3.1 seconds after the last drop-off.
		Wait(2.9f);
		Assert.False(Find("SuccessDialog").activeSelf);
		Wait(0.2f);
		Assert.True(Find("SuccessDialog").activeSelf);
		Load(0);
		Load(0);
		Assert.Equal(1, Logged("AdsTest.RateUs"));
	}

	[Fact]
	public void TurningOverOrTouchingAnEnemyFailsTheLevel()
	{
		Load(3);
		Find("Bus").transform.Rotate(0, 0, 180);
		Program.Play();
		Assert.True(Find("FailedDialog").activeSelf);
		Load(3);
		Assert.False(ManagerScript.isGameOver);
		var bus = Find("Bus");
		// Driving from z 35 at 10 units a second, the bus's box meets the enemy's (centres 3
		// apart) past z 37, about 0.2 s in.
		bus.transform.position = new Vector3(20, 1.5f, 35);
		bus.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 10);
		Wait(0.5f);
		Assert.True(Find("FailedDialog").activeSelf);
		Assert.True(ManagerScript.isGameOver);
	}

	[Fact]
	public void StopsCountOnceAndTheUnlockIsNeverLowered()
	{
		// The preset 5 must survive finishing level 3.
		PlayerPrefs.SetInt("unlockedLevels", 5);
		Load(3);
		var bus = Find("Bus");
		var body = bus.GetComponent<Rigidbody>();
		body.velocity = new Vector3(0, 0, 10);
		Wait(6);
		// Back at z 10 the bus is clear of the first stop and drives into it again after one
		// second; the count stays 3 and the bus keeps moving, so that stop counts only once.
		bus.transform.position = new Vector3(0, 1.5f, 10);
		Wait(1);
		Assert.Equal("3", Text("PassengerCount"));
		Assert.False(body.isKinematic);
		Wait(4);
		Assert.True(body.isKinematic);
		// From z 50 the bus reaches the second stop again within the one-second wait, and the
		// score must not grow a second time.
		bus.transform.position = new Vector3(0, 1.5f, 50);
		body.isKinematic = false;
		Wait(1);
		Assert.Equal((300, 5), (PlayerPrefs.GetInt("totalScore"), PlayerPrefs.GetInt("unlockedLevels")));
	}

	[Fact]
	public void HandbrakeIsDrawnWhilePlayingAndBrakesOnlyWhenTouched()
	{
		Load(3);
		var body = Find("Bus").GetComponent<Rigidbody>();
		var (rect, texture) = Assert.Single(GUI.drawn);
		Assert.Equal((500f, 384.1f, 128f, 96f), (rect.x, rect.y, rect.width, rect.height));
		body.velocity = new Vector3(0, 0, 5);
		// Only the second of these touches falls on the drawn handbrake and stops the bus; an
		// Ended touch brakes as well.
		Touch(550, 400, TouchPhase.Began);
		Assert.Equal(5, body.velocity.z);
		Touch(550, 40, TouchPhase.Began);
		Assert.Equal(0, body.velocity.z);
		body.velocity = new Vector3(0, 0, 5);
		Touch(600, 10, TouchPhase.Ended);
		Assert.Equal(0, body.velocity.z);
		ManagerScript.isGamePaused = true;
		Program.Play();
		Assert.Empty(GUI.drawn);
		ManagerScript.isGamePaused = false;
		ManagerScript.isGameOver = true;
		Program.Play();
		Assert.Empty(GUI.drawn);
	}

	[Fact]
	public void CameraFollowsTheBusAndThePropsSpin()
	{
		Load(3);
		Find("Bus").transform.position = new Vector3(4, 1.5f, 9);
		var props = new[] { "Wheel1", "Wheel2", "Prop" }.Select(name => Find(name).transform).ToArray();
		var before = props.Select(t => t.rotation).ToArray();
		Wait(0.3f);
		var camera = Find("Camera").transform.position;
		Assert.Equal((4f, 20f, 9f), (camera.x, camera.y, camera.z));
		// Over 9 frames these turn by 10, 20 and 3 degrees a frame.
		Assert.Equal(new[] { 90f, 180f, 27f }, props.Select((t, i) => Turned(before[i], t.rotation)));
		Load(1);
		var bus = Find("Bus1").transform;
		var start = bus.rotation;
		Wait(0.3f);
		// The garage bus turns 1 degree a frame over the same 9 frames.
		Assert.Equal(9f, Turned(start, bus.rotation));
	}

	[Fact]
	public void CameraImagePassesThroughSepiaTwirlAndVortex()
	{
		Load(3);
		// The image passes through the camera's effects in the order they were added.
		Assert.Equal("camera > sepia > twirl > vortex", Engine.shown);
		var twirl = Find("Camera").GetComponent<TwirlEffect>().material.values;
		var vortex = Find("Camera").GetComponent<VortexEffect>().material.values;
		Assert.Equal((50f, new Vector2(0.5f, 0.5f), new Vector2(0.3f, 0.3f)), (twirl["angle"], twirl["center"], twirl["radius"]));
		Assert.Equal(new Vector2(0.4f, 0.4f), vortex["radius"]);
	}
}
