// The console host, in the engine's place: builds the level scene as the editor's scene holds it,
// starts a level through MadLevel and turns typed commands into frames, physics messages and clicks.
using System;
using System.Globalization;
using System.Linq;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

public class LevelScene
{
	/// <summary>
	/// Set by Build to the scene it makes, so Run and State always work on the most recently loaded
	/// scene's objects.
	/// </summary>
	public static LevelScene current;
	public Popwindows hud;
	public GameObject[] bikes, parkings, locations;
	public GameObject road, enemy, runner, boy;
	public Transform insPos;
	public Image bar;

	static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

	/// <summary>
	/// Starts inactive, so PlayerLoop.Frame skips its behaviours and GameObject.Find misses it
	/// until something calls SetActive(true).
	/// </summary>
	static GameObject Hidden(string name, string tag = "Untagged")
	{
		var o = new GameObject(name) { tag = tag };
		o.SetActive(false);
		return o;
	}

	// The level scene ("Game"), the same for every level: the level number picks its parts.
	public static void Build()
	{
		var s = current = new LevelScene();
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		var hud = s.hud = Make<Popwindows>("HUD");
		hud.okCanvas = new GameObject("OkCanvas");
		hud.success = new GameObject("Success");
		hud.fail = new GameObject("Fail");
		hud.pause = new GameObject("Pause");
		hud.Health = Make<Image>("Damage");
		hud.Cash = Make<Text>("Cash");
		hud.failScore = Make<Text>("FailScore");
		hud.PauseScore = Make<Text>("PauseScore");
		hud.totalScore = Make<Text>("TotalScore");
		hud.levelScore = Make<Text>("LevelScore");
		hud.timer = Make<Text>("Timer");
		hud.pausebtn = Make<Button>("PauseButton");
		hud.timeForEachLevel = new float[] { 60, 90, 120 };
		hud.Sound_Win = new AudioClip { name = "win" };
		hud.Sound_Fail = new AudioClip { name = "fail" };
		s.parkings = Enumerable.Range(1, 3).Select(i => Hidden("Parking" + i, "Parking")).ToArray();
		foreach (var p in s.parkings) p.AddComponent<Collider>();
		s.locations = Enumerable.Range(1, 3).Select(i => new GameObject("StartLocation" + i)).ToArray();
		// The start locations sit at x = 0, 100, 200 and z = 0, 50, 100, so a bike moved to one
		// can be matched by its position.
		for (int i = 0; i < 3; i++) s.locations[i].transform.position = new Vector3(100 * i, 0, 50 * i);
		s.runner = new GameObject("Runner");
		s.boy = new GameObject("Boy");
		s.insPos = new GameObject("insPos").transform;
		s.insPos.position = new Vector3(5, 0, 5);
		var parkImage = Hidden("ParkImage");
		s.bar = Make<Image>("Bar");
		s.bar.fillAmount = 0;
		// Each bike gets its own GameController, but all three share the same bar, damage image,
		// parkings, locations, runner and courier, so the active bike drives the one HUD.
		s.bikes = new[] { "Scooter", "Chopper", "Racer" }.Select(name =>
		{
			var bike = new GameObject(name) { tag = "Player" };
			bike.AddComponent<BikeControl>();
			bike.AddComponent<Rigidbody>();
			var gc = bike.AddComponent<GameController>();
			gc.bar = s.bar;
			gc.damage = hud.Health;
			gc.Boy = s.boy;
			gc.insPos = s.insPos;
			gc.ParkImage = parkImage;
			gc.parkings = s.parkings;
			gc.locations = s.locations;
			gc.runner = s.runner;
			return bike;
		}).ToArray();
		hud.players = s.bikes;
		s.road = new GameObject("Road");
		s.road.AddComponent<Collider>();
		s.enemy = new GameObject("Enemy") { tag = "Enemy" };
		new GameObject("Ads").AddComponent<allAds>();
	}

