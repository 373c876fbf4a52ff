// Plays the engine's part for the scripts in src/. It builds each scene's objects, reads the player's
// input from standard input, one command a line, plays a frame after each and prints what the scene then holds.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	/// <summary>
	/// Printed once at start-up, for any unknown first word and whenever a command's arguments fail
	/// to parse.
	/// </summary>
	const string Usage = "commands: click METHOD, key NAME, touch X Y PHASE, drive VX VZ, flip, wait SECONDS, load N";

	public static void Main()
	{
		// float.Parse and the status's number formats then always use a dot as the decimal point,
		// whatever the machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// The builder must be set before the first load: LoadLevel only records the index, and the
		// frame that Play runs calls SceneBuilder at its end.
		Engine.SceneBuilder = Build;
		Application.LoadLevel(0);
		Play();
		Console.WriteLine(Usage);
		Status();
		string line;
		// Stops when a script has called Application.Quit or standard input ends.
		while (!Application.hasQuit && (line = Console.ReadLine()) != null)
		{
			var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// One frame per command, except "wait", which plays seconds × 30 frames: "wait 2"
			// gives 60, and "wait 0.01" rounds to 0, so only the status is printed.
			int frames = 1;
			try
			{
				switch (words[0])
				{
					case "click": Click(words[1]); break;
					// Queued keys and touches live for the next frame only, because Engine.Frame
					// clears both lists at its end.
					case "key": Input.keys.Add(Enum.Parse<KeyCode>(words[1])); break;
					case "touch": Input.touches.Add(new Touch { position = new Vector2(float.Parse(words[1]), float.Parse(words[2])), phase = Enum.Parse<TouchPhase>(words[3]) }); break;
					case "drive": Bus().velocity = new Vector3(float.Parse(words[1]), 0, float.Parse(words[2])); break;
					// Half a turn about the bus's own z axis, which turns it upside down.
					case "flip": Bus().transform.Rotate(0, 0, 180); break;
					case "wait": frames = (int)Math.Round(float.Parse(words[1]) * 30); break;
					case "load": Application.LoadLevel(int.Parse(words[1])); break;
					default: Console.WriteLine(Usage); continue;
				}
			}
			catch (SystemException)
			{
				// Covers a missing word (index out of range), a number or enum name that does not
				// parse, and "drive" or "flip" in a scene with no Rigidbody, where Bus returns
				// null; no frame is played.
				Console.WriteLine(Usage);
				continue;
			}
			for (int i = 0; i < frames; i++) Play();
			Status();
		}
	}

	// One frame, and one more after a scene was loaded, so that its scripts have started.
	public static void Play()
	{
		// Frame returns true when it loaded a scene, so the loop plays it again; that second frame
		// gives the new scene's scripts their Awake and Start.
		while (Engine.Frame()) { }
	}

	// A UI button: the public method of that name on the scene's scripts.
	static void Click(string method)
	{
		// Scripts are tried in creation order, and the first one that declares a public
		// parameterless method of that name is the only one called; inherited methods do not match
		// because of DeclaredOnly.
		foreach (var script in GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()))
		{
			var button = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
			if (button == null) continue;
			button.Invoke(script, null);
			return;
		}
		Console.WriteLine("no button " + method);
	}

	static Rigidbody Bus()
	{
		// The first active Rigidbody, which is the bus in a level; scenes 0 and 1 have none, so
		// this gives null.
		return (Rigidbody)UnityEngine.Object.FindObjectOfType(typeof(Rigidbody));
	}

	static void Status()
	{
		// Objects with a Text show their text, plain objects only their name, and the bus and the
		// camera their position; the camera also shows the image that Engine passed through its
		// effects.
		var shown = GameObject.all.Where(g => g.activeSelf).Select(g =>
		{
			var p = g.transform.position;
			if (g.GetComponent<Text>() != null) return g.name + " \"" + g.GetComponent<Text>().text + "\"";
			if (g.GetComponent<Rigidbody>() == null && g.tag != "MainCamera") return g.name;
			return g.name + $" ({p.x:0.0}, {p.y:0.0}, {p.z:0.0})" + (g.tag == "MainCamera" ? " shows " + Engine.shown : "");
		});
		// PlayerPrefs are sorted by key so the line does not depend on dictionary order.
		Console.WriteLine("scene " + Application.loadedLevel + " | " + string.Join(", ", shown) + " | " + string.Join(" ", PlayerPrefs.ints.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value)));
	}

	/// <summary>
	/// A box above zero adds a cube collider with that side length; an object made inactive is
	/// skipped by the engine, so its scripts do not start until something activates it.
	/// </summary>
	static GameObject Make(string name, float x = 0, float y = 0, float z = 0, float box = 0, string tag = "Untagged", bool active = true)
	{
		var g = new GameObject(name) { tag = tag };
		g.transform.position = new Vector3(x, y, z);
		if (box > 0) g.AddComponent<Collider>().size = box;
		g.SetActive(active);
		return g;
	}

	// Scene 0 is the menu, 1 the garage; the level-select scene is not part of this code, so any other index is the level.
	public static void Build(int scene)
	{
		if (scene == 0)
		{
			var menu = Make("Menu").AddComponent<MainMenuScript>();
			menu.hideAll = new[] { Make("ButtonPlay"), Make("ButtonMore"), Make("ButtonExit") };
			menu.exitDia = Make("ExitDialog", active: false);
		}
		else if (scene == 1)
		{
			var garage = Make("Garage").AddComponent<VehicleSelection>();
			garage.GOList = Enumerable.Range(1, 3).Select(i => Make("Bus" + i)).ToArray();
			foreach (var bus in garage.GOList) bus.AddComponent<CarRotate>();
			garage.totalCash = Make("TotalCash").AddComponent<Text>();
			garage.handling = Make("Handling").AddComponent<Text>();
			garage.suspension = Make("Suspension").AddComponent<Text>();
			garage.topSpeed = Make("TopSpeed").AddComponent<Text>();
			garage.price = Make("Price").AddComponent<Text>();
			garage.lockedBuses = new[] { Make("Lock", active: false) };
			garage.diaBusLocked = Make("BusLockedDialog", active: false);
			garage.bus2Price = 500;
			garage.bus3Price = 1000;
		}
		else
		{
			// A 100-wide cube centred at y −50, so its top face lies at y 0.
			Make("Terrain", 0, -50, 0, 100);
			// The 3-wide box at y 1.5 rests on the terrain's top face.
			var bus = Make("Bus", 0, 1.5f, 0, 3);
			bus.AddComponent<Rigidbody>();
			bus.AddComponent<VehicleControl>();
			var player = bus.AddComponent<PlayerColliders>();
			// The stop's box is 4 wide, so it overlaps the bus's 3-wide box once their centres are
			// less than 3.5 apart in z, that is from z 16.5 when driving straight up the z axis.
			Make("Stop", 0, 1.5f, 20, 4, "stop");
			player.passengerTarget = Make("Door", 1, 1, 17);
			// x runs 7, 8, 9, giving Passenger1 to Passenger3 in a row beside the door.
			player.passengers = Enumerable.Range(7, 3).Select(x => Make("Passenger" + (x - 6), x, 1, 17, 0.5f, "passenger")).ToArray();
			foreach (var passenger in player.passengers)
			{
				passenger.AddComponent<Animation>();
				passenger.AddComponent<CharacterMoving>().speed = 1.5f;
			}
			Make("Stop2", 0, 1.5f, 60, 4, "Stop2");
			player.passengerTarget2 = Make("Target2", 8, 1, 57);
			Make("Enemy", 20, 1.5f, 40, 3, "enemy");
			player.parkingCircle1 = Make("ParkingCircle1");
			player.parkingCircle2 = Make("ParkingCircle2", active: false);
			player.passnger = Make("PassengerText").AddComponent<Text>();
			player.passengertext2 = Make("PassengerCount").AddComponent<Text>();
			// The MainCamera tag is what the engine looks for when it runs OnRenderImage and what
			// Status prints a position for.
			var camera = Make("Camera", 0, 20, 0, tag: "MainCamera");
			camera.AddComponent<CameraFollow>().Target = bus.transform;
			var manager = camera.AddComponent<ManagerScript>();
			manager.diaSuccess = Make("SuccessDialog", active: false);
			manager.diaFailed = Make("FailedDialog", active: false);
			// The material names make up the chain that Engine.shown reports, in the order these
			// effects are added.
			camera.AddComponent<SepiaToneEffect>().material = new Material { name = "sepia" };
			camera.AddComponent<TwirlEffect>().material = new Material { name = "twirl" };
			camera.AddComponent<VortexEffect>().material = new Material { name = "vortex" };
			// The texture's 128 × 96 size is the size of the rectangle that the handbrake is drawn
			// in.
			Make("Handbrake").AddComponent<Handbrake>().Handbrakes = new Texture2D(128, 96);
			Make("Wheel1").AddComponent<TireRotation>().x = 10;
			Make("Wheel2").AddComponent<TyreRotate>();
			Make("Prop").AddComponent<VehicleMove>().y = 90;
		}
	}
}
