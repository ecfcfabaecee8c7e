//Drives the example's scene and frame loop, as a player would
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Every test shares the engine's static scene, so the assembly runs tests one at a time.
/// </summary>
static class Game {
	public static string prefs;

	public static void Start(string map = "AlienDogs", bool pc = false, string savedPrefs = "") {
		// A new temp file on each Start means a run sees only the profile passed in savedPrefs,
		// which is empty by default.
		prefs = Path.GetTempFileName();
		File.WriteAllText(prefs, savedPrefs);
		Example.Build(map, pc, prefs);
		Example.LevelLoaded();
	}

	public static string Do(params string[] commands) { return string.Concat(commands.Select(Example.Command)); }
	/// <summary>
	/// Continue's button sits at a different point on an 800 wide screen.
	/// </summary>
	public static void Continue() { Do(UnityEngine.Screen.width == 800 ? "click 400 340" : "click 640 460"); }

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }
	public static MobileFPSController Controller { get { return Player.GetComponent<MobileFPSController>(); } }
	public static Stats Stats { get { return Player.GetComponent<Stats>(); } }
	public static PlayerSettings Settings { get { return GameObject.FindGameObjectWithTag("Player Settings").GetComponent<PlayerSettings>(); } }
	public static GameObject[] Aliens { get { return GameObject.FindGameObjectsWithTag("Alien_Insect").Concat(GameObject.FindGameObjectsWithTag("AlienHumanoid")).ToArray(); } }
	public static string Drawn { get { return string.Join("\n", GUI.drawn); } }
	public static int Sounds(string name) { return Player.GetComponent<AudioSource>().played.Count(c => c.name == name); }

	public static float Pitch() {
		float x = Controller.playerCamera.localEulerAngles.x;
		// Euler x runs from 0 to 360; values above 180 become negative, so 350 reads as -10.
		return x > 180 ? x - 360 : x;
	}

	//Turns the player to face the first alien
	public static void Aim() {
		Vector3 to = Aliens[0].transform.position - Player.transform.position;
		// Atan2 of x over z gives the yaw from +z toward +x. An alien at (1, 0, 1) from the player
		// gives 45 degrees.
		Player.transform.rotation = Quaternion.Euler(0, (float)(Math.Atan2(to.x, to.z) * 180 / Math.PI), 0);
	}
}