	// Saves the bike, loads the level and runs its first frame.
	public static void Start(int level, string car = null)
	{
		// Registered before the load, so a level whose scene is named Game is built here; any
		// other scene loads empty.
		Application.scenes["Game"] = Build;
		PlayerPrefs.SetString("PlayerCar", car ?? "Scooter");
		MadLevel.LoadLevelByName("Level " + level);
		// This first frame runs Awake and Start of the new scene's behaviours, so the level is set
		// up before the first command.
		PlayerLoop.Frame();
	}

	/// <summary>
	/// First throws InvalidOperationException when no bike is active, so park, road and hit need
	/// exactly one active bike to act on.
	/// </summary>
	public GameObject bike => bikes.First(b => b.activeSelf);

	/// <summary>
	/// Runs a frame for each i &lt; count, so a fractional count rounds up: 2.5 gives 3 frames,
	/// each preceded by the callback.
	/// </summary>
	static void Frames(double count, Action each = null)
	{
		for (int i = 0; i < count; i++)
		{
			each?.Invoke();
			PlayerLoop.Frame();
		}
	}

	// One command; the state line after it.
	public static string Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The optional second word is parsed in the invariant culture and defaults to 1; a word
		// that is not a number throws FormatException.
		var number = words.Length > 1 ? double.Parse(words[1], CultureInfo.InvariantCulture) : 1;
		var s = current;
		switch (words[0])
		{
			// Seconds become 0.02 s frames: wait 2 is 100 frames. Frames are counted regardless of
			// Time.timeScale, so Update still runs while time is frozen.
			case "wait": Frames(Math.Round(number / 0.02)); break;
			case "park":
				// Only an active parking's trigger reaches the bike.
				Frames(number, () => { foreach (var p in s.parkings.Where(p => p.activeSelf)) s.bike.SendMessage("OnTriggerStay", p.GetComponent<Collider>()); });
				break;
			case "road": Frames(1, () => s.bike.SendMessage("OnTriggerStay", s.road.GetComponent<Collider>())); break;
			case "hit": s.bike.SendMessage("OnCollisionEnter", new Collision(s.enemy)); break;
			default:
				// Any other word is taken as a method name: the first active object, in scene
				// order, with a behaviour that has a public method of exactly that name gets the
				// call.
				var target = GameObject.all.Where(o => o.activeSelf).SelectMany(o => o.GetComponents<MonoBehaviour>())
					.FirstOrDefault(b => b.GetType().GetMethod(words[0]) != null);
				if (target == null) return "unknown command: " + words[0];
				// Each parameter gets its declared default; a name with overloads makes GetMethod
				// throw AmbiguousMatchException.
				var method = target.GetType().GetMethod(words[0]);
				method.Invoke(target, method.GetParameters().Select(p => p.DefaultValue).ToArray());
				break;
		}
		return State();
	}

	public static string State()
	{
		var s = current;
		var state = "scene=" + Application.loadedLevelName;
		// Before any HUD exists, as in a menu scene, only the scene name is reported.
		if (Popwindows.instance == null) return state;
		var hud = Popwindows.instance;
		return state + " level=" + MadLevel.arguments + " timer=" + hud.timer.text + " cash=" + hud.Cash.text
			+ FormattableString.Invariant($" bar={s.bar.fillAmount:0.###} damage={hud.Health.fillAmount:0.###}")
			+ " ok=" + hud.okCanvas.activeSelf + " pause=" + hud.pause.activeSelf + " success=" + hud.success.activeSelf
			+ " fail=" + hud.fail.activeSelf + " timeScale=" + Time.timeScale;
	}

	static void Main(string[] args)
	{
		Start(args.Length > 0 ? int.Parse(args[0]) : 1, args.Length > 1 ? args[1] : null);
		Console.WriteLine(State());
		string line;
		// Reads until end of input, skipping blank lines.
		while ((line = Console.ReadLine()) != null)
			if (line.Trim() != "") Console.WriteLine(Run(line));
	}
}
