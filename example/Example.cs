//The start: does Unity's part. It lays out the named map's scene as the level would hold it, tells the
//scripts that the level has loaded, then reads one command a line and runs frames of 1/30 s.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public static class Example {
	public const float FrameTime = 1f / 30f;
	static Dictionary<int, Touch> fingers = new Dictionary<int, Touch>();

	public static void Main(string[] args) {
		Build(args.Length > 0 ? args[0] : "AlienDogs", args.Length > 1 && args[1] == "pc", "PlayerPrefs.txt");
		LevelLoaded();
		string line;
		while ((line = Console.ReadLine()) != null) Console.Write(Command(line));
	}

	//The scene as the map's level holds it, with the loading screen left on by the main menu
	public static void Build(string map, bool pc, string prefsPath) {
		Engine.Clear();
		fingers.Clear();
		PlayerPrefs.path = prefsPath;
		AdmobAd.Instance().bannerHidden = false;
		Application.loadedLevelName = map;
		Screen.width = pc ? 1280 : 800;
		Screen.height = pc ? 720 : 480;
		bool forest = map == "ForestGuests";

		PlayerSettings settings = Tagged("Player Settings", "Player Settings").AddComponent<PlayerSettings>();
		settings.PCVersion = pc;
		settings.currentMission = forest ? 1 : 0;
		loading loadingScreen = Tagged("Loading Screen", "Loading Screen").AddComponent<loading>();
		loadingScreen.eLoading = true;
		loadingScreen.loadingTex = Tex("loading");

		//two spots in front of the player's start, one to his left, one behind him
		Vector3 start = forest ? new Vector3(23.61064f, 0, -18.27119f) : new Vector3(-4.78372f, 0, -41.88594f);
		Quaternion facing = Quaternion.Euler(0, forest ? 314.4055f : 90f, 0);
		foreach (Vector3 spot in new[] { new Vector3(0, 0, 20), new Vector3(0, 0, 30), new Vector3(-40, 0, 0), new Vector3(0, 0, -40) }) {
			Tagged("Alien Respawn", "Alien Respawn").transform.position = start + facing * spot;
		}

		//player prefab
		GameObject player = Tagged("Player", "Player");
		player.AddComponent<CharacterController>();
		player.AddComponent<AudioSource>();
		MobileFPSController controller = player.AddComponent<MobileFPSController>();
		controller.Stats = player.AddComponent<Stats>();
		controller.playerCamera = Child(player, "Camera", new Vector3(0, 0.6f, 0)).transform;
		GameObject holder = Child(controller.playerCamera.gameObject, "Weapons", Vector3.zero);
		controller.WeaponAnim = holder.transform;
		Animation anim = holder.AddComponent<Animation>();
		foreach (string clip in new[] { "WeaponRun", "WeaponIdle", "Reload" }) anim.states.Add(new AnimationState { name = clip, length = 1.5f });
		controller.WeaponList.Add(Weapon(holder, "AK-47", 0.1f, 25));
		controller.WeaponList.Add(Weapon(holder, "M249", 0.08f, 20, "Barrel"));
		controller.WeaponList.Add(Weapon(holder, "P90", 0.1f, 40, "Gun 1", "Gun 2"));
		controller.arrowL = Tex("arrowL");
		controller.arrowU = Tex("arrowU");
		controller.crosshair = Tex("crosshair");
		controller.shootButton = Tex("shootButton");
		controller.shopTex = Tex("shop");
		controller.mainMenuTex = Tex("mainMenu");
		controller.reloadTex = Tex("reload");
		controller.BigWindow = Tex("bigWindow");
		controller.smallWindow = Tex("smallWindow");
		controller.weapTex = new[] { Tex("AK-47"), Tex("P90 locked"), Tex("P90"), Tex("M249 locked"), Tex("M249"), Tex("M4A1") };
		controller.topButton = new GUIStyle();
		controller.weapItem = new GUIStyle();
		controller.title = new GUIStyle();
		controller.smallButtons = new GUIStyle();
		controller.shotSound = new AudioClip { name = "shot" };
		controller.reloadSound = new AudioClip { name = "reload" };
		controller.footstep1 = new AudioClip { name = "footstep1" };
		controller.footstep2 = new AudioClip { name = "footstep2" };
		if (forest) {
			HUD hud = player.AddComponent<HUD>();
			hud.radar = Tex("radar");
			hud.alienDot = Tex("alienDot");
		}

		//alien prefab
		GameObject alien = Tagged(forest ? "Alien" : "Alien Dog", forest ? "AlienHumanoid" : "Alien_Insect");
		AI_Insect ai = forest ? alien.AddComponent<AI_Alien>() : alien.AddComponent<AI_Insect>();
		ai.hitEffect = Engine.Prefab(Particle("Hit Effect")).transform;
		alien.AddComponent<UnityEngine.AI.NavMeshAgent>().speed = 4f;
		alien.AddComponent<Collider>().radius = 1f;

		//mission
		dynamic mission = forest ? new GameObject(map).AddComponent<ForestGuests>() : new GameObject(map).AddComponent<AlienDogs>();
		mission.playerPrefab = Engine.Prefab(player).transform;
		mission.AlienPrefab = Engine.Prefab(alien).transform;
		mission.spawnParticle = Engine.Prefab(Particle("Spawn Particle")).transform;
		mission.bigWindow = Tex("bigWindow");
		mission.title = new GUIStyle();
		mission.info = new GUIStyle();
		mission.bigButton = new GUIStyle();
	}

	//As Unity does when the map's level has loaded, then the first frame
	public static void LevelLoaded() {
		Engine.Send("OnLevelWasLoaded", 1);
		Frame();
	}

	public static string Command(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return "";
		switch (w[0]) {
		case "click":
			GUI.click = new Vector2(F(w[1]), F(w[2]));
			Frame();
			break;
		case "touch":
			Vector2 delta = w.Length > 5 ? new Vector2(F(w[4]), F(w[5])) : new Vector2(0, 0);
			fingers[int.Parse(w[1])] = new Touch { fingerId = int.Parse(w[1]), position = new Vector2(F(w[2]), F(w[3])), deltaPosition = delta, phase = delta.x != 0 || delta.y != 0 ? TouchPhase.Moved : TouchPhase.Stationary };
			break;
		case "lift":
			fingers.Remove(int.Parse(w[1]));
			break;
		case "key":
			Input.keysDown.Add(w[1]);
			Frame();
			Input.keysDown.Clear();
			break;
		case "axis":
			Input.axes[string.Join(" ", w, 1, w.Length - 2)] = F(w[w.Length - 1]);
			break;
		case "fire":
			Input.buttons.Remove("Fire1");
			if (w[1] == "1") Input.buttons.Add("Fire1");
			break;
		case "wait":
			for (int i = (int)Math.Round(F(w[1]) / FrameTime); i > 0; i--) Frame();
			break;
		case "screen":
			return Describe();
		default:
			return "unknown command: " + line + "\n";
		}
		return "";
	}

	//One frame with the fingers held; a moving finger moves on afterwards
	static void Frame() {
		Input.touches = new List<Touch>(fingers.Values).ToArray();
		Engine.Frame(FrameTime);
		foreach (Touch t in Input.touches) {
			Touch moved = t;
			moved.position = new Vector2(t.position.x + t.deltaPosition.x, t.position.y + t.deltaPosition.y);
			fingers[t.fingerId] = moved;
		}
	}

	static string Describe() {
		StringBuilder s = new StringBuilder();
		s.AppendLine("level: " + Application.loadedLevelName);
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player != null) {
			float pitch = player.GetComponent<MobileFPSController>().playerCamera.localEulerAngles.x;
			s.AppendLine("player: " + player.transform.position + " facing " + player.transform.eulerAngles.y.ToString("F0") + " pitch " + (Math.Round(pitch > 180 ? pitch - 360 : pitch) + 0));
			List<AudioClip> played = player.GetComponent<AudioSource>().played;
			s.AppendLine("sounds: " + string.Join(" ", played.ConvertAll(c => c.name)));
			played.Clear();
		}
		foreach (string tag in new[] { "Alien_Insect", "AlienHumanoid" }) {
			foreach (GameObject alien in GameObject.FindGameObjectsWithTag(tag)) s.AppendLine("alien: " + alien.transform.position);
		}
		foreach (string drawn in GUI.drawn) s.AppendLine(drawn);
		return s.ToString();
	}

	static WeaponInfo Weapon(GameObject holder, string name, float fireRate, int damage, params string[] parts) {
		List<Transform> transforms = new List<Transform> { Child(holder, name, Vector3.zero).transform };
		foreach (string part in parts) transforms.Add(Child(transforms[0].gameObject, part, Vector3.zero).transform);
		//the P90 fires from its two guns, the others from the model
		Transform[] guns = parts.Length == 2 ? new[] { transforms[1], transforms[2] } : new[] { transforms[0] };
		return new WeaponInfo {
			WeaponTransform = transforms.ToArray(),
			muzzleFlash = Array.ConvertAll(guns, g => Child(g.gameObject, "Muzzle Flash", Vector3.zero).AddComponent<ParticleSystem>()),
			shells = Array.ConvertAll(guns, g => Child(g.gameObject, "Shells", Vector3.zero).AddComponent<ParticleSystem>()),
			fireRate = fireRate,
			weaponDamage = damage
		};
	}

	static GameObject Tagged(string name, string tag) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		return g;
	}

	static GameObject Child(GameObject parent, string name, Vector3 localPosition) {
		GameObject g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = localPosition;
		return g;
	}

	static GameObject Particle(string name) {
		GameObject g = Tagged(name, name);
		g.AddComponent<ParticleSystem>();
		return g;
	}

	//Blank placeholder art
	static Texture2D Tex(string name) {
		Texture2D t = new Texture2D(1, 1);
		t.name = name;
		return t;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
